/// <summary>
/// Builds chunk blocks from a seeded ChunkTerrainGenerator and, in a separate Populate pass, fills
/// in chunks once the neighbours they need exist. GenerateTerrain replaces a chunk's block list and
/// rebuilds its height map. Populate checks the given chunk and three neighbours behind it, then
/// spawns animals for the given chunk.
/// </summary>
public class MyTerrainGenMethod : ITerrainGenerationMethod {
	
	private ChunkTerrainGenerator chunkTerrainGenerator;
	
	public MyTerrainGenMethod(int seed){
		chunkTerrainGenerator = new ChunkTerrainGenerator(seed);
	}
	
	public void Populate(Map map, Chunk chunk) {
		// Tutorial and boss stages get no population and no animal spawns at all.
		if(MonoInstance<World>.instance.isTutorial || MonoInstance<World>.instance.isInBossStage)return;
		int x = chunk.chunkX;
		int z = chunk.chunkZ;
		if(!chunk.isTerrainPopulated){
			// A chunk is populated only when its +x, +z and diagonal +x+z neighbours all exist.
			if(map.IsChunkExist(x+1,z+1) && map.IsChunkExist(x,z+1) && map.IsChunkExist(x+1,z)){
				chunkTerrainGenerator.Populate(chunk);
			}
		}
		// The chunk (x,z) is itself a needed neighbour of (x-1,z), (x,z-1) and (x-1,z-1), so each
		// is retried here. For example, (x-1,z) needs (x-1,z+1), (x,z+1) and this chunk, so only
		// two checks remain.
		Chunk tempChunk = null;
		if(map.IsChunkExist(x-1,z)) tempChunk = map.GetChunk(x-1,z);
		if(tempChunk!=null && !tempChunk.isTerrainPopulated){
			if(map.IsChunkExist(x-1,z+1) && map.IsChunkExist(x,z+1)){
				chunkTerrainGenerator.Populate(tempChunk);
			}
		}
		tempChunk = null;
		if(map.IsChunkExist(x,z-1)) tempChunk = map.GetChunk(x,z-1);
		if(tempChunk!=null && !tempChunk.isTerrainPopulated){
			if(map.IsChunkExist(x+1,z-1) && map.IsChunkExist(x+1,z)){
				chunkTerrainGenerator.Populate(tempChunk);
			}
		}
		tempChunk = null;
		if(map.IsChunkExist(x-1,z-1)) tempChunk = map.GetChunk(x-1,z-1);
		if(tempChunk!=null && !tempChunk.isTerrainPopulated){
			if(map.IsChunkExist(x,z-1) && map.IsChunkExist(x-1,z)){
				chunkTerrainGenerator.Populate(tempChunk);
			}
		}
		
		// Animals spawn whether or not any population happened above.
		MonoInstance<AnimalCreator>.instance.SpawnRandomAnimalsOnChunkLoaded(chunk);
	}
	
	public void GenerateTerrain(Map map, Chunk chunk,int noiseBlockOffset){
		byte[] blocks=chunkTerrainGenerator.Generate(chunk);
		// The height map is refreshed after the new block list is set.
		chunk.SetBlockList(blocks);
		chunk.UpdateHeightMap();
	}
		
}
