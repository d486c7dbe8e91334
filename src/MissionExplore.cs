/*
 * Mission that completes when the player's current biome equals biomeID. Its description is
 * formatted with that biome's name instead of param, and its progress always reads UNCHARTED.
 */
using UnityEngine;

public class MissionExplore : Mission
{
    /// <summary>
    /// Stays 0 with the shorter constructor, which makes biome 0 the target.
    /// </summary>
    int biomeID;

    public MissionExplore(string description, int param, IMissionPrecondition precondition, int experience, int type, int money) :
        base(description, param, precondition, experience, type, money)
	{
	}

    public MissionExplore(string description, int param, IMissionPrecondition precondition, int biomeID, int experience, int type, int money) :
        base(description, param, precondition, experience, type, money)
    {
        this.biomeID = biomeID;
	}

	public override void SetActive()
	{
		base.SetActive();
	}

	public override bool CheckComplete()
	{
        // Once completed, the mission stays complete after the player leaves the biome.
        if(IsCompleted || MonoInstance<World>.instance.player.currentBiomeID == biomeID)
		{
			return true;
		}
		return false;
	}

    public override void OnComplete()
	{
		base.OnComplete();
    }

    public override string GetDescription()
    {
        return string.Format(description, Biome.biomeList[biomeID].name);
    }

    public override string GetProgress()
    {
        return "UNCHARTED";
    }
}
