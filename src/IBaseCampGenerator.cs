/*
 * Contract to build at a block position with metadata, returning a Chunk.
 */
using UnityEngine;

public interface IBaseCampGenerator {
	
	Chunk GenerateBuilding(int blockX, int blockY, int blockZ,int metaData);
	
}
