using UnityEngine;

/// <summary>
/// The player's body. It walks, jumps and turns as InputHandler asks, falls under gravity and stands
/// on the blocks through Entity's movement, or sits on the mount it rides. It owns the skill, hunger
/// and buff state, and takes damage from falls, drowning, starving and cactus.
/// </summary>
public class EntityPlayer : Entity
{
    public float maxHealth = 20f;

    public float health;

    public bool isRiding;

    public EntityLiving ridingEntity;

    public HandHolder handHolder;

    public NewUIPlayerStatus uiPlayerStatus;

    /// <summary>
    /// Id of the biome under the player, refreshed every frame.
    /// </summary>
    public int currentBiomeID;

    /// <summary>
    /// Damage of a bare hand or a non-tool item.
    /// </summary>
    public float handDamage = 1f;

    /// <summary>
    /// Seconds after a hit during which the player counts as hurt.
    /// </summary>
    public float hurtStateTime = 5f;

    /// <summary>
    /// Set while the player stands in an active portal.
    /// </summary>
    public bool isOnPortal;

    /// <summary>
    /// The worn armour: head, body, legs, hands (NewUITabEquip).
    /// </summary>
    [System.NonSerialized]
    public ItemPackage equipPackage = new ItemPackage(4);

    /// <summary>
    /// Upward speed of a jump, in blocks per second; enough to climb one block.
    /// </summary>
    public float jumpSpeed = 5f;

    /// <summary>
    /// Blocks a fall may drop without harm; each block more costs one health.
    /// </summary>
    public float safeFallHeight = 3f;

    /// <summary>
    /// Fastest sinking in water, in blocks per second.
    /// </summary>
    public float sinkSpeed = 2f;

    /// <summary>
    /// Height of the eyes above the feet: the head is under water when this point is.
    /// </summary>
    public float eyeHeight = 1.6f;

    /// <summary>
    /// Set each frame while the feet are in water.
    /// </summary>
    [System.NonSerialized]
    public bool isInWater;

    /// <summary>
    /// Seconds of breath left under water; refilled to the skill's MaxOxygenLevel above it.
    /// </summary>
    [System.NonSerialized]
    public int oxygen = 10;

    [System.NonSerialized]
    public SkillManager skillManager;

    [System.NonSerialized]
    public HungerController hungerController;

    [System.NonSerialized]
    public EntityPlayerBuffController buffController;

    private float lastHurtTime = -1000f;

    /// <summary>
    /// Highest point since the feet last stood on the ground or in water.
    /// </summary>
    private float fallStartY;

    /// <summary>
    /// False after a spawn or a transport until the first landing, which then does not hurt.
    /// </summary>
    private bool hasLanded;

    private bool canDoubleJump;

    /// <summary>
    /// The camera's tilt in degrees, down positive.
    /// </summary>
    private float cameraPitch;

    private Regulator survivalTimer = new Regulator(1f);

    public EntityPlayer()
    {
        collideLayer = CollideLayer.Player;
        gravity = 9.8f;
    }

    public bool IsDead
    {
        get { return health <= 0f; }
    }

    public bool IsInHurtState
    {
        get { return Time.time - lastHurtTime < hurtStateTime; }
    }

    /// <summary>
    /// Everything World.Start uses is made here. Level i needs 100 + 50 * i experience.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        health = maxHealth;
        if (handHolder == null)
        {
            handHolder = GetComponentInChildren<HandHolder>();
        }
        if (handHolder != null)
        {
            handHolder.player = this;
        }
        // The level-up table comes from DataReader.ReadInitialData in World.Init.
        skillManager = new SkillManager(uiPlayerStatus);
        skillManager.Init();
        hungerController = new HungerController();
        buffController = new EntityPlayerBuffController(this);
    }

    protected override void Update()
    {
        buffController.Update();
        skillManager.UpdateTimer(Time.deltaTime);
        World world = MonoInstance<World>.instance;
        if (world == null || !world.isLoaded || IsDead)
        {
            return;
        }
        if (isRiding && ridingEntity != null)
        {
            // Sits on top of the mount; the distance ridden costs favour.
            Vector3 seat = ridingEntity.pos;
            seat.y = ridingEntity.aabb.MaxY;
            Vector3 moved = seat - transform.position;
            moved.y = 0f;
            world.tamedEntityManager.DecreaseFavorability(ridingEntity.entityID, moved.magnitude);
            lastPosition = transform.position;
            transform.position = seat;
            ResetAABB();
        }
        else
        {
            isInWater = IsWater(world, pos);
            if (isInWater && velocity.y < -sinkSpeed)
            {
                velocity.y = -sinkSpeed;
            }
            base.Update();
            UpdateFall();
        }
        int x = MathHelper.FastFloor(pos.x) + world.centerAxis.x;
        int z = MathHelper.FastFloor(pos.z) + world.centerAxis.z;
        if (world.map.IsBlockExist(x, 0, z))
        {
            currentBiomeID = world.map.GetBiomeAt(x, z);
        }
        hungerController.AddExhaustion(Time.deltaTime * HungerController.EXHAUSTION_PER_SECOND * (1f - skillManager.HungerExhuastionReduce));
        if (survivalTimer.IsReady(Time.deltaTime))
        {
            UpdateEachSecond(world);
        }
    }

    /// <summary>
    /// A landing hurts by the blocks fallen past safeFallHeight, less the fall skill's share.
    /// </summary>
    private void UpdateFall()
    {
        if (isGrounded)
        {
            float fallen = fallStartY - pos.y;
            if (hasLanded && fallen > safeFallHeight)
            {
                OnDamage(DamageType.Fall, (fallen - safeFallHeight) * (1f - skillManager.FallDamageReduce));
            }
            hasLanded = true;
            fallStartY = pos.y;
        }
        else if (pos.y > fallStartY || isInWater)
        {
            fallStartY = pos.y;
        }
    }

    /// <summary>
    /// Breath runs out under water and then drowning costs one health a second; so does an empty
    /// hunger bar, and touching a cactus.
    /// </summary>
    private void UpdateEachSecond(World world)
    {
        if (IsWater(world, pos + Vector3.up * eyeHeight))
        {
            oxygen--;
            if (oxygen < 0)
            {
                oxygen = 0;
                OnDamage(DamageType.Drown, 1f);
            }
        }
        else
        {
            oxygen = skillManager.MaxOxygenLevel;
        }
        if (hungerController.hunger <= 0f)
        {
            OnDamage(DamageType.Hunger, 1f);
        }
        var boxes = PhysicsHelper.GetCollidingAABBs(this, aabb.Expand(0.05f, 0f, 0.05f), false, true);
        for (int i = 0; i < boxes.Count; i++)
        {
            if (boxes[i].blockEntityUnion.id == (int)BlockType.Cactus)
            {
                OnDamage(DamageType.Cactus, 1f);
                break;
            }
        }
    }

    private static bool IsWater(World world, Vector3 scenePos)
    {
        Vector3i p = (Vector3i)scenePos + world.centerAxis;
        if (!world.map.IsBlockExist(p.x, p.y, p.z))
        {
            return false;
        }
        BlockType type = world.map.GetBlockType(p.x, p.y, p.z);
        return type == BlockType.Water || type == BlockType.WaterStill || type == BlockType.WaterFlow;
    }

    /// <summary>
    /// Walks along the ground: input.x to the right, input.y forward, each from -1 to 1 of full
    /// speed (times the swim skill in water, half while drawing a bow or eating). Riding, it walks
    /// the mount at the mount's speed.
    /// </summary>
    public void Move(Vector2 input)
    {
        Vector3 direction = transform.right * input.x + transform.forward * input.y;
        if (isRiding && ridingEntity != null)
        {
            ridingEntity.velocity.x = direction.x * ridingEntity.moveSpeed;
            ridingEntity.velocity.z = direction.z * ridingEntity.moveSpeed;
            return;
        }
        float speed = moveSpeed * (isInWater ? skillManager.SwimSpeedUp : 1f);
        if (handHolder.handState != null && handHolder.handState.NeedReduceSpeed())
        {
            speed *= 0.5f;
        }
        velocity.x = direction.x * speed;
        velocity.z = direction.z * speed;
    }

    /// <summary>
    /// Jumps from the ground or swims up in water; with the jump skill at its top level, once more
    /// in the air.
    /// </summary>
    public void Jump()
    {
        if (isGrounded || isInWater)
        {
            canDoubleJump = skillManager.EnableDoubleJump;
        }
        else if (canDoubleJump)
        {
            canDoubleJump = false;
        }
        else
        {
            return;
        }
        velocity.y = jumpSpeed * skillManager.JumpSpeedUp;
        isGrounded = false;
        OnActionComplete(PlayerAction.Jump, 0.2f);
    }

    /// <summary>
    /// Turns the body by yaw degrees to the right and tilts the camera by pitch degrees down,
    /// short of straight up or down.
    /// </summary>
    public void Rotate(float yaw, float pitch)
    {
        transform.Rotate(Vector3.up, yaw);
        cameraPitch = Mathf.Clamp(cameraPitch + pitch, -85f, 85f);
        Camera.main.transform.localRotation = Quaternion.Euler(cameraPitch, 0f, 0f);
    }

    /// <summary>
    /// A transport (a respawn, a portal) is no fall.
    /// </summary>
    public override void Transport(Vector3 position)
    {
        base.Transport(position);
        hasLanded = false;
        fallStartY = position.y;
    }

    public override void OnDamage(DamageType type, float damage, int buffLevel = 0)
    {
        if (IsDead)
        {
            return;
        }
        // The Defence buff takes its addition off each hit.
        health -= Mathf.Max(0f, damage - buffController.IceDefense);
        lastHurtTime = Time.time;
        if (health <= 0f)
        {
            health = 0f;
            Platform.FlurryDeath(type);
            MonoInstance<GameSceneController>.instance.ShowRevive();
            OnStartDie();
        }
    }

    public void OnRecovery(float amount)
    {
        if (IsDead)
        {
            return;
        }
        health = Mathf.Min(maxHealth, health + amount);
    }

    /// <summary>
    /// handDamage plus what the held item's state adds (a tool's damage, a sword's enchant).
    /// </summary>
    public float GetDamage()
    {
        return handDamage + handHolder.handState.GetAdditionDamage();
    }

    /// <summary>
    /// Each finished action tires the player by amount, less the hunger skill's share.
    /// </summary>
    public void OnActionComplete(PlayerAction action, float amount)
    {
        hungerController.AddExhaustion(amount * (1f - skillManager.HungerExhuastionReduce));
    }

    /// <summary>
    /// checkFavorability is true for a tap on the mount, which needs enough favour; a ride
    /// restored from a save skips the check. Does nothing while already riding. The mount's own
    /// behaviour stops while it is ridden, and it leaves its chunk: it is saved with the player.
    /// </summary>
    public void Mount(EntityLiving entity, bool checkFavorability)
    {
        if (isRiding || entity == null)
        {
            return;
        }
        if (checkFavorability && !MonoInstance<World>.instance.tamedEntityManager.IsFavorabilityEnough(entity.entityID))
        {
            MonoInstance<GameSceneController>.instance.uiMessage.ShowErrorMessage(GlobalStringManager.dict["error_lack_favor"]);
            return;
        }
        isRiding = true;
        ridingEntity = entity;
        entity.StopAllAction(true);
        entity.ResetSavedChunk();
        velocity = Vector3.zero;
    }

    /// <summary>
    /// Leaves the mount where it stands, in the chunk there; the player drops from the seat.
    /// </summary>
    public void Dismount()
    {
        if (!isRiding)
        {
            return;
        }
        isRiding = false;
        ridingEntity.StopAllAction(false);
        ridingEntity.AddToChunk();
        ridingEntity = null;
        velocity = Vector3.zero;
        ResetAABB();
    }

    public void OnStartDie()
    {
        Dismount();
        velocity = Vector3.zero;
    }

    public void OnRespawn()
    {
        health = maxHealth;
        lastHurtTime = -1000f;
        hungerController.Init();
        buffController.SetBuff(GainType.None, 0, 0);
        velocity = Vector3.zero;
    }

    public void SetRotation(Quaternion rotation)
    {
        transform.rotation = rotation;
    }

    public Quaternion GetRotation()
    {
        return transform.rotation;
    }

    public void StopMove()
    {
        if (isRiding && ridingEntity != null)
        {
            ridingEntity.StopAllAction(true);
        }
        velocity.x = 0f;
        velocity.z = 0f;
    }

    public void ResetOnPortalState()
    {
        isOnPortal = false;
    }

    /// <summary>
    /// Two blocks behind the player (on the ground plane) and one up.
    /// </summary>
    public Vector3 GetBackPositionForSummoning()
    {
        Vector3 back = -transform.forward;
        back.y = 0f;
        return pos + back.normalized * 2f + Vector3.up;
    }
}
