/// <summary>
/// What a block is made of, for its dig and place sounds. None is 0 (air, liquids).
/// </summary>
public enum DiggingType
{
	None,
	Dirt,
	Sand,
	Stone,
	Wood,
	Plant,
	Glass,
	Snow,
	Metal
}
