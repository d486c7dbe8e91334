/// <summary>
/// Food: the hunger points that eating one restores.
/// </summary>
public class ItemFoodProperty : ItemCommonProperty
{
	public int hunger;
}
