using UnityEngine;

public class KillCounter {

	/// <summary>
	/// Ids must lie in 0..18; anything outside that range throws.
	/// </summary>
	public int[] killCount = new int[19];

	public KillCounter()
	{
	}

	public void AddKillCount(int id)
	{
        killCount[id]++;
	}

	public int GetKillCount(int id)
	{
		return killCount[id];
	}
}
