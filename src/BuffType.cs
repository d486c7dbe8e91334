/// <summary>
/// Buff states: None, or one of Burning, Frozen and Sleep.
/// </summary>
public enum BuffType{
	None,
	
	Burning,
	
	Frozen,
	
	Sleep
}
