/*
 * Base class for a mission with a formatted description, a numeric target, a precondition and a
 * reward. A mission becomes active, then completed when OnComplete flags it and shows a notice,
 * then finished when OnFinish pays a coin, gem or item reward plus experience and saves. Notices
 * go through the game scene controller and appear only while the pause panel is hidden. When the
 * panel is open, its quest list is refreshed instead. GetProgressStatus and SetProgress encode
 * this state as 0, -1 or -2 for saving and restoring.
 */
using UnityEngine;


public class Mission
{
	protected string description;
	protected int param;
    public IMissionPrecondition precondition;

	protected bool completed = false;
	protected bool actived = false;
    protected bool finished = false;

    //mission bonus
    protected int bonusExperience = 0;
    /// <summary>
    /// A value of 0 pays coins and 1 pays gems. Any other value is used as the item id added to the
    /// item package.
    /// </summary>
    protected int bonusType = 0;
    protected int bonusAmount = 0;

    public Mission(string description, int param, IMissionPrecondition precondition, int experience, int bonusType, int bonusAmount)
	{
		this.description = description;
		this.param = param;
        this.precondition = precondition;
        this.bonusExperience = experience;
        this.bonusType = bonusType;
        this.bonusAmount = bonusAmount;
        completed = actived = finished = false;
	}

	//property
	public bool IsCompleted
	{
        get { return completed; }
        set { completed = value; }
	}
    public bool IsActived
	{
        get { return actived; }
	}
    public bool IsFinished
    {
        get { return finished; }
        set { finished = value; }
    }
    public int BonusExperience
    {
        get { return bonusExperience; }
    }
    public int BonusType
    {
        get { return bonusType; }
    }
    public int BonusAmount
    {
        get { return bonusAmount; }
    }

	public virtual void SetActive()
	{
		actived = true;

        // With the pause panel open, no notice is shown and the mission is only flagged active.
        if(!MonoInstance<GameSceneController>.instance.uiPause.gameObject.active)
        {
            if (completed)
            {
                MonoInstance<GameSceneController>.instance.ShowMissionCompleted(this);
            }
            else
            {
                MonoInstance<GameSceneController>.instance.ShowMissionDescription(this);
            }
        }
	}

	public virtual void SetInactive()
	{
		actived = false;
	}

	public virtual bool CheckComplete()
	{
        return false;
    }
    public virtual void OnComplete()
	{
		// Repeated calls do nothing, so the completion notice appears once.
		if(completed)
		{
			return;
		}
		completed = true;

        if(MonoInstance<GameSceneController>.instance.uiPause.gameObject.active)
        {
            MonoInstance<GameSceneController>.instance.uiPause.RefreshQuests();
        }

        if (!MonoInstance<GameSceneController>.instance.uiPause.gameObject.active)
        {
            MonoInstance<GameSceneController>.instance.ShowMissionCompleted(this);
        }
    }

	public virtual void OnFinish()
	{
		// Once finished is set, further calls pay nothing.
		if(finished)
		{
			return;
		}

        if (bonusType == 0)					//	give coin
        {
            GlobalData.coins += bonusAmount;
        }
        else if (bonusType == 1)				//	give gem
        {
            GlobalData.gems += bonusAmount;
        }
        else													//	give item
        {
            // A nonzero capacity result returns before finished is set, so the reward can be
            // claimed again after space is freed.
            if (MonoInstance<World>.instance.itemPackage.CheckPackageCapacityForAddItem(bonusType, bonusAmount) != 0)
            {
                MonoInstance<GameSceneController>.instance.uiMessage.ShowErrorMessage(GlobalStringManager.dict["error_package_full"]);
                return;
            }
            MonoInstance<World>.instance.itemPackage.AddItem(bonusType, bonusAmount, -1);
        }

        MonoInstance<GameSceneController>.instance.uiPlaying.RefreshMoney();
        MonoInstance<World>.instance.player.skillManager.AddExperience(bonusExperience);
		
		finished = true;
        SetInactive();

		GlobalDataFile.SaveData();
	}

	public virtual string GetDescription()
	{
        // param fills the {0} placeholder in description.
        return string.Format(description, param);
    }

    public virtual string GetProgress()
	{
		return null;
	}

    /// <summary>
    /// Returns -2 when finished, -1 when completed but not finished, and 0 otherwise. SetProgress
    /// reads the same codes back.
    /// </summary>
    public virtual int GetProgressStatus()
    {
        if (finished)
            return -2;

        if (completed)
            return -1;

        return 0;
    }

    public virtual void SetProgress(int progress)
    {
        // Any other code leaves the flags as they are. Nothing here clears them or sets the
        // mission active.
        if (progress == -2)
        {
            finished = completed = true;
        }
        else if (progress == -1)
        {
            completed = true;
        }

    }
}
