/// <summary>
/// Item category; the hand state for a held item follows it.
/// </summary>
public enum ItemType
{
	Block,
	Tool,
	Food,
	Material,
	Other
}
