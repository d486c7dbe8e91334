using LibNbt.Tags;
using UnityEngine;

/// <summary>
/// Base of everything that moves in the world. The box sits with its bottom centre on the
/// transform position, in scene coordinates; Update adds gravity to velocity and moves the box
/// through MoveEntity, which clamps the move against the blocks around it.
/// </summary>
public class Entity : MonoBehaviour
{
    /// <summary>
    /// Which entities a query or projectile may hit. All and Null accept every entity; any other
    /// value only entities of that layer.
    /// </summary>
    public enum CollideLayer
    {
        All,
        Null,
        Animal,
        Player
    }

    public int entityID;

    public CollideLayer collideLayer = CollideLayer.All;

    public float width = 0.6f;

    public float height = 1.8f;

    public float moveSpeed = 4f;

    /// <summary>
    /// Downward acceleration in blocks per second squared; 0 leaves the entity flying straight.
    /// </summary>
    public float gravity;

    public Vector3 velocity;

    public bool isGrounded;

    [System.NonSerialized]
    public AABB aabb;

    [System.NonSerialized]
    public Vector3 nextPosition;

    [System.NonSerialized]
    public Vector3 lastPosition;

    [System.NonSerialized]
    public Quaternion lastRotation = Quaternion.identity;

    /// <summary>
    /// The chunk whose entity list holds this entity, or null.
    /// </summary>
    protected Chunk savedChunk;

    public Vector3 pos
    {
        get { return transform.position; }
    }

    protected virtual void Awake()
    {
        ResetAABB();
    }

    private void Start()
    {
        StartInternal();
    }

    protected virtual void StartInternal()
    {
        ResetAABB();
    }

    /// <summary>
    /// Waits while the world is loading, so nothing falls through chunks that are not built yet.
    /// An entity kept in a chunk steps into another chunk only when that one is loaded and no
    /// streaming build is moving the chunks (it waits at the border meanwhile), and then moves into
    /// that chunk's list, so the chunk under it is always the one that saves it. One whose chunk has
    /// left the loaded square does not move until that chunk is unloaded with it.
    /// </summary>
    protected virtual void Update()
    {
        World world = MonoInstance<World>.instance;
        if (world == null || !world.isLoaded)
        {
            return;
        }
        // While the loaded square moves, the chunk under a kept entity may have left it before
        // that chunk is unloaded: with no blocks under it, it would fall.
        if (savedChunk != null && !world.map.IsChunkExist(MathHelper.FastFloor(pos.x) + world.centerAxis.x >> 4, MathHelper.FastFloor(pos.z) + world.centerAxis.z >> 4))
        {
            return;
        }
        float deltaTime = Time.deltaTime;
        lastPosition = transform.position;
        lastRotation = transform.rotation;
        velocity.y -= gravity * deltaTime;
        int chunkX = MathHelper.FastFloor(pos.x + velocity.x * deltaTime) + world.centerAxis.x >> 4;
        int chunkZ = MathHelper.FastFloor(pos.z + velocity.z * deltaTime) + world.centerAxis.z >> 4;
        bool crossing = savedChunk != null && (chunkX != savedChunk.chunkX || chunkZ != savedChunk.chunkZ);
        bool waiting = crossing && (world.IsBackgroundThreadWorking || !world.map.IsChunkExist(chunkX, chunkZ));
        MoveEntity(waiting ? 0f : velocity.x * deltaTime, velocity.y * deltaTime, waiting ? 0f : velocity.z * deltaTime);
        transform.position = nextPosition;
        // A projectile that hit a creature in this move was recycled out of its chunk.
        if (crossing && !waiting && savedChunk != null)
        {
            AddToChunk();
        }
    }

    /// <summary>
    /// Sweeps the box against the blocks (entities are passed through), one axis at a time: Y,
    /// then X, then Z. A blocked axis loses its velocity; a blocked fall sets isGrounded.
    /// </summary>
    public virtual void MoveEntity(float x, float y, float z)
    {
        float xOrg = x;
        float yOrg = y;
        float zOrg = z;
        var boxes = PhysicsHelper.GetCollidingAABBs(this, aabb.AddCoord(x, y, z), false, true);
        for (int i = 0; i < boxes.Count; ++i)
        {
            y = boxes[i].aabb.CalculateYOffset(aabb, y);
        }
        aabb.Offset(0, y, 0);
        for (int i = 0; i < boxes.Count; ++i)
        {
            x = boxes[i].aabb.CalculateXOffset(aabb, x);
        }
        aabb.Offset(x, 0, 0);
        for (int i = 0; i < boxes.Count; ++i)
        {
            z = boxes[i].aabb.CalculateZOffset(aabb, z);
        }
        aabb.Offset(0, 0, z);

        isGrounded = yOrg < 0 && y != yOrg;
        if (y != yOrg) velocity.y = 0;
        if (x != xOrg) velocity.x = 0;
        if (z != zOrg) velocity.z = 0;
        nextPosition = aabb.getPos();
    }

    /// <summary>
    /// Puts the box back under the transform with the entity's width and height.
    /// </summary>
    public void ResetAABB()
    {
        Vector3 p = transform.position;
        float half = width * 0.5f;
        if (aabb == null)
        {
            aabb = AABB.NewAABB(0, 0, 0, 0, 0, 0);
        }
        aabb.SetAABB(p.x - half, p.y, p.z - half, p.x + half, p.y + height, p.z + half);
        nextPosition = p;
    }

    /// <summary>
    /// Teleports to a scene position and stops the entity.
    /// </summary>
    public virtual void Transport(Vector3 position)
    {
        transform.position = position;
        lastPosition = position;
        velocity = Vector3.zero;
        ResetAABB();
    }

    /// <summary>
    /// Clears the motion before a pooled entity is used again.
    /// </summary>
    public virtual void Reset()
    {
        velocity = Vector3.zero;
        isGrounded = false;
        lastPosition = transform.position;
        lastRotation = transform.rotation;
        ResetAABB();
    }

    /// <summary>
    /// One method serves both forms: buffLevel is the enchant level of a fire or ice hit.
    /// </summary>
    public virtual void OnDamage(DamageType type, float damage, int buffLevel = 0)
    {
    }

    public virtual NbtCompound GetNbtData()
    {
        NbtCompound nbtData = new NbtCompound();
        nbtData.Tags.Add(new NbtInt("id", entityID));
        return nbtData;
    }

    /// <summary>
    /// Called on the prototype from EntityFactory with a saved record; subclasses queue the
    /// entity's creation at their factory.
    /// </summary>
    public virtual void Create(NbtCompound entityCompound)
    {
    }

    /// <summary>
    /// Takes the entity out of the world; removeFromChunk also drops it from its chunk's list.
    /// </summary>
    public virtual void Recycle(bool removeFromChunk = false)
    {
        if (removeFromChunk)
        {
            ResetSavedChunk();
        }
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Puts the entity in the entity list of the loaded chunk under it (and out of the list it was
    /// in), so that chunk saves it; both chunks are marked changed, so a pause saves them. Before
    /// the world makes its chunks (a mount restored with the player) it is in none.
    /// </summary>
    public void AddToChunk()
    {
        ResetSavedChunk();
        World world = MonoInstance<World>.instance;
        int chunkX = MathHelper.FastFloor(pos.x) + world.centerAxis.x >> 4;
        int chunkZ = MathHelper.FastFloor(pos.z) + world.centerAxis.z >> 4;
        if (world.map.IsChunkExist(chunkX, chunkZ) && world.map.GetChunk(chunkX, chunkZ) != null)
        {
            world.map.GetChunk(chunkX, chunkZ).AddEntity(this);
            savedChunk.isBlockDirty = true;
        }
    }

    public void SetSavedChunk(Chunk chunk)
    {
        savedChunk = chunk;
    }

    public void SetUnsaved()
    {
        savedChunk = null;
    }

    public void ResetSavedChunk()
    {
        if (savedChunk != null)
        {
            savedChunk.isBlockDirty = true;
            savedChunk.RemoveEntity(this);
        }
        savedChunk = null;
    }
}
