/// <summary>
/// A node of a combat route: slot 0 the enchant (damage), 1 the projectile (damage, speed, cost,
/// cool time), 2 the buff (addition, duration, cost, cool time). Arrays are indexed by level; a
/// value the node does not use reads 0.
/// </summary>
public class NodeCombat : SkillNode
{
	public float[] damage;
	public float[] speed;
	public int[] magicCost;
	public float[] coolTime;
	public float[] gainAddition;
	public float[] duration;

	public void SetCombat(float[] damage, float[] speed, int[] magicCost, float[] coolTime, float[] gainAddition, float[] duration){
		this.damage=damage;
		this.speed=speed;
		this.magicCost=magicCost;
		this.coolTime=coolTime;
		this.gainAddition=gainAddition;
		this.duration=duration;
	}

	public float GetDamage(){
		return damage!=null?damage[level]:0f;
	}

	public float GetSpeed(){
		return speed!=null?speed[level]:0f;
	}

	public int GetMagicCost(){
		return magicCost!=null?magicCost[level]:0;
	}

	public float GetCoolTime(){
		return coolTime!=null?coolTime[level]:0f;
	}

	public float GetGainAddition(){
		return gainAddition!=null?gainAddition[level]:0f;
	}

	public float GetDuration(){
		return duration!=null?duration[level]:0f;
	}

	protected override void FlurryRecord(){
		Platform.FlurryCombatLevelUp(name, level);
	}
}
