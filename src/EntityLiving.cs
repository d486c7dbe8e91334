using BehaviorTree;
using LibNbt.Tags;
using UnityEngine;

/// <summary>
/// An animal or monster. Each frame its behaviour tree (death first, then the species' nodes from
/// AddExtraBevTreeNode) sets the velocity that Entity's movement applies. Live creatures are kept
/// by AnimalCreator, which also takes them back on Recycle.
/// </summary>
public class EntityLiving : Entity
{
    public AnimalType animalType;

    public EntityLivingType livingType;

    public float maxHealth = 10f;

    public float health;

    /// <summary>
    /// World tick of the last milking or shearing; a new creature takes its prototype's value.
    /// </summary>
    public int lastTimeTick = -1;

    public bool isTamed;

    public bool isRidable;

    /// <summary>
    /// Item that raises the favour of an untamed rideable creature; -1 for none.
    /// </summary>
    public int feedItemID = -1;

    public int favorability;

    /// <summary>
    /// Favour at which a fed creature becomes tamed.
    /// </summary>
    public int tameFavorability = 3;

    public Renderer saddle;

    public float rotateSpeed = 5f;

    public EntityLivingAnimationController animationController;

    public AudioClip deathAudio;

    public float disappearTime = 2f;

    /// <summary>
    /// Raised by each hit from the player: a passive creature escapes while it lasts, a monster
    /// stops fleeing the sun and keeps chasing until it loses the player.
    /// </summary>
    public int hatred;

    /// <summary>
    /// Grows by the damage taken; at maxRage a monster makes a rage attack.
    /// </summary>
    public float rage;

    public float maxRage = 10f;

    /// <summary>
    /// Damage of one melee blow to the player.
    /// </summary>
    public float damage = 2f;

    public float attackRadius = 2f;

    /// <summary>
    /// A monster chases the player from farther than x up to y blocks away.
    /// </summary>
    public Vector2 moveToTargetRange = new Vector2(1f, 24f);

    /// <summary>
    /// Seconds a hit creature runs in panic.
    /// </summary>
    public float panicTime = 2f;

    public float hitTime = 0.4f;

    public float attackDuration = 0.8f;

    public float cooltime = 1.5f;

    /// <summary>
    /// Time.time when the last attack ended, for the cooltime.
    /// </summary>
    [System.NonSerialized]
    public float lastAttackTime = -1000f;

    public Transform particleSpawnPos;

    /// <summary>
    /// Item ids dropped on death, one pick-up each.
    /// </summary>
    public int[] dropItems;

    public int experience;

    public SimpleEffectType smokeEffect = SimpleEffectType.Smoke;

    public EntityLivingBuffController buffController = new EntityLivingBuffController();

    protected BevNodePrioritySelector bevRoot;

    public BevInputData bevInputData;

    private bool isStopAllAction;

    public EntityLiving()
    {
        collideLayer = CollideLayer.Animal;
        gravity = 9.8f;
    }

    protected override void Awake()
    {
        base.Awake();
        health = maxHealth;
        if (animationController == null)
        {
            animationController = gameObject.AddComponent<EntityLivingAnimationController>();
        }
    }

    protected override void StartInternal()
    {
        base.StartInternal();
        bevInputData = new BevInputData();
        bevInputData.entity = this;
        bevInputData.entityPlayer = MonoInstance<World>.instance.player;
        bevInputData.moveToTargetRange = moveToTargetRange;
        bevInputData.attackRadius = attackRadius;
        bevRoot = new BevNodePrioritySelector(null);
        bevRoot.AddChildNode(new AnimalBehavior_Die(bevRoot));
        AddExtraBevTreeNode();
    }

    protected override void Update()
    {
        if (bevRoot != null && !isStopAllAction)
        {
            bevInputData.deltaTime = Time.deltaTime;
            if (bevRoot.Evaluate(bevInputData))
            {
                bevRoot.Tick(bevInputData, null);
            }
            bevInputData.Reset();
        }
        buffController.Update(this, Time.deltaTime);
        // Frozen, the creature moves at half the speed its nodes set.
        float slow = buffController.GetBuff() == BuffType.Frozen ? 0.5f : 1f;
        velocity.x *= slow;
        velocity.z *= slow;
        Vector3 walk = velocity;
        base.Update();
        velocity.x /= slow;
        velocity.z /= slow;
        // A walk that a block stops on the ground jumps, so creatures climb one-block steps.
        if (isGrounded && ((walk.x != 0f && velocity.x == 0f) || (walk.z != 0f && velocity.z == 0f)))
        {
            velocity.y = 5f;
        }
    }

    /// <summary>
    /// Adds the species' nodes to bevRoot in priority order.
    /// </summary>
    protected virtual void AddExtraBevTreeNode()
    {
    }

    protected virtual void SpawnFavorParticle()
    {
    }

    public float GetHealth()
    {
        return health;
    }

    public override void OnDamage(DamageType type, float damage, int buffLevel = 0)
    {
        if (health <= 0f)
        {
            return;
        }
        health -= damage;
        // A blow (a hand, a weapon or a projectile) angers the creature; a fire or ice blow also
        // sets that debuff at the blow's level. Burning's own damage does neither.
        if ((type & DamageType.Entity) != 0)
        {
            hatred++;
            rage = Mathf.Min(maxRage, rage + damage);
            if (bevInputData != null)
            {
                bevInputData.isHited = true;
            }
            if ((type & DamageType.Burning) != 0)
            {
                buffController.SetBuff(BuffType.Burning, buffLevel, EntityLivingBuffController.BUFF_TIME);
            }
            else if ((type & DamageType.Frozen) != 0)
            {
                buffController.SetBuff(BuffType.Frozen, buffLevel, EntityLivingBuffController.BUFF_TIME);
            }
        }
    }

    /// <summary>
    /// One feeding: the favour rises and, at tameFavorability, the creature is tamed and handed to
    /// the mount slots. True when the food was taken.
    /// </summary>
    public bool AddFavorability()
    {
        if (isTamed)
        {
            return false;
        }
        favorability++;
        SpawnFavorParticle();
        if (favorability >= tameFavorability)
        {
            isTamed = true;
            MonoInstance<World>.instance.tamedEntityManager.AddTamedEntity(this);
        }
        return true;
    }

    /// <summary>
    /// Walks along a flat direction at speed (0 stands) and turns toward it.
    /// </summary>
    public void WalkAlong(Vector3 direction, float speed, float deltaTime)
    {
        velocity.x = direction.x * speed;
        velocity.z = direction.z * speed;
        transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(direction), deltaTime * rotateSpeed);
    }

    /// <summary>
    /// Freezes (true) or frees the creature; while frozen the tree does not run.
    /// </summary>
    public void StopAllAction(bool stop)
    {
        isStopAllAction = stop;
        velocity.x = 0f;
        velocity.z = 0f;
        if (stop && animationController != null)
        {
            animationController.StopAllAnimation();
        }
    }

    public void DropItems()
    {
        if (dropItems == null)
        {
            return;
        }
        for (int i = 0; i < dropItems.Length; i++)
        {
            MonoInstance<FallObjectController>.instance.CreateFallObject(aabb, dropItems[i]);
        }
    }

    /// <summary>
    /// The player's reward for the kill: the experience, and the kill counted for the kill
    /// achievements (AchievementKill reads the count).
    /// </summary>
    public void AddPlayerExperience()
    {
        MonoInstance<World>.instance.player.skillManager.AddExperience(experience);
        GlobalData.achievementManager.AddKillCount((int)animalType);
    }

    public void SpawnSmoke()
    {
        if (smokeEffect != SimpleEffectType.None)
        {
            MonoInstance<SimpleEffectPool>.instance.CreateSimple(smokeEffect, pos);
        }
    }

    /// <summary>
    /// Beyond half the loaded square (larger of the x and z gaps) from the player.
    /// </summary>
    public bool IsAwayFromPlayer()
    {
        Vector3 playerPos = MonoInstance<World>.instance.player.pos;
        float half = MonoInstance<World>.instance.map.chunkRectWidthX << 3;
        return Mathf.Max(Mathf.Abs(pos.x - playerPos.x), Mathf.Abs(pos.z - playerPos.z)) > half;
    }

    /// <summary>
    /// Within one chunk of the loaded rect's border.
    /// </summary>
    public bool IsNearMapEdge()
    {
        World world = MonoInstance<World>.instance;
        float x = pos.x + world.centerAxis.x;
        float z = pos.z + world.centerAxis.z;
        return x < world.map.chunkRectMinBlockX + 16 || x >= world.map.chunkRectMaxBlockX - 16
            || z < world.map.chunkRectMinBlockZ + 16 || z >= world.map.chunkRectMaxBlockZ - 16;
    }

    public override void Recycle(bool removeFromChunk = false)
    {
        if (removeFromChunk)
        {
            ResetSavedChunk();
        }
        MonoInstance<AnimalCreator>.instance.Recycle(this);
    }

    /// <summary>
    /// Position (with the centre axis it is relative to), rotation, health and lastTimeTick.
    /// </summary>
    public override NbtCompound GetNbtData()
    {
        NbtCompound nbtData = base.GetNbtData();
        Vector3 p = pos;
        Quaternion r = transform.rotation;
        nbtData.Tags.Add(new NbtFloat("x", p.x));
        nbtData.Tags.Add(new NbtFloat("y", p.y));
        nbtData.Tags.Add(new NbtFloat("z", p.z));
        nbtData.Tags.Add(new NbtInt("cx", MonoInstance<World>.instance.oldCenterAxis.x));
        nbtData.Tags.Add(new NbtInt("cz", MonoInstance<World>.instance.oldCenterAxis.z));
        nbtData.Tags.Add(new NbtFloat("rotX", r.x));
        nbtData.Tags.Add(new NbtFloat("rotY", r.y));
        nbtData.Tags.Add(new NbtFloat("rotZ", r.z));
        nbtData.Tags.Add(new NbtFloat("rotW", r.w));
        nbtData.Tags.Add(new NbtFloat("health", health));
        nbtData.Tags.Add(new NbtInt("lastTimeTick", lastTimeTick));
        return nbtData;
    }

    /// <summary>
    /// Queues the saved creature at AnimalCreator, moved onto the current centre axis.
    /// </summary>
    public override void Create(NbtCompound entityCompound)
    {
        Vector3i centerAxis = MonoInstance<World>.instance.centerAxis;
        Vector3 p = new Vector3(
            entityCompound.Get<NbtFloat>("x").Value + entityCompound.Get<NbtInt>("cx").Value - centerAxis.x,
            entityCompound.Get<NbtFloat>("y").Value,
            entityCompound.Get<NbtFloat>("z").Value + entityCompound.Get<NbtInt>("cz").Value - centerAxis.z);
        Quaternion r = new Quaternion(
            entityCompound.Get<NbtFloat>("rotX").Value,
            entityCompound.Get<NbtFloat>("rotY").Value,
            entityCompound.Get<NbtFloat>("rotZ").Value,
            entityCompound.Get<NbtFloat>("rotW").Value);
        MonoInstance<AnimalCreator>.instance.AddCreateRequest(new AnimalCreateRequest(animalType, p, r,
            entityCompound.Get<NbtFloat>("health").Value, entityCompound.Get<NbtInt>("lastTimeTick").Value));
    }
}
