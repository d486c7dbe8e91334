/// <summary>
/// Tools and weapons: kind, material tier, damage dealt and uses before the tool breaks.
/// </summary>
public class ItemToolProperty : ItemCommonProperty
{
	public ToolType toolType;

	public ItemMaterial material;

	public float damage;

	public int durability;
}
