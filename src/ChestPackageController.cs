using System.Collections.Generic;

/// <summary>
/// The contents of the chests; each chunk keeps its chests in Chunk.chestList, by world block
/// position, and saves them with its blocks.
/// </summary>
public class ChestPackageController
{
	/// <summary>
	/// The package of the chest at the world position in chunk, made empty the first time.
	/// </summary>
	public ItemPackage GetChestPackage(Chunk chunk, Vector3i pos)
	{
		foreach (KeyValuePair<Vector3i, ItemPackage> chest in chunk.chestList)
		{
			if (chest.Key == pos)
			{
				return chest.Value;
			}
		}
		ItemPackage package = new ItemPackage();
		chunk.AddChestPackage(pos, package);
		return package;
	}
}
