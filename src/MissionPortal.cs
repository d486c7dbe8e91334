/*
 * Mission that completes once the portal controller reports at least param activated portals.
 * Progress reads as count/param, such as 2/3.
 */
using UnityEngine;

public class MissionPortal : Mission {

    public MissionPortal(string description, int param, IMissionPrecondition precondition, int experience, int type, int amount) :
        base(description, param, precondition, experience, type, amount)
	{
	}

	public override bool CheckComplete()
	{
        // Checking IsCompleted first keeps the mission complete if the count later drops.
        if(IsCompleted || MonoInstance<World>.instance.portalController.ActivedPortalCount >= param)
		{
			return true;
		}
		return false;
    }

    public override string GetProgress()
    {
        return MonoInstance<World>.instance.portalController.ActivedPortalCount + "/" + param.ToString();
    }
}
