/*
 * Holds the achievement list and three per-id counters, for crafted items, broken blocks and
 * kills, which the achievement subclasses read. Each Add call adds count, 1 by default, to the
 * slot at that id.
 */
using UnityEngine;

public class AchievementManager
{
	public Achievement[] achievementArray;
	
	public int[] craftItemAmountArray;
	
	public int[] breakedBlockAmountArray;
	
	public int[] killAmountArray;

	/// <summary>
	/// Counter sizes are fixed. Ids must stay below 1024 for crafting, 256 for blocks and NULL_END for
	/// kills, or indexing throws.
	/// </summary>
	public AchievementManager(int count)
	{
		achievementArray = new Achievement[count];
		craftItemAmountArray = new int[1024];
		breakedBlockAmountArray = new int[256];
		killAmountArray = new int[(int)AnimalType.NULL_END];
	}
	
	public void AddKillCount(int id, int count = 1)
	{
		killAmountArray[id] += count;
	}
	
	public int GetKillCount(int id)
	{
		return killAmountArray[id];
	}
	
	public void AddCraftItemCount(int id, int count = 1)
	{
		craftItemAmountArray[id] += count;
	}
	
	public int GetCraftItemCount(int id)
	{
		return craftItemAmountArray[id];
	}
	
	public void AddBreakedBlockCount(int id, int count = 1)
	{
		breakedBlockAmountArray[id] += count;
	}
	
	public int GetBreakedBlockCount(int id)
	{
		return breakedBlockAmountArray[id]; 
	}
	
	public bool HasUnchecked()
	{
		// Returns true at the first achievement whose CheckComplete passes. Every slot must be
		// filled before this is called, because the constructor leaves them null and a null entry
		// throws here.
		foreach (Achievement a in achievementArray)
		{
			if (a.CheckComplete())
				return true;
		}
		return false;
	}
}
