/// <summary>
/// The item table, indexed by item id below 1024. Ids below 256 are blocks: each block that can be
/// dug out is an item of its own id.
/// </summary>
public class Item
{
	/// <summary>
	/// Null for ids that are no item.
	/// </summary>
	public static Item[] itemList = new Item[1024];

	/// <summary>
	/// The shop's buying price of one item, by id; filled by MoneyFileReader.
	/// </summary>
	public static int[] priceList = new int[1024];

	public static Item waterBucket, emptyBucket, compass, indicator, indicatorRed, indicatorYellow, indicatorBlue, emptyBottle, milkBottle, wool;

	public int id;

	public string name;

	/// <summary>
	/// Null for plain blocks.
	/// </summary>
	public ItemCommonProperty property;

	public Item(int id, string name, ItemCommonProperty property)
	{
		this.id = id;
		this.name = name;
		this.property = property;
	}

	/// <summary>
	/// Completes the table that ItemFileReader read with the blocks (after Block.InitializeAllBlocks)
	/// and looks up the named items.
	/// </summary>
	public static void Init()
	{
		foreach (Block block in Block.blocks)
		{
			if (block != null && itemList[block.blockID] == null && block.GetDropItem(0) == block.blockID)
			{
				itemList[block.blockID] = new Item(block.blockID, block.type.ToString(), null);
			}
		}
		waterBucket = Find("waterBucket");
		emptyBucket = Find("emptyBucket");
		compass = Find("compass");
		indicator = Find("indicator");
		indicatorRed = Find("indicatorRed");
		indicatorYellow = Find("indicatorYellow");
		indicatorBlue = Find("indicatorBlue");
		emptyBottle = Find("emptyBottle");
		milkBottle = Find("milkBottle");
		wool = Find("wool");
	}

	private static Item Find(string name)
	{
		foreach (Item item in itemList)
		{
			if (item != null && item.name == name)
			{
				return item;
			}
		}
		return null;
	}

	/// <summary>
	/// Null for unknown ids and plain blocks.
	/// </summary>
	public static ItemCommonProperty GetItemProperty(int id)
	{
		if (id < 0 || id >= itemList.Length || itemList[id] == null)
		{
			return null;
		}
		return itemList[id].property;
	}

	public static int GetItemPrice(int id)
	{
		return id >= 0 && id < priceList.Length ? priceList[id] : 0;
	}
}
