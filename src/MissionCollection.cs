/*
 * Mission that completes once the item package holds at least param of itemID. Its progress text
 * shows the current count against param, such as 3/5.
 */
using UnityEngine;

public class MissionCollection : Mission {

    /// <summary>
    /// Stays 0 when the constructor without itemID is used.
    /// </summary>
    int itemID;

    public MissionCollection(string description, int param, IMissionPrecondition precondition, int experience, int type, int amount) :
        base(description, param, precondition, experience, type, amount)
	{
	}

    public MissionCollection(string description, int param, IMissionPrecondition precondition, int itemID, int experience, int type, int amount) :
        base(description, param, precondition, experience, type, amount)
    {
        this.itemID = itemID;
	}

	public override void SetActive()
	{
		base.SetActive();
	}

    public override bool CheckComplete()
	{
        // Checking IsCompleted first keeps the mission complete even if the items are spent later.
        if(IsCompleted || MonoInstance<World>.instance.itemPackage.GetItemCount(itemID) >= param)
		{
			return true;
		}
		return false;
	}

    public override void OnComplete()
	{
		base.OnComplete();
	}

    public override string GetProgress()
    {
        return MonoInstance<World>.instance.itemPackage.GetItemCount(itemID).ToString() + "/" + param.ToString();
    }
}
