using UnityEngine;

public class KillCounter {

	/// <summary>
	/// Ids must lie between NULL_START and NULL_END; anything outside that range throws.
	/// </summary>
	public int[] killCount = new int[(int)AnimalType.NULL_END];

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
