/// <summary>
/// Biome with no decorators: sand at depths 0–4 and bedrock below, ignoring both density and
/// randomDepth.
/// </summary>
public class BiomeHellDesert : Biome
{

 	public BiomeHellDesert (int id): base(id)
	{
	}

	public override byte GetSurfaceBlock (int depth, float density, int randomDepth)
	{
		if (depth < 5) {
			return Block.sand.blockID;
		}else {
			return Block.bedrock.blockID;
		}
	}
}
