/// <summary>
/// Holds a two-dimensional chunk array with bounds fields; the constructor sets none of them.
/// </summary>
public class ChunkGrid {
    public int minX;
    public int minZ;
    public int size;
    public Chunk[,] chunks;

    public int maxX;
    public int maxZ;
    public int widthX;
    public int widthZ;
    public ChunkGrid(Vector2i left)
    {
    }
}
