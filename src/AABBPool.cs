/// <summary>
/// Ring of reusable boxes made with AABB.NewAABB. GetAABB hands out the next one with new bounds,
/// so a box is only valid until the ring comes round to it again.
/// </summary>
public class AABBPool
{
    private AABB[] pool;
    private int next;

    public AABBPool(int capacity)
    {
        pool = new AABB[capacity];
        for (int i = 0; i < capacity; i++)
        {
            pool[i] = AABB.NewAABB(0, 0, 0, 0, 0, 0);
        }
    }

    public AABB GetAABB(float minX, float minY, float minZ, float maxX, float maxY, float maxZ)
    {
        AABB aabb;
        lock (pool)
        {
            aabb = pool[next];
            next = (next + 1) % pool.Length;
        }
        aabb.SetAABB(minX, minY, minZ, maxX, maxY, maxZ);
        return aabb;
    }
}
