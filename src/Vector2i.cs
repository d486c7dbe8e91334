/// <summary>
/// Integer x/z pair, such as a centre axis.
/// </summary>
[System.Serializable]
public struct Vector2i
{
    public int x;
    public int z;

    public static readonly Vector2i Zero = new Vector2i(0, 0);

    public Vector2i(int x, int z)
    {
        this.x = x;
        this.z = z;
    }
}
