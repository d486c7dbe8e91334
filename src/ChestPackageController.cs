/// <summary>
/// The contents of the chests; each chunk keeps its chests in Chunk.chestList.
/// </summary>
public class ChestPackageController
{
}
