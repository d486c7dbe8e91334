/// <summary>
/// Desert biome with cactus, big-cactus and sand-castle generators, filled with sand down to depth
/// 10 - randomDepth and stone below. For example, randomDepth 3 gives sand at depths 0–6.
/// </summary>
public class BiomeDesert : Biome
{
 	public BiomeDesert (int id): base(id)
	{
		decoratorList.Add (new CactusGenerator (3, 4, 10));
		decoratorList.Add (new BigCactusGenerator (3, 7, 2, 2, 2));
		decoratorList.Add (new SandCastleGenerator (7, 10, 2));
	}

	public override byte GetSurfaceBlock (int depth, float density, int randomDepth)
	{
		if (depth < 10 - randomDepth) {
			return Block.sand.blockID;
		}else {
			return Block.stone.blockID;
		}
	}
}
