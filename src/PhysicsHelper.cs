/*
 * Collects the axis-aligned boxes of blocks and entities that overlap a query box, and casts rays
 * against them. Every Get* method clears and refills the one static collidingBoundingBoxes list
 * and returns that same list, so a result holds only until the next call to any of them. Block
 * scans turn world positions into map indices by adding World.centerAxis on x and z, and
 * GetBlockAABB subtracts it again to place each block's box. Entity boxes come from the player and
 * AnimalCreator's tables. RayCast gathers candidates this way and keeps the nearest box the ray
 * enters.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// some logic about AABB
/// </summary>
public class PhysicsHelper
{
    /// <summary>
    /// buffer value to caching the nearst colliding aabb
    /// </summary>
    public struct CollideInfo
    {
        public AABB aabb;
        /// <summary>
        /// Block entries carry the block type as id and a null entity; entity entries carry id -1
        /// and the entity.
        /// </summary>
        public BlockEntityUnion blockEntityUnion;
        public CollideInfo (AABB _aabb, BlockEntityUnion _blockEntityUnion)
        {
            aabb = _aabb;
            blockEntityUnion = _blockEntityUnion;
        }
        public CollideInfo (AABB _aabb, int id, Entity entity)
            : this(_aabb, new BlockEntityUnion (id, entity))
        {
        }
    }

    /// <summary>
    /// Filled by RayCast on a hit, where point is the ray origin plus direction times distance.
    /// </summary>
    public struct RayHitInfo
    {
        public Vector3 point;
        public float distance;
        public BlockEntityUnion blockEntityUnion;
        public AABB hitAABB;
    }
    /// <summary>
    /// Shared result buffer, preallocated for 256 entries and reused by every query.
    /// </summary>
    private static List<CollideInfo> collidingBoundingBoxes = new List<CollideInfo>(256);

    /// <summary>
    /// Uses rayDistance as the reach for both blocks and entities, includes entities and leaves
    /// water out.
    /// </summary>
    public static bool RayCast (Vector3 origin, Vector3 direction, out RayHitInfo rayCastInfo, float rayDistance)
    {
        return RayCast (new Ray (origin, direction), out rayCastInfo, rayDistance, rayDistance);
    }

    public static bool RayCast (Ray ray, out RayHitInfo rayCastInfo, float rayDistance, bool ignoreEntity)
    {
        return RayCast(ray,out rayCastInfo,rayDistance, rayDistance,ignoreEntity);
    }

    /// <summary>
    /// use the raycast to find the block intersect with
    /// </summary>
    public static bool RayCast (Ray ray, out RayHitInfo rayCastInfo, float rayDistance, float entityDistance, bool ignoreEntity = false, bool ignoreWater = true)
    {
        // Starts from defaults so a miss leaves zero distance and empty fields in the out value.
        rayCastInfo = new RayHitInfo ();

        Vector3 origin = ray.origin;
        Vector3 end = origin + ray.direction * rayDistance;

        // Box spanning the segment from the origin to the ray's end, used to pick candidate
        // blocks.
        AABB aabb = AABB.getAABBFromPool (origin, end);

        List<CollideInfo> boxes = null;

        if (ignoreWater)
        {
            // The player is passed as the source, so its own box is never a candidate; entities
            // are skipped here and added below with their own reach.
            boxes= GetCollidingAABBs(MonoInstance<World>.instance.player, aabb, true, true);
        }
        else
        {
            boxes = GetCollidingAABBsWithWater(MonoInstance<World>.instance.player, aabb, true, true);
        }

        if (!ignoreEntity)
        {
            // Entities use a box reaching entityDistance instead. They are appended to the same
            // shared list that boxes refers to, so the loop below tests blocks and entities
            // together.
            aabb = AABB.getAABBFromPool(origin, origin + ray.direction * entityDistance);
            AttachEntityCollidingAABBs(MonoInstance<World>.instance.player, aabb);
        }

        if (boxes.Count > 0)
        {
            // Hits farther than 1000 along the ray are never taken.
            float dis = 1000;
            int index = -1;
            int cur = 0;
            for (cur = 0; cur < boxes.Count; cur++)
            {
                // IntersectRay gives the distance at which the ray enters the box, and the
                // smallest such distance wins.
                Bounds bounds = new Bounds(boxes[cur].aabb.center, boxes[cur].aabb.size);
                float curDis;
                if (bounds.IntersectRay(ray, out curDis) && curDis < dis)
                {
                    dis = curDis;
                    index = cur;
                }
            }
            if (index >= 0)
            {
                Vector3 hitPoint = ray.origin + ray.direction * dis;
                rayCastInfo.point = hitPoint;
                rayCastInfo.distance = dis;
                rayCastInfo.blockEntityUnion.entity = boxes[index].blockEntityUnion.entity;
                rayCastInfo.blockEntityUnion.id = boxes[index].blockEntityUnion.id;
                rayCastInfo.hitAABB = boxes[index].aabb;
                return true;
            }
        }
        return false;
    }

    #region the method about get the AABB from the world

    /// <summary>
    /// With isRayCheck, takes blocks with canRayCheck and their ray-check shapes; otherwise takes
    /// blocks with isCollideWithEntity and their collision shapes. Entities matching collideLayer
    /// are appended unless ignoreEntity is set.
    /// </summary>
    public static List<CollideInfo> GetCollidingAABBs (Entity entityFrom, AABB aabbFrom, bool isRayCheck = false, bool ignoreEntity = false, Entity.CollideLayer collideLayer = Entity.CollideLayer.All)
    {
        collidingBoundingBoxes.Clear ();
        // Block indices are the floored world position plus centerAxis: centerAxis.x 100 and MinX
        // -2.3 give 97. The scan runs through floor(max + 1) and starts one level below minY, so a
        // box such as a fence's, raised half a cell above its own level, is still reached.
        int minX = MathHelper.FastFloor (aabbFrom.MinX) + MonoInstance<World>.instance.centerAxis.x;
        int maxX = MathHelper.FastFloor (aabbFrom.MaxX + 1.0f) + MonoInstance<World>.instance.centerAxis.x;
        int minY = MathHelper.FastFloor (aabbFrom.MinY);
        int maxY = MathHelper.FastFloor (aabbFrom.MaxY + 1.0f);
        int minZ = MathHelper.FastFloor (aabbFrom.MinZ) + MonoInstance<World>.instance.centerAxis.z;
        int maxZ = MathHelper.FastFloor (aabbFrom.MaxZ + 1.0f) + MonoInstance<World>.instance.centerAxis.z;
        for (int x = minX; x <= maxX; x++)
        {
            for (int z = minZ; z <= maxZ; z++)
            {
                for (int level = minY - 1; level <= maxY; level++)
                {
                    if (MonoInstance<World>.instance.map.IsBlockExist (x, level, z))
                    {
                        Block block = MonoInstance<World>.instance.map.GetBlock (x, level, z);
                        // Candidates are filtered twice: here by block property, then in
                        // AddCollisionBlockToList by actual overlap with the query box.
                        if ((isRayCheck && block.blockProperty.canRayCheck) || (!isRayCheck && block.blockProperty.isCollideWithEntity))
                        {
                            AddCollisionBlockToList (x, level, z, aabbFrom, isRayCheck);
                        }
                    }

                }
            }
        }


        if (!ignoreEntity)
        {
            AttachEntityCollidingAABBs (entityFrom, aabbFrom, collideLayer);
        }


        return collidingBoundingBoxes;
    }

    /// <summary>
    /// Fences and fence gates are taken with their ray-check shape, which has no extra half cell
    /// and gives gates a box whatever their metadata. Other blocks need isCollideWithEntity and use
    /// collision shapes. Entities are always appended.
    /// </summary>
    public static List<CollideInfo> GetCollidingAABBsByProjectile(Entity entityFrom, AABB aabbFrom, Entity.CollideLayer collideLayer = Entity.CollideLayer.All)
    {
        collidingBoundingBoxes.Clear();
        int minX = MathHelper.FastFloor(aabbFrom.MinX) + MonoInstance<World>.instance.centerAxis.x;
        int maxX = MathHelper.FastFloor(aabbFrom.MaxX + 1.0f) + MonoInstance<World>.instance.centerAxis.x;
        int minY = MathHelper.FastFloor(aabbFrom.MinY);
        int maxY = MathHelper.FastFloor(aabbFrom.MaxY + 1.0f);
        int minZ = MathHelper.FastFloor(aabbFrom.MinZ) + MonoInstance<World>.instance.centerAxis.z;
        int maxZ = MathHelper.FastFloor(aabbFrom.MaxZ + 1.0f) + MonoInstance<World>.instance.centerAxis.z;
        for (int x = minX; x <= maxX; x++)
        {
            for (int z = minZ; z <= maxZ; z++)
            {
                for (int level = minY - 1; level <= maxY; level++)
                {
                    if (MonoInstance<World>.instance.map.IsBlockExist(x, level, z))
                    {
                        Block block = MonoInstance<World>.instance.map.GetBlock(x, level, z);
                        if (block.type == BlockType.Fence || block.type == BlockType.FenceGate)
                        {
                            AddCollisionBlockToList(x, level, z, aabbFrom, true);
                        }
                        else if (block.blockProperty.isCollideWithEntity)
                        {
                            AddCollisionBlockToList(x, level, z, aabbFrom, false);
                        }
                    }

                }
            }
        }
        AttachEntityCollidingAABBs(entityFrom, aabbFrom, collideLayer);
        return collidingBoundingBoxes;
    }
    /// <summary>
    /// Same scan as GetCollidingAABBs, but Water and WaterStill blocks pass the filter in either
    /// mode, with the shape chosen by isRayCheck.
    /// </summary>
    public static List<CollideInfo> GetCollidingAABBsWithWater (Entity entityFrom, AABB aabbFrom, bool isRayCheck = false, bool ignoreEntity = false, Entity.CollideLayer collideLayer = Entity.CollideLayer.All)
    {
        collidingBoundingBoxes.Clear ();
        int minX = MathHelper.FastFloor (aabbFrom.MinX) + MonoInstance<World>.instance.centerAxis.x;
        int maxX = MathHelper.FastFloor (aabbFrom.MaxX + 1.0f) + MonoInstance<World>.instance.centerAxis.x;
        int minY = MathHelper.FastFloor (aabbFrom.MinY);
        int maxY = MathHelper.FastFloor (aabbFrom.MaxY + 1.0f);
        int minZ = MathHelper.FastFloor (aabbFrom.MinZ) + MonoInstance<World>.instance.centerAxis.z;
        int maxZ = MathHelper.FastFloor (aabbFrom.MaxZ + 1.0f) + MonoInstance<World>.instance.centerAxis.z;
        for (int x = minX; x <= maxX; x++)
        {
            for (int z = minZ; z <= maxZ; z++)
            {
                for (int level = minY - 1; level <= maxY; level++)
                {
                    if (MonoInstance<World>.instance.map.IsBlockExist (x, level, z))
                    {
                        Block block = MonoInstance<World>.instance.map.GetBlock (x, level, z);
                        // In ray mode a block passes if it has canRayCheck or is water; otherwise
                        // it passes if it is water or has isCollideWithEntity.
                        if ((isRayCheck && block.blockProperty.canRayCheck) || ((block.type== BlockType.Water|| block.type== BlockType.WaterStill)||(!isRayCheck &&block.blockProperty.isCollideWithEntity)))
                        {
                            AddCollisionBlockToList (x, level, z, aabbFrom, isRayCheck);
                        }
                    }

                }
            }
        }


        if (!ignoreEntity)
        {
            AttachEntityCollidingAABBs (entityFrom, aabbFrom, collideLayer);
        }


        return collidingBoundingBoxes;
    }

    /// <summary>
    /// Entity-only query; it clears the shared list first, so any block results still held from an
    /// earlier call are gone.
    /// </summary>
    public static List<CollideInfo> GetCollidingEntities (Entity entityFrom,AABB aabbFrom)
    {
        collidingBoundingBoxes.Clear ();
        AttachEntityCollidingAABBs (entityFrom, aabbFrom, Entity.CollideLayer.All);
        return collidingBoundingBoxes;
    }

    /// <summary>
    /// Blocks only, with collision shapes and AirWall blocks skipped; no entities are added.
    /// </summary>
    public static List<CollideInfo> GetCollidingAABBIgnoreAirWall (Entity entityFrom, AABB aabbFrom)
    {
        collidingBoundingBoxes.Clear ();
        int minX = MathHelper.FastFloor (aabbFrom.MinX) + MonoInstance<World>.instance.centerAxis.x;
        int maxX = MathHelper.FastFloor (aabbFrom.MaxX + 1.0f) + MonoInstance<World>.instance.centerAxis.x;
        int minY = MathHelper.FastFloor (aabbFrom.MinY);
        int maxY = MathHelper.FastFloor (aabbFrom.MaxY + 1.0f);
        int minZ = MathHelper.FastFloor (aabbFrom.MinZ) + MonoInstance<World>.instance.centerAxis.z;
        int maxZ = MathHelper.FastFloor (aabbFrom.MaxZ + 1.0f) + MonoInstance<World>.instance.centerAxis.z;
        for (int x = minX; x <= maxX; x++)
        {
            for (int z = minZ; z <= maxZ; z++)
            {
                for (int level = minY - 1; level <= maxY; level++)
                {
                    if (MonoInstance<World>.instance.map.IsBlockExist (x, level, z))
                    {

                        Block block = MonoInstance<World>.instance.map.GetBlock (x, level, z);
                        //暂时ai直接无视空气墙
                        if (block.type==BlockType.AirWall)
                        {
                            continue;
                        }
                        if (block.blockProperty.isCollideWithEntity)
                        {
                            AddCollisionBlockToList (x, level, z, aabbFrom, false);
                        }
                    }

                }
            }
        }
        return collidingBoundingBoxes;
    }

    /// <summary>
    /// Checks the player first, then every entity in each list of usingEntityTable; entityFrom is
    /// excluded by reference comparison in AddCollisionEntityToList.
    /// </summary>
    private static void AttachEntityCollidingAABBs (Entity entityFrom, AABB aabbFrom, Entity.CollideLayer collideLayer = Entity.CollideLayer.All)
    {
        AddCollisionEntityToList (entityFrom, aabbFrom, collideLayer, MonoInstance<World>.instance.player);
        for (int i = 0; i < MonoInstance<AnimalCreator>.instance.usingEntityTable.Length; i++)
        {
            for (int j = 0; j < MonoInstance<AnimalCreator>.instance.usingEntityTable[i].Count; j++)
            {
                AddCollisionEntityToList (entityFrom, aabbFrom, collideLayer, MonoInstance<AnimalCreator>.instance.usingEntityTable[i][j]);
            }
        }

    }

    private static void AddCollisionEntityToList (Entity entityFrom, AABB aabbFrom, Entity.CollideLayer collideLayer, Entity entityCollide)
    {


        if (entityFrom != entityCollide)
        {
            // All (the default of every ray) and Null accept every entity; another layer only
            // entities of that layer.
            if (collideLayer == Entity.CollideLayer.All || collideLayer == Entity.CollideLayer.Null || collideLayer == entityCollide.collideLayer)
            {
                // Only entities whose own box overlaps the query box are listed, stored with their
                // live aabb.
                if (aabbFrom.intersectWith (entityCollide.aabb))
                {
                    CollideInfo info = new CollideInfo (entityCollide.aabb, -1, entityCollide);
                    collidingBoundingBoxes.Add (info);
                }
            }
        }
    }
    private static void AddCollisionBlockToList (int x, int y, int z, AABB aabbFrom, bool isRayCheck = false)
    {
        // GetBlockAABB can return null, for a fence gate with metadata above 4 in collision mode;
        // such a block adds nothing.
        AABB boundingBoxBlock = GetBlockAABB (x, y, z, isRayCheck);
        if (boundingBoxBlock != null && aabbFrom.intersectWith (boundingBoxBlock))
        {
            // The stored id is the block type read back from the map as an int.
            CollideInfo info = new CollideInfo (boundingBoxBlock, (int)MonoInstance<World>.instance.map.GetBlockType (x, y, z), null);
            collidingBoundingBoxes.Add (info);
        }
    }

    /// <summary>
    /// if the block is special block, get the real box
    /// </summary>
    public static AABB GetBlockAABB (int x, int y, int z, bool isRayCheck = false)
    {
        // Builds the box of map cell (x,y,z) in world space by subtracting centerAxis on x and z;
        // y is used as is. GetAABBOffset supplies six values, the minimum corner then the maximum
        // corner, relative to the cell's lowest corner.
        Vector3i centerAxis = MonoInstance<World>.instance.centerAxis;
        if (MonoInstance<World>.instance.map.IsBlockExist (x, y, z))
        {
            //get the inner block aabb
            Block block = MonoInstance<World>.instance.map.GetBlock (x, y, z);
            // A lily pad is a slab from 0.1 below the cell floor up to the floor, or up to 0.1
            // above it for rays.
            if (block.type == BlockType.WaterLilyPad)
            {
                if (!isRayCheck)
                {
                    return AABB.getAABBFromPool (x - centerAxis.x, y - 0.1f, z - centerAxis.z, x + 1 - centerAxis.x, y, z + 1 - centerAxis.z);
                }
                else
                {
                    return AABB.getAABBFromPool (x - centerAxis.x, y - 0.1f, z - centerAxis.z, x + 1 - centerAxis.x, y + 0.1f, z + 1 - centerAxis.z);

                }
            }
            int blockMetaData = MonoInstance<World>.instance.map.GetBlockMetaData (x, y, z);
            float[] values = block.GetAABBOffset (blockMetaData);

            if (values != null)
            {
                // Collision fences are raised half a cell. With offsets {0.25,0,0.25,0.75,1,0.75}
                // at cell (10,5,3) and centerAxis zero, the box runs over x 10.25 to 10.75 and y 5
                // to 6.5.
                if (block.type == BlockType.Fence && !isRayCheck)
                {
                    return AABB.getAABBFromPool (x + values[0] - centerAxis.x, y + values[1], z + values[2] - centerAxis.z,
                     x + values[3] - centerAxis.x, y + values[4] + 0.5f, z + values[5] - centerAxis.z);
                }
                else if (block.type == BlockType.FenceGate && !isRayCheck)
                {
                    // Metadata above 4 gives a gate no collision box at all, while ray checks
                    // still use its offsets.
                    if (blockMetaData > 4)
                    {
                        return null;
                    }
                    return AABB.getAABBFromPool (x + values[0] - centerAxis.x, y + values[1], z + values[2] - centerAxis.z,
                    x + values[3] - centerAxis.x, y + values[4] + 0.5f, z + values[5] - centerAxis.z);
                }
                else
                {
                    return AABB.getAABBFromPool (x + values[0] - centerAxis.x, y + values[1], z + values[2] - centerAxis.z,
                        x + values[3] - centerAxis.x, y + values[4], z + values[5] - centerAxis.z);
                }
            }


        }
        // Unit cube, used when the cell has no block or the block supplies no offsets.
        return AABB.getAABBFromPool (x - centerAxis.x, y, z - centerAxis.z, x + 1 - centerAxis.x, y + 1, z + 1 - centerAxis.z);
    }
    #endregion




}
