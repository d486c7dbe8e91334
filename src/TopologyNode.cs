/*
 * Node of a mission dependency graph that is processed in topological order. AddChild raises the
 * child's indegree, and ReduceChildIndegree lowers every child's indegree once this node is done.
 * A node becomes eligible when its indegree is below 1 and its mission precondition, if any,
 * passes.
 */
using System.Collections.Generic;
using UnityEngine;

public class TopologyNode
{
	public Mission mission;

	public List<TopologyNode> childNodeList;

	public bool hasVisited;

	private int indegree;

	public TopologyNode(Mission mission)
	{
		this.mission = mission;
		childNodeList = new List<TopologyNode>();
		indegree = 0;
		hasVisited = false;
	}

	public void AddChild(TopologyNode childNode)
	{
		// Null children are ignored and add no indegree.
		if (childNode != null)
		{
			childNodeList.Add(childNode);
			childNode.IncreaseIndegree();
		}
	}

	private void IncreaseIndegree()
	{
		indegree++;
	}

	public void ReduceIndegree()
	{
		indegree--;
	}

	public void ReduceChildIndegree()
	{
		for (int i = 0; i < childNodeList.Count; i++)
		{
			childNodeList[i].ReduceIndegree();
		}
	}

	public bool IsValidToActive()
	{
		if (mission.precondition != null && !mission.precondition.CheckPrecondition())
		{
			return false;
		}
		return indegree < 1;
	}
}
