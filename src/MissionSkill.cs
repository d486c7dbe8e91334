/*
 * Mission that completes when the player has learned at least param skills of the chosen type,
 * combat or passive. Progress is shown as learned count over param.
 */
using UnityEngine;

public class MissionSkill : Mission {

    /// <summary>
    /// Holds the enum's default value when the shorter constructor is used.
    /// </summary>
    SkillType skillType;

    public MissionSkill(string description, int param, IMissionPrecondition precondition, int experience, int type, int amount) :
        base(description, param, precondition, experience, type, amount)
	{
	}

    public MissionSkill(string description, int param, IMissionPrecondition precondition, SkillType skillType, int experience, int type, int amount) :
        base(description, param, precondition, experience, type, amount)
    {
        this.skillType = skillType;
	}

	public override bool CheckComplete()
	{
        // For a skill type other than Combat or Passive, only an earlier IsCompleted flag makes
        // this return true.
        if(IsCompleted ||
            (skillType == SkillType.Combat && MonoInstance<World>.instance.player.skillManager.LearnedCombatSkillCount >= param) ||
            (skillType == SkillType.Passive && MonoInstance<World>.instance.player.skillManager.LearnedPassiveSkillCount >= param))
		{
			return true;
		}
		return false;
	}

    public override string GetProgress()
    {
        // Every non-combat type reports the passive count, for example 2/4.
        if (skillType == SkillType.Combat)
        {
            return MonoInstance<World>.instance.player.skillManager.LearnedCombatSkillCount + "/" + param.ToString();
        }
        else
        {
            return MonoInstance<World>.instance.player.skillManager.LearnedPassiveSkillCount + "/" + param.ToString();
        }
    }
}
