/// <summary>
/// Base tutorial step with overridable hooks; by default it never completes.
/// </summary>
public class Tutorial{
	
	public string description;
	
	public Tutorial(){
		
	}
	
	public virtual void Enter(){
		
	}
	
	public virtual bool CheckComplete(){
		return false;
	}
	
	public virtual void OnComplete(){
		
	}
	
}
