/// <summary>
/// One inventory slot: an item id and how many. Items with a durability (tools) hold one each.
/// </summary>
public class ItemPackageEntry
{
	public int id;

	public int count;

	/// <summary>
	/// Wear left, or -1 for items without wear.
	/// </summary>
	public int durability;

	public int maxDurability;

	public ItemPackageEntry(int id, int count, int durability)
	{
		this.id = id;
		this.count = count;
		this.durability = durability;
		this.maxDurability = durability;
	}
}
