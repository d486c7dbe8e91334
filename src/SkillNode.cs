/*
 * Holds one skill's per-level tables and current level, which SetNode fills after construction.
 * LevelUp refuses at the cap or when the player's overall skill level is below the next level's
 * requirement. In either case it shows an error message; otherwise it increments the level and
 * reports it through Platform.
 */
using UnityEngine;

public class SkillNode
{
	
	public const int MAX_LEVEL=5;
	
	
	public string name;
	public string description;
	public int level;
	/// <summary>
	/// Indexed by target level, so entry level+1 is the required player skill level. It needs
	/// maxLevel+1 entries.
	/// </summary>
	public int[] levelLimited;
	/// <summary>
	/// Indexed by current level from 0 to maxLevel.
	/// </summary>
	public float[] addition;
	public int[] resetMoney;
	public int maxLevel=MAX_LEVEL;
	
	public SkillNode(){
		level=0;
	}
		
	public void SetNode(string name, string description, float[] addition, int[] resetMoney, int[] levelLimited){
		this.name=name;
		this.description=description;
		this.addition=addition;
		this.resetMoney=resetMoney;
		this.levelLimited=levelLimited;
	}
	
	public virtual bool LevelUp(){
		if(level>=maxLevel){
			MonoInstance<GameSceneController>.instance.uiMessage.ShowErrorMessage(GlobalStringManager.dict["error_skill_max_level"]);
			return false;
		}
		if(IsLevelLimited()){
			MonoInstance<GameSceneController>.instance.uiMessage.ShowErrorMessage(GlobalStringManager.dict["error_skill_not_available"]);
			return false;
		}
		level++;
		FlurryRecord();
		return true;
	}
	
	public float GetAddition(){
		return addition[level];
	}
	
	public virtual string GetDescription(){
		return description;
	}
	
	/// <summary>
	/// Becomes true once SetNode has supplied an addition array.
	/// </summary>
	public bool Ready(){
		return addition!=null;
	}
	
	protected virtual void FlurryRecord(){
		Platform.FlurryPassiveLevelUp(name, level);
	}

	public bool IsLevelLimited()
	{
		if(level>=maxLevel)return false;
		// For example, at level 2 the player's skillManager.Level must be at least
		// levelLimited[3].
		return MonoInstance<World>.instance.player.skillManager.Level<levelLimited[level+1];
	}
	
	public int GetLimitedLevel(){
		// Returns 0 at the cap because there is no next level.
		if(level>=maxLevel)return 0;
		return levelLimited[level+1];
	}

}
