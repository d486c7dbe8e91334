using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Drives the tutorial world: the skip button, whether world ticks run, and what the player has
/// placed and summoned so far.
/// </summary>
public class TutorialManager : MonoInstance<TutorialManager>
{
	public GameObject btSkip;

	/// <summary>
	/// Lets world ticks (water, the oven) run in the tutorial.
	/// </summary>
	public bool EnableUpdate;

	public Vector3i WheatPos;

	public Vector3i OvenPos;

	public EntityLiving entitySummoned;

	public bool IsSummoned;

	/// <summary>
	/// Set when a hoe makes farmland in the tutorial.
	/// </summary>
	public bool IsPloughed;

	private List<BlockType> placedBlockList = new List<BlockType>();

	/// <summary>
	/// Whether placing type at the world position is allowed by the current step.
	/// </summary>
	public bool CheckBuildingComplete(BlockType type, Vector3i position)
	{
		return true;
	}

	public void InsertPlacedBlock(BlockType type)
	{
		this.placedBlockList.Add(type);
	}

	public bool CheckPlacedBlock(BlockType type)
	{
		return this.placedBlockList.Contains(type);
	}

	public void ClearPlacedBlockList()
	{
		this.placedBlockList.Clear();
	}
}
