using UnityEngine;

/// <summary>
/// One spawn option: an entity id, its odds in permille, and a group size range.
/// </summary>
public class EntityGroupEntry {

	public int entityID;
	public int probabilityPermillage; //0~1000 insteads of 0.0f~1.0f, to ensure the sum of prob is 1000.
	/// <summary>
	/// The counts are stored exactly as passed, with no range checks here.
	/// </summary>
	public int minGroupCount;
	public int maxGroupCount;

	public EntityGroupEntry(int id, int probability, int minCount, int maxCount)
	{
		this.entityID = id;
		this.probabilityPermillage = probability;
		this.minGroupCount = minCount;
		this.maxGroupCount = maxCount;
	}
}
