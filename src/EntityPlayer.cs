using UnityEngine;

/// <summary>
/// The player's body. It falls under gravity and stands on the blocks through Entity's movement,
/// or sits on the mount it rides. It owns the skill, hunger and buff state.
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

    [System.NonSerialized]
    public SkillManager skillManager;

    [System.NonSerialized]
    public HungerController hungerController;

    [System.NonSerialized]
    public EntityPlayerBuffController buffController;

    private float lastHurtTime = -1000f;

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
            base.Update();
        }
        int x = MathHelper.FastFloor(pos.x) + world.centerAxis.x;
        int z = MathHelper.FastFloor(pos.z) + world.centerAxis.z;
        if (world.map.IsBlockExist(x, 0, z))
        {
            currentBiomeID = world.map.GetBiomeAt(x, z);
        }
    }

    public override void OnDamage(DamageType type, float damage, int buffLevel = 0)
    {
        if (IsDead)
        {
            return;
        }
        health -= damage;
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
    /// The held tool's damage (plus the enchant's), or handDamage.
    /// </summary>
    public float GetDamage()
    {
        int itemId = handHolder != null ? handHolder.currentHoldItemId : -1;
        ItemToolProperty toolProperty = itemId >= 0 ? Item.GetItemProperty(itemId) as ItemToolProperty : null;
        if (toolProperty == null)
        {
            return handDamage;
        }
        return toolProperty.damage + skillManager.EnchantDamage;
    }

    /// <summary>
    /// The defence of the worn armour (its table damage).
    /// </summary>
    public float GetDefence()
    {
        float defence = 0f;
        foreach (ItemPackageEntry entry in equipPackage.itemEntrys)
        {
            ItemToolProperty armour = Item.GetItemProperty(entry.id) as ItemToolProperty;
            defence += armour != null ? armour.damage : 0f;
        }
        return defence;
    }

    /// <summary>
    /// Each finished action tires the player by amount.
    /// </summary>
    public void OnActionComplete(PlayerAction action, float amount)
    {
        hungerController.AddExhaustion(amount);
    }

    /// <summary>
    /// checkFavorability is true for a tap on the mount, which needs enough favour; a ride
    /// restored from a save skips the check. Does nothing while already riding.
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
        velocity = Vector3.zero;
    }

    /// <summary>
    /// Leaves the mount where it stands; the player drops from the seat.
    /// </summary>
    public void Dismount()
    {
        if (!isRiding)
        {
            return;
        }
        isRiding = false;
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
