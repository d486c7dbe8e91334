using System.Collections.Generic;

/// <summary>
/// Fills a batch of chunks with terrain, then decorates them.
/// </summary>
public interface ITerrainGenerator
{
	void GenerateChunkTerrain(List<Chunk> chunks);
	void Populate(List<Chunk> chunks);
}
