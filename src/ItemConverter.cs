/// <summary>
/// Turns items of a package into other items (crafting).
/// </summary>
public class ItemConverter
{
	public ItemPackage itemPackage;

	public ItemConverter(ItemPackage itemPackage)
	{
		this.itemPackage = itemPackage;
	}
}
