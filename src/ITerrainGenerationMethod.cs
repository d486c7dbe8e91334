/*
 * Contract to generate a chunk's terrain with a noise offset, and to populate it.
 */
using UnityEngine;

public interface ITerrainGenerationMethod {
	void GenerateTerrain(Map worldData, Chunk chunk, int noiseBlockOffset);
	void Populate(Map worldData, Chunk chunk);
}
