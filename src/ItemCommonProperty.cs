/// <summary>
/// Table data shared by all items: the category, the feed values (a mount digests digestSpeed
/// percent of an item per tick and gains summoningFavorInc for each whole item) and the oven burn
/// time of a fuel (0 when it is no fuel).
/// </summary>
public class ItemCommonProperty
{
	public ItemType itemType;

	public int digestSpeed;

	public int summoningFavorInc;

	public int burnTime;
}
