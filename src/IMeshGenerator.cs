/// <summary>
/// Contract for building meshes for a list of chunks or one chunk.
/// </summary>
public interface IMeshGenerator {

	void GenerateMeshes(System.Collections.Generic.List<Chunk> chunks);
	void GenMesh(Chunk chunk);
}
