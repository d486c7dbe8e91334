/// <summary>
/// Biome with no decorators: solid snow above depth 5 - randomDepth and bedrock below; density is
/// ignored.
/// </summary>
public class BiomeHellSnow : Biome
{
 	public BiomeHellSnow (int id): base(id)
	{
	}

	public override byte GetSurfaceBlock (int depth, float density, int randomDepth)
	{
		if (depth < 5 - randomDepth) {
			return Block.solidSnow.blockID;
		}else {
			return Block.bedrock.blockID;
		}
	}
}
