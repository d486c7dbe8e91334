using System.Collections.Generic;

/// <summary>
/// Runs the terrain method over a batch of chunks: a chunk saved before is loaded through
/// ChunkProvider (not in the tutorial or the boss stage), the others are generated. Population
/// runs one chunk after another, since decorations reach into neighbouring chunks.
/// </summary>
public class TerrainGenerator : ITerrainGenerator
{
	private Map map;

	private BatchProcessor<Chunk> batchProcessor;

	private ITerrainGenerationMethod method;

	public TerrainGenerator(Map map, BatchProcessor<Chunk> batchProcessor, ITerrainGenerationMethod method)
	{
		this.map = map;
		this.batchProcessor = batchProcessor;
		this.method = method;
	}

	/// <summary>
	/// Chunks loaded from file take their catch-up tick once the whole batch is in place, so their
	/// neighbours exist.
	/// </summary>
	public void GenerateChunkTerrain(List<Chunk> chunks)
	{
		List<Chunk> loadedChunks = new List<Chunk>();
		batchProcessor.Process(chunks, chunk => GenerateChunk(chunk, loadedChunks), true);
		for (int i = 0; i < loadedChunks.Count; i++)
		{
			loadedChunks[i].UpdateTickAfterLoadFromFile(MonoInstance<World>.instance);
		}
	}

	private void GenerateChunk(Chunk chunk, List<Chunk> loadedChunks)
	{
		if (MonoInstance<ChunkProvider>.instance != null && MonoInstance<ChunkProvider>.instance.LoadChunk(chunk))
		{
			lock (loadedChunks)
			{
				loadedChunks.Add(chunk);
			}
		}
		else
		{
			method.GenerateTerrain(map, chunk, 0);
		}
	}

	public void Populate(List<Chunk> chunks)
	{
		for (int i = 0; i < chunks.Count; i++)
		{
			method.Populate(map, chunks[i]);
		}
	}
}
