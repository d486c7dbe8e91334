using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Each frame, finished missions are removed and their child nodes unlocked, then newly available
/// missions are activated up to the cap.
/// </summary>
public class MissionController : MonoInstance<MissionController>
{
	public int maxActiveMissionCount = 10;
    public KillCounter killCounter;

	private MissionTopology missionData;

	//all of the active missions
	private List<TopologyNode> activeMission;
	//cached the mission when update the new active mission
	private List<TopologyNode> newActiveMission;

    public List<TopologyNode> ActivedMission
    {
        get { return activeMission; }
    }

	/// <summary>
	/// The lists must exist before Update runs.
	/// </summary>
	void Awake()
	{
		base.Awake();
		activeMission = new List<TopologyNode>();
		newActiveMission = new List<TopologyNode>();
        missionData = new MissionTopology();
        killCounter = new KillCounter();
	}

	public MissionTopology GetMissionData()
	{
		return missionData;
	}

	public List<MissionProgressUnion> GetMissionProgress()
	{
		return missionData.GetMissionProgress();
	}

	public void SetMissionProgress(List<MissionProgressUnion> missionProgressList)
	{
		missionData.SetMissionProgress(missionProgressList);
	}
	
	void Update()
	{
        // Skipped until the world has loaded and throughout the tutorial.
        if(!MonoInstance<World>.instance.isLoaded)
        {
            return;
        }

		if(MonoInstance<World>.instance.isTutorial)
        {
            return;
        }

        bool refreshTrigger = false;

		//check every active mission
		for(int i=activeMission.Count-1; i>=0; i--)
		{
			//if the mission is completed
			if(activeMission[i].mission.CheckComplete())
			{
                activeMission[i].mission.OnComplete();

                // Removal needs IsFinished, which only OnFinish sets; completed but unclaimed
                // missions stay in the list.
                if (activeMission[i].mission.IsFinished)
                {
                    missionData.OnPreDelete(activeMission[i]);
                    //reduce the child not active count to make sure the child's prenode indegree
                    activeMission[i].ReduceChildIndegree();

                    activeMission.RemoveAt(i);

                    refreshTrigger = true;
                }
            }
		}

		//mission data find new activemission
        missionData.FindNewActiveMission(newActiveMission);
		//if the node is the node to be checked, then transform it into activenode
        if (newActiveMission.Count > 0)
        {
            for (int i = 0; i < newActiveMission.Count; i++)
            {
                // Missions past the cap stay inactive, so the topology offers them again later.
                if (activeMission.Count >= maxActiveMissionCount)
                {
                    break;
                }
                newActiveMission[i].mission.SetActive();
                activeMission.Add(newActiveMission[i]);
            }
            newActiveMission.Clear();
            refreshTrigger = true;
        }

        if (refreshTrigger && MonoInstance<GameSceneController>.instance.uiPause.gameObject.active)
        {
            MonoInstance<GameSceneController>.instance.uiPause.RefreshQuests();
        }

    }

    /// <summary>
    /// True when an active mission has been completed but its reward has not yet been claimed.
    /// </summary>
    public bool HasNotClaimed()
    {
        for (int i = 0; i < activeMission.Count; i++)
        {
            if(activeMission[i].mission.IsCompleted)
            {
                return true;
            }
        }

        return false;
    }
}
