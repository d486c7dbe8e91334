/*
 * Axis-aligned box stored as six float bounds, used for collision, overlap tests and ray picking.
 * Some methods edit the box in place and return it for chaining. Others leave it alone and hand
 * back a box obtained from the shared aabbPool. The per-axis offset methods treat this box as a
 * fixed obstacle and shorten another box's proposed move so it stops at this box's face.
 */
using UnityEngine;

[System.Serializable]
public class AABB
{
    /// <summary>
    /// Shared by every instance; copy, AddCoord, Expand, Contract, GetOffsetBoundingBox and
    /// getAABBFromPool all draw from it, while NewAABB does not.
    /// </summary>
    public static readonly AABBPool aabbPool = new AABBPool(3000);

    public float MinX;
    public float MinY;
    public float MinZ;
    public float MaxX;
    public float MaxY;
    public float MaxZ;

    /// <summary>
    /// Private, so code outside this class, the pool included, can only create boxes through
    /// NewAABB.
    /// </summary>
    private AABB(float minX, float minY, float minZ, float maxX, float maxY, float maxZ)
    {
        MinX = minX;
        MinY = minY;
        MinZ = minZ;
        MaxX = maxX;
        MaxY = maxY;
        MaxZ = maxZ;
    }

    /// <summary>
    /// Midpoint on each axis; X from 1 to 3 gives 2.
    /// </summary>
    public Vector3 center
    {
        get {
            return new Vector3((MaxX + MinX) * 0.5f, (MaxY + MinY) * 0.5f, (MaxZ + MinZ) * 0.5f);
        }
    }

    /// <summary>
    /// Per-axis extent, which comes out negative on any axis where Min exceeds Max.
    /// </summary>
    public Vector3 size
    {
        get {
            return new Vector3(MaxX - MinX, MaxY - MinY, MaxZ - MinZ);
        }
    }

    /// <summary>
    /// Same assignments as setBounds, but it returns nothing.
    /// </summary>
    public void SetAABB ( float minX, float minY, float minZ, float maxX, float maxY, float maxZ )
    {
        MinX = minX;
        MinY = minY;
        MinZ = minZ;
        MaxX = maxX;
        MaxY = maxY;
        MaxZ = maxZ;
    }

    /// <summary>
    /// Allocates a fresh box outside the pool.
    /// </summary>
    public static AABB NewAABB(float minX, float minY, float minZ, float maxX, float maxY, float maxZ)
    {
        return new AABB(minX, minY, minZ, maxX, maxY, maxZ);
    }

    public static AABB getAABBFromPool(float minX, float minY, float minZ, float maxX, float maxY, float maxZ)
    {
        return aabbPool.GetAABB(minX, minY, minZ, maxX, maxY, maxZ);
    }

    /// <summary>
    /// On each axis where the min component is larger than the max, the pair is passed to
    /// MathHelper.Swap by reference before the pooled box is requested. Vector3 is a struct passed
    /// by value, so only these local copies are touched, not the caller's vectors.
    /// </summary>
    public static AABB getAABBFromPool(Vector3 minPoint, Vector3 maxPoint)
    {
        if (minPoint.x > maxPoint.x)
            MathHelper.Swap(ref minPoint.x, ref maxPoint.x);

        if (minPoint.y > maxPoint.y)
            MathHelper.Swap(ref minPoint.y, ref maxPoint.y);

        if (minPoint.z > maxPoint.z)
            MathHelper.Swap(ref minPoint.z, ref maxPoint.z);

        return getAABBFromPool(minPoint.x, minPoint.y, minPoint.z, maxPoint.x, maxPoint.y, maxPoint.z);
    }

    /// <summary>
    /// The copy is drawn from the pool rather than made with NewAABB.
    /// </summary>
    public AABB copy()
    {
        return aabbPool.GetAABB(MinX, MinY, MinZ, MaxX, MaxY, MaxZ);
    }

    public AABB setBounds(float minX, float minY, float minZ, float maxX, float maxY, float maxZ)
    {
        MinX = minX;
        MinY = minY;
        MinZ = minZ;
        MaxX = maxX;
        MaxY = maxY;
        MaxZ = maxZ;

        return this;
    }

    public void setBounds(AABB boundingBox)
    {
        MinX = boundingBox.MinX;
        MinY = boundingBox.MinY;
        MinZ = boundingBox.MinZ;
        MaxX = boundingBox.MaxX;
        MaxY = boundingBox.MaxY;
        MaxZ = boundingBox.MaxZ;
    }

    /// <summary>
    /// Bottom-centre point: X and Z are centred but Y is the floor, so a box spanning Y 0 to 1.8
    /// reports y 0. TranslateEntityBB uses the same convention.
    /// </summary>
    public Vector3 getPos()
    {
        return new Vector3((MaxX + MinX) * 0.5f, MinY, (MaxZ + MinZ) * 0.5f);
    }

    /// <summary>
    /// Moves the box in place so that (x, y, z) becomes its bottom-centre while keeping its size; X
    /// 0..2 and Y 0..1.8 moved to (5, 3, z) gives X 4..6 and Y 3..4.8.
    /// </summary>
    public AABB TranslateEntityBB(float x, float y, float z)
    {
        float width = (MaxX - MinX) / 2;
        float height = MaxY - MinY;
        float depth = (MaxZ - MinZ) / 2;

        MinX = x - width;
        MaxX = x + width;

        MinY = y;
        MaxY = y + height;

        MinZ = z - depth;
        MaxZ = z + depth;

        return this;
    }

    public AABB TranslateEntityBB(Vector3 translatePos)
    {
        return TranslateEntityBB(translatePos.x, translatePos.y, translatePos.z);
    }

    /// <summary>
    /// Returns a pooled box stretched only in the direction of each component, covering the space a
    /// move sweeps through. X 0..1 with x = -0.5 gives X -0.5..1, and a zero component leaves that
    /// axis as is. This box is not changed.
    /// </summary>
    public AABB AddCoord(float x, float y, float z)
    {
        float minX = MinX;
        float minY = MinY;
        float minZ = MinZ;
        float maxX = MaxX;
        float maxY = MaxY;
        float maxZ = MaxZ;

        if (x < 0.0D)
        {
            minX += x;
        }

        if (x > 0.0D)
        {
            maxX += x;
        }

        if (y < 0.0D)
        {
            minY += y;
        }

        if (y > 0.0D)
        {
            maxY += y;
        }

        if (z < 0.0D)
        {
            minZ += z;
        }

        if (z > 0.0D)
        {
            maxZ += z;
        }

        return aabbPool.GetAABB(minX, minY, minZ, maxX, maxY, maxZ);
    }

    /// <summary>
    /// Pushes every face outward, so each size grows by twice the argument; X 0..1 expanded by 0.5
    /// becomes -0.5..1.5. Negative arguments shrink the box instead.
    /// </summary>
    public AABB Expand(float x, float y, float z)
    {
        float minX = MinX - x;
        float minY = MinY - y;
        float minZ = MinZ - z;
        float maxX = MaxX + x;
        float maxY = MaxY + y;
        float maxZ = MaxZ + z;
        return aabbPool.GetAABB(minX, minY, minZ, maxX, maxY, maxZ);
    }

    public bool intersectWith(AABB aabb)
    {
        // Comparisons are strict, so boxes that only share a face do not intersect: X 0..1 and
        // 1..2 give false. Y is checked only if X overlaps, and Z only if Y overlaps.
        return aabb.MaxX > MinX && aabb.MinX < MaxX ? (aabb.MaxY > MinY && aabb.MinY < MaxY ? aabb.MaxZ > MinZ && aabb.MinZ < MaxZ : false) : false;
    }

    public float GetAverageEdgeLength()
    {
        float xLen = MaxX - MinX;
        float yLen = MaxY - MinY;
        float zLen = MaxZ - MinZ;

        return (xLen + yLen + zLen) / 3.0f;
    }

    public AABB Offset(float x, float y, float z)
    {
        MinX += x;
        MinY += y;
        MinZ += z;
        MaxX += x;
        MaxY += y;
        MaxZ += z;
        return this;
    }

    public AABB Offset(Vector3 offset)
    {
        MinX += offset.x;
        MinY += offset.y;
        MinZ += offset.z;
        MaxX += offset.x;
        MaxY += offset.y;
        MaxZ += offset.z;
        return this;
    }

    /// <summary>
    /// Mirror of Expand: each face moves inward by the argument, and nothing clamps Min to stay
    /// below Max.
    /// </summary>
    public AABB Contract(float x, float y, float z)
    {
        float minX = MinX + x;
        float minY = MinY + y;
        float minZ = MinZ + z;
        float maxX = MaxX - x;
        float maxY = MaxY - y;
        float maxZ = MaxZ - z;
        return aabbPool.GetAABB(minX, minY, minZ, maxX, maxY, maxZ);
    }

    public bool IsVec3Inside(Vector3 vec)
    {
        // Bounds are strict, so a point lying exactly on a face counts as outside.
        return vec.x > MinX && vec.x < MaxX && vec.y > MinY && vec.y < MaxY && vec.z > MinZ && vec.z < MaxZ;
    }

    /// <summary>
    /// Gives the same box as copy followed by Offset, without moving this one.
    /// </summary>
    public AABB GetOffsetBoundingBox(float x, float y, float z)
    {
        return aabbPool.GetAABB(MinX + x, MinY + y, MinZ + z, MaxX + x, MaxY + y, MaxZ + z);
    }

    /// <summary>
    /// Treats this box as a fixed obstacle and returns how far boundingBox may move along X,
    /// starting from the requested offset. It clips only when the two boxes already overlap on Y
    /// and Z; otherwise the offset comes back unchanged.
    /// </summary>
    public float CalculateXOffset(AABB boundingBox, float offset)
    {
        if (boundingBox.MaxY > MinY && boundingBox.MinY < MaxY)
        {
            if (boundingBox.MaxZ > MinZ && boundingBox.MinZ < MaxZ)
            {
                // Moving toward +X and not yet past this box's right face, so the gap is the
                // distance to this box's left face. With MinX 5, mover MaxX 4.7 and offset 0.5,
                // the gap is 0.3 and 0.3 is returned; a negative gap means the boxes already
                // overlap and clamps to 0.
                if (offset > 0.0D && boundingBox.MaxX <= MaxX)
                {
                    float max = MinX - boundingBox.MaxX;

                    if (max < offset)
                    {
                        offset = Mathf.Max(0, max);
                    }
                }

                // Moving toward -X, so the gap to this box's right face is zero or negative: MaxX
                // 2, mover MinX 2.2 and offset -0.5 give -0.2.
                if (offset < 0.0D && boundingBox.MinX >= MinX)
                {
                    float min = MaxX - boundingBox.MinX;

                    if (min > offset)
                    {
                        offset = Mathf.Min(0, min);
                    }
                }
            }
        }

        return offset;
    }

    /// <summary>
    /// Same clipping as CalculateXOffset, applied on Y with X and Z as the overlap axes; a falling
    /// box gets stopped on this box's top face.
    /// </summary>
    public float CalculateYOffset(AABB boundingBox, float offset)
    {
        if (boundingBox.MaxX > MinX && boundingBox.MinX < MaxX)
        {
            if (boundingBox.MaxZ > MinZ && boundingBox.MinZ < MaxZ)
            {
                if (offset > 0.0D && boundingBox.MaxY <= MaxY)
                {
                    float max = MinY - boundingBox.MaxY;

                    if (max < offset)
                    {
                        offset = Mathf.Max(0, max);
                    }
                }

                if (offset < 0.0D && boundingBox.MinY >= MinY)
                {
                    float min = MaxY - boundingBox.MinY;

                    if (min > offset)
                    {
                        offset = Mathf.Min(0, min);
                    }
                }
            }
        }

        return offset;
    }

    /// <summary>
    /// Upward moves always pass unchanged. For a move that is zero or downward, overlapping on X
    /// and Z with the mover's bottom below this box's top returns a fixed rise of 6 units per
    /// second times Time.deltaTime, about 0.1 for a frame time of 0.0167.
    /// </summary>
    public float CalculateYOffsetFloatUp(AABB boundingBox, float offset)
    {
        if (offset > 0.0D)
            return offset;

        if (boundingBox.MaxX > MinX && boundingBox.MinX < MaxX)
        {
            if (boundingBox.MaxZ > MinZ && boundingBox.MinZ < MaxZ)
            {
                if (boundingBox.MinY < MaxY)
                {
                    return 6 * Time.deltaTime;
                }
                if (offset > 0.0D && boundingBox.MaxY <= MaxY)
                {
                    float max = MinY - boundingBox.MaxY;

                    if (max < offset)
                    {
                        offset = Mathf.Max(0, max);
                    }
                }

                // Reached only when the mover's bottom is at or above this box's top: MaxY 1,
                // mover MinY 1.3 and offset -0.5 give -0.3, landing it on the surface.
                if (offset < 0.0D && boundingBox.MinY >= MinY)
                {
                    float min = MaxY - boundingBox.MinY;

                    if (min > offset)
                    {
                        offset = Mathf.Min(0, min);
                    }
                }
            }
        }

        return offset;
    }

    /// <summary>
    /// Same clipping on Z, with X and Y as the overlap axes.
    /// </summary>
    public float CalculateZOffset(AABB boundingBox, float offset)
    {
        if (boundingBox.MaxX > MinX && boundingBox.MinX < MaxX)
        {
            if (boundingBox.MaxY > MinY && boundingBox.MinY < MaxY)
            {
                if (offset > 0.0D && boundingBox.MaxZ <= MaxZ)
                {
                    float max = MinZ - boundingBox.MaxZ;

                    if (max < offset)
                    {
                        offset = Mathf.Max(0, max);
                    }
                }

                if (offset < 0.0D && boundingBox.MinZ >= MinZ)
                {
                    float min = MaxZ - boundingBox.MinZ;

                    if (min > offset)
                    {
                        offset = Mathf.Min(0, min);
                    }
                }
            }
        }

        return offset;
    }

    /// <summary>
    /// Grows this box in place so it also encloses other; other is left as it was.
    /// </summary>
    public AABB Union(AABB other)
    {
        MinX = Mathf.Min(MinX, other.MinX);
        MinY = Mathf.Min(MinY, other.MinY);
        MinZ = Mathf.Min(MinZ, other.MinZ);
        MaxX = Mathf.Max(MaxX, other.MaxX);
        MaxY = Mathf.Max(MaxY, other.MaxY);
        MaxZ = Mathf.Max(MaxZ, other.MaxZ);

        return this;
    }

    /// <summary>
    /// Slab test: for each axis it computes the ray parameter t where the ray enters and leaves
    /// that axis's slab, with the sign of the direction choosing the near face. A hit is reported
    /// when all three intervals overlap. Bounds are widened to double first, so a zero direction
    /// component gives an infinite t rather than throwing.
    /// </summary>
    public bool IntersectWithRay(Ray ray)
    {
        double x1 = MinX;
        double y1 = MinY;
        double z1 = MinZ;
        double x2 = MaxX;
        double y2 = MaxY;
        double z2 = MaxZ;
        double tnear, tfar;
        double tymin, tymax, tzmin, tzmax;

        if (ray.direction.x >= 0)
        {
            tnear = (x1 - ray.origin.x) / ray.direction.x;
            tfar = (x2 - ray.origin.x) / ray.direction.x;
        }
        else
        {
            tnear = (x2 - ray.origin.x) / ray.direction.x;
            tfar = (x1 - ray.origin.x) / ray.direction.x;
        }

        if (ray.direction.y >= 0) {
            tymin = (y1 - ray.origin.y) / ray.direction.y;
            tymax = (y2 - ray.origin.y) / ray.direction.y;
        }
        else
        {
            tymin = (y2 - ray.origin.y) / ray.direction.y;
            tymax = (y1 - ray.origin.y) / ray.direction.y;
        }

        // If the X and Y intervals are disjoint, the ray misses before Z is computed. Otherwise
        // the interval is narrowed to their overlap.
        if ((tnear > tymax) || (tymin > tfar))
        {
            return false;
        }
        if (tymin > tnear)
        {
            tnear = tymin;
        }
        if (tymax < tfar)
        {
            tfar = tymax;
        }

        if (ray.direction.z >= 0)
        {
            tzmin = (z1 - ray.origin.z) / ray.direction.z;
            tzmax = (z2 - ray.origin.z) / ray.direction.z;
        }
        else
        {
            tzmin = (z2 - ray.origin.z) / ray.direction.z;
            tzmax = (z1 - ray.origin.z) / ray.direction.z;
        }

        // Nothing requires t to be positive, so a box lying behind the origin on the ray's line
        // also returns true.
        return tnear <= tzmax && tzmin <= tfar;
    }

    private bool IsVecInYZ(Vector3? vec)
    {
        // Unlike IsVec3Inside, bounds here are inclusive, and a null vector is never inside; the
        // XZ and XY variants below follow the same rule.
        return vec.HasValue && vec.Value.y >= MinY && vec.Value.y <= MaxY && vec.Value.z >= MinZ && vec.Value.z <= MaxZ;
    }

    private bool IsVecInXZ(Vector3? vec)
    {
        return vec.HasValue && vec.Value.x >= MinX && vec.Value.x <= MaxX && vec.Value.z >= MinZ && vec.Value.z <= MaxZ;
    }

    private bool IsVecInXY(Vector3? vec)
    {
        return vec.HasValue && vec.Value.x >= MinX && vec.Value.x <= MaxX && vec.Value.y >= MinY && vec.Value.y <= MaxY;
    }

    public override string ToString()
    {
        // Formats as box[minX, minY, minZ -> maxX, maxY, maxZ].
        return "box[" + MinX + ", " + MinY + ", " + MinZ + " -> " + MaxX + ", " + MaxY + ", " + MaxZ + "]";
    }
}
