using System;
using System.Collections.Generic;

/// <summary>
/// The mission graph, read from the Missions table: one TopologyNode a mission, linked to the
/// missions it waits for. A record is "id|Kind|parent ids|description|param|goal|level|experience|
/// bonusType|bonusAmount"; Kind is Collection (goal an item id), Explore (goal a biome id), Portal
/// or Skill (goal Combat or Passive); level 0 means no level precondition.
/// </summary>
public class MissionTopology
{
    public List<TopologyNode> nodes = new List<TopologyNode>();

    private List<int> ids = new List<int>();

    public MissionTopology()
    {
        List<string> lines = DataReader.ReadLines("Missions");
        List<string[]> parents = new List<string[]>();
        foreach (string line in lines)
        {
            string[] f = line.Split('|');
            int param = int.Parse(f[4]);
            int level = int.Parse(f[6]);
            IMissionPrecondition precondition = level > 0 ? (IMissionPrecondition)new MissionLevelPrecondition(level) : new MissionPrecondition();
            int experience = int.Parse(f[7]), bonusType = int.Parse(f[8]), bonusAmount = int.Parse(f[9]);
            Mission mission;
            switch (f[1])
            {
                case "Collection":
                    mission = new MissionCollection(f[3], param, precondition, int.Parse(f[5]), experience, bonusType, bonusAmount);
                    break;
                case "Explore":
                    mission = new MissionExplore(f[3], param, precondition, int.Parse(f[5]), experience, bonusType, bonusAmount);
                    break;
                case "Portal":
                    mission = new MissionPortal(f[3], param, precondition, experience, bonusType, bonusAmount);
                    break;
                default:
                    mission = new MissionSkill(f[3], param, precondition, (SkillType)Enum.Parse(typeof(SkillType), f[5]), experience, bonusType, bonusAmount);
                    break;
            }
            ids.Add(int.Parse(f[0]));
            nodes.Add(new TopologyNode(mission));
            parents.Add(f[2].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
        }
        for (int i = 0; i < nodes.Count; i++)
        {
            foreach (string parent in parents[i])
            {
                nodes[ids.IndexOf(int.Parse(parent))].AddChild(nodes[i]);
            }
        }
    }

    public List<MissionProgressUnion> GetMissionProgress()
    {
        List<MissionProgressUnion> list = new List<MissionProgressUnion>();
        for (int i = 0; i < nodes.Count; i++)
        {
            list.Add(new MissionProgressUnion(ids[i], nodes[i].mission.GetProgressStatus()));
        }
        return list;
    }

    /// <summary>
    /// A finished mission is taken out of the graph again, so its children wait for one parent less.
    /// </summary>
    public void SetMissionProgress(List<MissionProgressUnion> missionProgressList)
    {
        foreach (MissionProgressUnion union in missionProgressList)
        {
            int index = ids.IndexOf(union.id);
            if (index < 0)
            {
                continue;
            }
            nodes[index].mission.SetProgress(union.progress);
            if (nodes[index].mission.IsFinished)
            {
                nodes[index].hasVisited = true;
                nodes[index].ReduceChildIndegree();
            }
        }
    }

    /// <summary>
    /// A finished mission leaves the active list: it is never offered again.
    /// </summary>
    public void OnPreDelete(TopologyNode node)
    {
        node.hasVisited = true;
        Platform.FlurryMission(ids[nodes.IndexOf(node)]);
    }

    /// <summary>
    /// Adds the missions that may start now and are not active yet; those the controller leaves out
    /// past its cap are offered again on a later call.
    /// </summary>
    public void FindNewActiveMission(List<TopologyNode> newActiveMission)
    {
        foreach (TopologyNode node in nodes)
        {
            if (!node.hasVisited && !node.mission.IsActived && node.IsValidToActive())
            {
                newActiveMission.Add(node);
            }
        }
    }
}
