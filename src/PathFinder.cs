/*
 * Searches block cells for a walking route for a box one cell wide and two tall, from an entity's
 * feet, or from testStartPoint when the entity is null, to a target cell. CreateEntityPathTo seeds
 * the open list, repeatedly takes a point out, records it in closeTable and asks FindPathOptions
 * for up to four horizontal neighbours. GetSafePoint settles each neighbour on ground. Scores use
 * squared distances: g sums squared step lengths and h is the squared distance to the target. Each
 * call clears the shared lists, so one instance serves one search at a time.
 */
using UnityEngine;
using System.Collections.Generic;

public class PathFinder
{
    public Vector3i testStartPoint;
    private MyPath path = new MyPath();
    /// <summary>
    /// Scratch buffer filled by FindPathOptions; only the first entries, up to the count it
    /// returns, are current, and at most four are written per call.
    /// </summary>
    PathPoint[] pathOptions = new PathPoint[32];
    List<int> closeTable = new List<int>();

    public PathFinder()
    {

    }
    private BlockType GetBlockType(int x, int y, int z)
    {
        return MonoInstance<World>.instance.map.GetBlockType(x,y,z);
    }

    private PathPoint OpenPoint(int x, int y, int z)
    {
        return new PathPoint(x, y, z);
    }
    /// <summary>
    /// Returns 1 if any cell of the box with lowest corner (x,y,z) is an obstacle, else 0; the box
    /// size in cells comes from localBounds' coordinates, so bounds (1,2,1) test (x,y,z) and
    /// (x,y+1,z).
    /// </summary>
    private int GetCollideType(Entity entity, int x, int y, int z, PathPoint localBounds)
    {
        for (int i = x; i < x + localBounds.xCoord; i++)
        {
            for (int j = y; j < y + localBounds.yCoord; j++)
            {
                for (int k = z; k < z + localBounds.zCoord; k++)
                {
                    if (Block.IsObstacle(GetBlockType(i, j, k)))
                    {
                        return 1;
                    }
                }
            }
        }
        return 0;
    }
    void AddToCloseTable(PathPoint point)
    {
        closeTable.Add(point.GetHashCode());
    }

    bool IsInCloseTable(PathPoint point)
    {
        int hashCode = point.GetHashCode();
        for (int i = 0; i < closeTable.Count; i++)
        {
            if (closeTable[i] == hashCode)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the target point when reached, otherwise the expanded point nearest the target;
    /// follow parent links back to the start, whose parent stays null.
    /// </summary>
    public PathPoint CreateEntityPathTo(Entity entity, int x, int y, int z, float maxDistance)
    {
        // Squared to match the squared distances: 16 becomes 256, and a neighbour is dropped when
        // its squared distance to the target is 256 or more.
        maxDistance = maxDistance * maxDistance;
        closeTable.Clear();
        path.ClearPath();

        PathPoint entityStart = null;
        if (entity != null)
        {
            // Adding 0.5 rounds the feet height to the nearest cell: MinY 3.6 gives 4 and 3.4
            // gives 3.
            entityStart = OpenPoint(Mathf.FloorToInt(entity.aabb.MinX), Mathf.FloorToInt(entity.aabb.MinY + 0.5f), Mathf.FloorToInt(entity.aabb.MinZ));
        }
        else
        {
            entityStart = OpenPoint(testStartPoint.x, testStartPoint.y, testStartPoint.z);
        }

        PathPoint entityEnd = OpenPoint(x, y, z);
        PathPoint bounds = OpenPoint(1, 2, 1);

        Debug.Log("start at:" + entityStart);
        Debug.Log("end at:" + entityEnd);
        Debug.Log("ditance to end:" + entityStart.DistanceTo(entityEnd));

        entityStart.g_totalPathDistance = 0;
        entityStart.h_distanceToNext = entityStart.SqureDistanceTo(entityEnd);
        entityStart.f_distanceToTarget = entityStart.h_distanceToNext;
        path.AddPoint(entityStart);
        PathPoint closestPoint = entityStart;

        int count = 0;
        while (!path.IsPathEmpty())
        {
            count++;
            PathPoint dequePoint = path.Dequeue();
            if (dequePoint.Equals(entityEnd))
            {
                Debug.LogWarning("find end point");
                Debug.LogWarning("docount:" + count + " cur path count:" + path.GetCount());
                return dequePoint;
            }
            if (dequePoint.SqureDistanceTo(entityEnd) < closestPoint.SqureDistanceTo(entityEnd))
            {
                closestPoint = dequePoint;
            }
            dequePoint.isInCloseTable = true;
            AddToCloseTable(dequePoint);

            int optionCount = FindPathOptions(entity, dequePoint, bounds, entityEnd, maxDistance);
            for (int i = 0; i < optionCount; i++)
            {
                PathPoint currentPoint = pathOptions[i];

                // The target is taken as soon as it appears as a neighbour, before it is scored or
                // queued.
                if (currentPoint.Equals(entityEnd))
                {
                    Debug.LogWarning("find end point first");
                    Debug.LogWarning("docount:" + count + " cur path count:" + path.GetCount());
                    // The end is returned with its parent set, so the chain leads back to the start.
                    currentPoint.parent = dequePoint;
                    return currentPoint;
                }

                // Step cost is the squared step length: 1 for a level step, 2 for a one-cell climb
                // or drop, 5 for a two-cell drop.
                float g_distance = dequePoint.g_totalPathDistance + dequePoint.SqureDistanceTo(currentPoint);
                if (!currentPoint.IsAssigned() || g_distance < currentPoint.g_totalPathDistance)
                {
                    currentPoint.parent = dequePoint;
                    currentPoint.g_totalPathDistance = g_distance;
                    currentPoint.h_distanceToNext = currentPoint.SqureDistanceTo(entityEnd);
                    // Points already queued are re-scored in place instead of being added twice.
                    if (currentPoint.IsAssigned())
                    {
                        path.ChangeDistance(currentPoint, currentPoint.g_totalPathDistance + currentPoint.h_distanceToNext);
                    }
                    else
                    {
                        currentPoint.f_distanceToTarget = currentPoint.g_totalPathDistance + currentPoint.h_distanceToNext;
                        path.AddPoint(currentPoint);
                    }
                }
            }
            // Stops after 1000 expansions or once more than 1000 points wait; leaving the loop
            // returns the closest point found so far.
            if (path.GetCount() > 1000 || count >= 1000)
            {
                Debug.LogWarning("too many count " + count);
                break;
            }
        }

        return closestPoint;
    }

    /// <summary>
    /// Tests neighbours in the order -x, +x, +z, -z and keeps each one that passes three checks:
    /// GetSafePoint accepts it, it is not already expanded, and its squared distance to the target
    /// is under the squared limit. Returns how many it kept, 0 to 4.
    /// </summary>
    private int FindPathOptions(Entity entity, PathPoint currentPoint, PathPoint localBounds, PathPoint endPoint, float maxDistance)
    {
        int optionCount = 0;
        // Climbing needs the two cells above the current point to be free.
        bool isUpClear = false;
        if (GetCollideType(entity, currentPoint.xCoord, currentPoint.yCoord + 1, currentPoint.zCoord, localBounds) == 0)
        {
            isUpClear = true;
        }

        PathPoint point1 = GetSafePoint(entity, currentPoint.xCoord - 1, currentPoint.yCoord, currentPoint.zCoord, localBounds, isUpClear);
        PathPoint point2 = GetSafePoint(entity, currentPoint.xCoord + 1, currentPoint.yCoord, currentPoint.zCoord, localBounds, isUpClear);
        PathPoint point3 = GetSafePoint(entity, currentPoint.xCoord, currentPoint.yCoord, currentPoint.zCoord + 1, localBounds, isUpClear);
        PathPoint point4 = GetSafePoint(entity, currentPoint.xCoord, currentPoint.yCoord, currentPoint.zCoord - 1, localBounds, isUpClear);

        if (point1 != null && !IsInCloseTable(point1) && point1.SqureDistanceTo(endPoint) < maxDistance)
        {
            pathOptions[optionCount++] = point1;
        }
        if (point2 != null && !IsInCloseTable(point2) && point2.SqureDistanceTo(endPoint) < maxDistance)
        {
            pathOptions[optionCount++] = point2;
        }
        if (point3 != null && !IsInCloseTable(point3) && point3.SqureDistanceTo(endPoint) < maxDistance)
        {
            pathOptions[optionCount++] = point3;
        }
        if (point4 != null && !IsInCloseTable(point4) && point4.SqureDistanceTo(endPoint) < maxDistance)
        {
            pathOptions[optionCount++] = point4;
        }
        return optionCount;
    }

    /// <summary>
    /// Returns where the walker would stand in column (x,z) when coming from height y, or null.
    /// With head room, a blocked neighbour whose cell above is free yields a climb to y+1 at once.
    /// Otherwise the box at y must be free and the walker drops to the first solid level below.
    /// </summary>
    private PathPoint GetSafePoint(Entity entity, int x, int y, int z, PathPoint localBounds, bool isUpClear)
    {
        int collisionType = GetCollideType(entity, x, y, z, localBounds);
        if (!isUpClear && collisionType != 0)
        {
            return null;
        }
        int topCollisionType = GetCollideType(entity, x, y + 1, z, localBounds);
        int searchHeight = -1;
        if (isUpClear)
        {
            if (topCollisionType == 0)
            {
                if (collisionType == 1)
                {
                    return OpenPoint(x, y + 1, z);
                }
                searchHeight = y + 1;
            }
            else
            {
                if (collisionType != 0)
                {
                    return null;
                }
                searchHeight = y;
            }
        }
        else
        {
            if (collisionType != 0)
            {
                return null;
            }
            searchHeight = y;
        }
        // Each free level counts toward depth, and a third free level rejects the column; the
        // first blocked box sets the stand one level above it. From searchHeight y, free y-1 and
        // y-2 over solid y-3 give a stand at y-2. From y+1 the known-free level y is counted too,
        // so only a one-cell drop passes.
        int depth = 0;
        int checkY = searchHeight;
        int nextCollisionType = 0;
        // If checkY reaches 0 with nothing solid found, the point is placed at height 0.
        while (checkY > 0)
        {
            checkY--;
            nextCollisionType = GetCollideType(entity, x, checkY, z, localBounds);
            if (nextCollisionType != 0)
            {
                checkY++;
                break;
            }
            depth++;
            if (depth >= 3)
            {
                return null;
            }
        }
        return OpenPoint(x, checkY, z);
    }
}

public class PathPoint
{
    public readonly int xCoord;
    public readonly int yCoord;
    public readonly int zCoord;
    private int hash;

    public int index = -1; //return the index of the current path. using for take in the mypath and sort;

    public float g_totalPathDistance; // the total of the current point through.;
    public float h_distanceToNext;
    public float f_distanceToTarget;
    public PathPoint parent; // the parent point;
    public bool isInCloseTable = false;

    public PathPoint(int x, int y, int z)
    {
        this.xCoord = x;
        this.yCoord = y;
        this.zCoord = z;
        this.hash = MakeHash(x, y, z);
    }

    /// <summary>
    /// Packs y's low 8 bits into bits 0-7, x's low 15 bits from bit 8, and z from bit 24, where the
    /// shift keeps only z's low 8 bits. Negative x sets the sign bit and negative z ORs in a
    /// further constant. For example, (1,2,3) gives 2 + 256 + 50331648 = 50331906. Distinct cells
    /// can share a value, so Equals also compares coordinates.
    /// </summary>
    public static int MakeHash(int x, int y, int z)
    {
        return y & 255 | (x & 32767) << 8 | (z & 32767) << 24 | (x >= 0 ? 0 : int.MinValue) | (z >= 0 ? 0 : '耀');
    }

    public float DistanceTo(PathPoint pointTo)
    {
        float dx = pointTo.xCoord - this.xCoord;
        float dy = pointTo.yCoord - this.yCoord;
        float dz = pointTo.zCoord - this.zCoord;

        return Mathf.Sqrt((float)((double)dx * dx + (double)dy * dy + (double)dz * dz));
    }

    public float SqureDistanceTo(PathPoint pointTo)
    {
        float dx = pointTo.xCoord - this.xCoord;
        float dy = pointTo.yCoord - this.yCoord;
        float dz = pointTo.zCoord - this.zCoord;
        return (float)((double)dx * dx + (double)dy * dy + (double)dz * dz);
    }

    public bool IsAssigned()
    {
        return this.index >= 0;
    }

    public override int GetHashCode()
    {
        return this.hash;
    }

    public override bool Equals(object obj)
    {
        PathPoint other = obj as PathPoint;
        return other != null && this.hash == other.hash && this.xCoord == other.xCoord && this.yCoord == other.yCoord && this.zCoord == other.zCoord;
    }

    public override string ToString()
    {
        return this.xCoord + ", " + this.yCoord + ", " + this.zCoord;
    }
}
