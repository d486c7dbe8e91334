/*
 * Maps the item the player holds to one of a fixed set of shared hand-state objects, and gives
 * each state its reaction to touch input: tapping, holding a touch to dig, and releasing.
 * InitializeAllHandStates must run before SetHoldItem, because SetHoldItem returns and configures
 * the static instances it creates, and ReleaseAllStates nulls them again. Every state reads the
 * same static holder and player. The base class raycasts from the touch point and drives the
 * wireframe outline, the digging progress and the dig sounds. The subclasses shown override the
 * tap to place blocks, attack, mount tamed creatures or feed ridable ones.
 */
using UnityEngine;

/// <summary>
/// 手持状态的基类
/// </summary>
public abstract class HandState
{
    /// <summary>
    /// Shared by every state instance. It is set by InitializeAllHandStates and cleared by
    /// ReleaseAllStates, so states can only act between those two calls.
    /// </summary>
    protected static HandHolder handHolder;
    protected static EntityPlayer player;

    /// <summary>
    /// There is one shared instance per state kind, and SetHoldItem hands these out instead of
    /// allocating. A property set on one through SetProperty therefore stays in place until the
    /// next SetHoldItem call sets it again.
    /// </summary>
    public static HandState free;
    public static HandState holdBlock;
    public static HandState holdFoodBlock;
    public static HandState holdTool;
    public static HandState holdBow;
    public static HandState holdItem;
    public static HandState holdFood;
    public static HandState holdEmptyBucket;
    public static HandState holdWaterLily;
    public static HandState holdWand;
    public static HandState holdCompass;

    /// <summary>
    /// Holds the block returned by the previous dig call, kept per instance. OnInputTouchStay
    /// compares it by reference to replay the dig sound only when the target block changes.
    /// </summary>
    private Block lastDiggingBlock;

    /// <summary>
    /// This is the reach for block hits, while rayCastEntityDistance is the shorter reach passed
    /// for entities in the tap raycasts.
    /// </summary>
    protected float rayCastDistance = 8f;
    protected float rayCastEntityDistance = 4f;

    protected HandState()
    {
    }

    /// <summary>
    /// Creates fresh instances on every call, replacing any earlier ones, and reads player from the
    /// holder last.
    /// </summary>
    public static void InitializeAllHandStates(HandHolder holder)
    {
        handHolder = holder;
        free = new FreeHandState();
        holdBlock = new HoldBlockState();
        holdFoodBlock = new HoldFoodBlockState();
        holdTool = new HoldToolWeaponState();
        holdBow = new HoldBowState();
        holdItem = new HoldItemState();
        holdFood = new HoldFoodState();
        holdEmptyBucket = new HoldEmptyBucketState();
        holdWaterLily = new HoldWaterLilyState();
        holdWand = new HoldWandState();
        holdCompass = new HoldCompassState();
        player = holder.player;
    }

    /// <summary>
    /// Afterwards SetHoldItem returns null for these states until InitializeAllHandStates runs
    /// again.
    /// </summary>
    public static void ReleaseAllStates()
    {
        free = null;
        holdBlock = null;
        holdFoodBlock = null;
        holdTool = null;
        holdBow = null;
        holdItem = null;
        holdFood = null;
        holdEmptyBucket = null;
        holdWaterLily = null;
        holdWand = null;
        holdCompass = null;
        handHolder = null;
        player = null;
    }

    /// <summary>
    /// Checks the held entry in this order: no entry or a negative id gives free; an id with no
    /// property gives holdBlock below 256 and null otherwise; tools split into bow, wand or generic
    /// tool; food splits into food block below 256 or food; then come the bucket, compass and water
    /// lily ids; any remaining id below 256 is a block and the rest are plain items. Example: a
    /// food item with id 300 gets holdFood with its property set.
    /// </summary>
    public HandState SetHoldItem(ItemPackageEntry itemPackageEntry)
    {
        int itemId = itemPackageEntry != null ? itemPackageEntry.id : -1;
        if (itemId < 0)
        {
            return free;
        }
        ItemCommonProperty property = Item.GetItemProperty(itemId);
        if (property == null && itemId < 256)
        {
            return holdBlock;
        }
        if (property == null)
        {
            return null;
        }
        // A Tool-typed property that is not an ItemToolProperty yields null, and the food branch
        // does the same, so callers must handle a null state.
        if (property.itemType == ItemType.Tool)
        {
            HandState toolState = null;
            ItemToolProperty toolProperty = property as ItemToolProperty;
            if (toolProperty == null)
            {
                return null;
            }
            if (toolProperty.toolType == ToolType.Bow)
            {
                toolState = holdBow;
            }
            else if (toolProperty.toolType == ToolType.Wand)
            {
                toolState = holdWand;
            }
            else
            {
                toolState = holdTool;
            }
            // Configures the shared instance with this item's property before returning it.
            toolState.SetProperty(property);
            return toolState;
        }
        if (property.itemType == ItemType.Food)
        {
            HandState foodState = null;
            ItemFoodProperty foodProperty = property as ItemFoodProperty;
            if (foodProperty == null)
            {
                return null;
            }
            // Food ids below 256 get the food-block state, whose tap can still add a block like
            // HoldBlockState.
            if (itemId < 256)
            {
                foodState = holdFoodBlock;
            }
            else
            {
                foodState = holdFood;
            }
            foodState.SetProperty(property);
            return foodState;
        }
        // These id checks are reached only for items whose type is neither Tool nor Food.
        if (itemId == Item.emptyBucket.id)
        {
            return holdEmptyBucket;
        }
        if (itemId == Item.compass.id)
        {
            return holdCompass;
        }
        if (itemId == Block.waterLily.blockID || itemId == Block.waterLilyPad.blockID)
        {
            return holdWaterLily;
        }
        if (itemId < 256)
        {
            return holdBlock;
        }
        return holdItem;
    }

    protected virtual void SetProperty(ItemCommonProperty property)
    {
    }

    /// <summary>
    /// These defaults apply to states that do not override them: interruptible, no speed reduction,
    /// no extra damage and no tool property.
    /// </summary>
    public virtual bool CanBeInterrupt()
    {
        return true;
    }

    public virtual bool NeedReduceSpeed()
    {
        return false;
    }

    public virtual float GetAdditionDamage()
    {
        return 0f;
    }

    public virtual ItemToolProperty GetToolProperty()
    {
        return null;
    }

    public virtual void Update()
    {
    }

    /// <summary>
    /// Stops everything a held touch started: the progress display, the outline and the dig sound.
    /// OnInputTouchStayEnd and the miss branch of OnInputTouchStay repeat the same three calls.
    /// </summary>
    public virtual void InterruptCurrentAction()
    {
        GameSceneController.instance.diggingProgress.Stop();
        AABBWireFrame.instance.Hide();
        AudioManager.instance.StopDigAudio();
    }

    public virtual void OnInputClick(Vector2 touchPos)
    {
    }

    /// <summary>
    /// Before the hold turns into digging, only the hovered target is outlined and nothing is dug.
    /// </summary>
    public virtual void OnInputTouchStayPre(Vector2 touchPos)
    {
        Ray ray = Camera.mainCamera.ScreenPointToRay(touchPos);
        PhysicsHelper.RayHitInfo hitInfo;
        if (PhysicsHelper.RayCast(ray, out hitInfo, rayCastDistance, true))
        {
            AABBWireFrame.instance.Show();
            AABBWireFrame.instance.SetByAABB(hitInfo.hitAABB);
        }
        else
        {
            AABBWireFrame.instance.Hide();
        }
    }

    public virtual void OnInputTouchStayStart(Vector2 touchPos)
    {
    }

    /// <summary>
    /// Runs on each update while a touch is held, re-aiming every time so the dig follows the
    /// finger.
    /// </summary>
    public virtual void OnInputTouchStay(Vector2 touchPos)
    {
        Ray ray = Camera.mainCamera.ScreenPointToRay(touchPos);
        PhysicsHelper.RayHitInfo hitInfo;
        if (PhysicsHelper.RayCast(ray, out hitInfo, rayCastDistance, true))
        {
            AABBWireFrame.instance.Show();
            AABBWireFrame.instance.SetByAABB(hitInfo.hitAABB);
            // An entity hit keeps the outline but neither digs nor stops a dig already in
            // progress.
            if (hitInfo.blockEntityUnion.IsBlock())
            {
                handHolder.OnHit();
                // Nudges the hit point 0.01 along the ray so flooring lands inside the hit block
                // rather than on its face. Example: hitting a face at x=3 while moving in −x gives
                // 2.99, which floors to 2; moving in +x gives 3.01, which floors to 3.
                Vector3 digPoint = hitInfo.point + ray.direction.normalized * 0.01f;
                Vector3i blockPos = new Vector3i(MathHelper.FastFloor(digPoint.x), MathHelper.FastFloor(digPoint.y), MathHelper.FastFloor(digPoint.z));
                // Digging is called for the target on every update, and the progress display is
                // repositioned each time to sit on the current block and hit point.
                Block diggingBlock = World.instance.blockRemover.Digging(blockPos);
                GameSceneController.instance.diggingProgress.ResetPosition(blockPos, hitInfo.point);
                // The sound starts together with the progress display. While it is already
                // playing, the sound is replayed only when the dug block changes to a different
                // non-null block, so moving onto another block can switch the material sound.
                if (!GameSceneController.instance.diggingProgress.IsPlaying())
                {
                    GameSceneController.instance.diggingProgress.Play();
                    if (diggingBlock != null)
                    {
                        AudioManager.instance.PlayDigAudio(diggingBlock.material);
                    }
                }
                else if (diggingBlock != lastDiggingBlock && diggingBlock != null)
                {
                    AudioManager.instance.PlayDigAudio(diggingBlock.material);
                }
                lastDiggingBlock = diggingBlock;
            }
        }
        else
        {
            GameSceneController.instance.diggingProgress.Stop();
            AABBWireFrame.instance.Hide();
            AudioManager.instance.StopDigAudio();
        }
    }

    public virtual void OnInputTouchStayEnd(Vector2 touchPos)
    {
        GameSceneController.instance.diggingProgress.Stop();
        AABBWireFrame.instance.Hide();
        AudioManager.instance.StopDigAudio();
    }
}

/// <summary>
/// 拿着方块作为工具的状态
/// </summary>
public class HoldBlockState : HandState
{
    /// <summary>
    /// A tap first calls the hit block's OnHit, and a block is added at the nudged hit point only
    /// when that returns false. Tapping a tamed living entity mounts it; any other entity takes the
    /// player's damage and counts as an attack.
    /// </summary>
    public override void OnInputClick(Vector2 touchPos)
    {
        handHolder.OnHit();
        Ray ray = Camera.mainCamera.ScreenPointToRay(touchPos);
        PhysicsHelper.RayHitInfo hitInfo;
        if (PhysicsHelper.RayCast(ray, out hitInfo, rayCastDistance, rayCastEntityDistance, false, true))
        {
            if (hitInfo.blockEntityUnion.IsBlock())
            {
                if (!Block.blocks[hitInfo.blockEntityUnion.id].OnHit(hitInfo.hitAABB))
                {
                    World.instance.AddBlockAt(hitInfo.point + ray.direction.normalized * 0.01f);
                }
            }
            else
            {
                // 发射了一个实体，要拦截特定的实体来做不同的处理
                EntityLiving entityLiving = hitInfo.blockEntityUnion.entity as EntityLiving;
                // Mounting returns early, so a tamed creature is never damaged by the tap.
                if (entityLiving != null && entityLiving.isTamed)
                {
                    player.Mount(hitInfo.blockEntityUnion.entity as EntityLiving, true);
                    return;
                }
                hitInfo.blockEntityUnion.entity.OnDamage(DamageType.Entity, player.GetDamage());
                player.OnActionComplete(PlayerAction.Attack, 1f);
            }
        }
    }
}

/// <summary>
/// 拿着指南针的状态
/// </summary>
public class HoldCompassState : HandState
{
    /// <summary>
    /// The compass ignores every input, so holding a touch neither outlines nor digs.
    /// </summary>
    public override void OnInputClick(Vector2 touchPos) { }
    public override void OnInputTouchStayPre(Vector2 touchPos) { }
    public override void OnInputTouchStayStart(Vector2 touchPos) { }

    public override void OnInputTouchStay(Vector2 touchPos) { }
    public override void OnInputTouchStayEnd(Vector2 touchPos) { }

    /// <summary>
    /// Besides the shared cleanup, switching away also hides the compass indicator.
    /// </summary>
    public override void InterruptCurrentAction()
    {
        base.InterruptCurrentAction();
        // 隐藏指南针
        IndicatorManager.instance.HideCompass();
    }
}

/// <summary>
/// 拿着空桶的状态
/// </summary>
public class HoldEmptyBucketState : HandState
{
    /// <summary>
    /// Works like the block tap except that the OnHit result is ignored, so the bucket never adds a
    /// block, and the raycast's last flag is false.
    /// </summary>
    public override void OnInputClick(Vector2 touchPos)
    {
        handHolder.OnHit();
        Ray ray = Camera.mainCamera.ScreenPointToRay(touchPos);
        PhysicsHelper.RayHitInfo hitInfo;
        if (PhysicsHelper.RayCast(ray, out hitInfo, rayCastDistance, rayCastEntityDistance, false, false))
        {
            if (hitInfo.blockEntityUnion.IsBlock())
            {
                Block.blocks[hitInfo.blockEntityUnion.id].OnHit(hitInfo.hitAABB);
            }
            else
            {
                // 发射了一个实体，要拦截特定的实体来做不同的处理
                EntityLiving entityLiving = hitInfo.blockEntityUnion.entity as EntityLiving;
                if (entityLiving != null && entityLiving.isTamed)
                {
                    player.Mount(hitInfo.blockEntityUnion.entity as EntityLiving, true);
                    return;
                }
                hitInfo.blockEntityUnion.entity.OnDamage(DamageType.Entity, player.GetDamage());
                player.OnActionComplete(PlayerAction.Attack, 1f);
            }
        }
    }
}

/// <summary>
/// 拿着食物方块作为工具的状态
/// </summary>
public class HoldFoodBlockState : HoldFoodState
{
    /// <summary>
    /// Works like HoldBlockState's tap, but entities go through a fixed order: non-living hits do
    /// nothing; an untamed ridable creature is fed; a tamed one is mounted; any other living entity
    /// is attacked.
    /// </summary>
    public override void OnInputClick(Vector2 touchPos)
    {
        handHolder.OnHit();
        Ray ray = Camera.mainCamera.ScreenPointToRay(touchPos);
        PhysicsHelper.RayHitInfo hitInfo;
        if (PhysicsHelper.RayCast(ray, out hitInfo, rayCastDistance, rayCastEntityDistance, false, true))
        {
            if (hitInfo.blockEntityUnion.IsBlock())
            {
                if (!Block.blocks[hitInfo.blockEntityUnion.id].OnHit(hitInfo.hitAABB))
                {
                    World.instance.AddBlockAt(hitInfo.point + ray.direction.normalized * 0.01f);
                }
            }
            else
            {
                // 发射了一个实体，要拦截特定的实体来做不同的处理
                EntityLiving entityLiving = hitInfo.blockEntityUnion.entity as EntityLiving;
                if (entityLiving == null)
                {
                    return;
                }
                else if (entityLiving.isRidable && !entityLiving.isTamed)
                {
                    // The id check runs first, so AddFavorability is called only when the held id
                    // equals the creature's feedItemID. A false result from AddFavorability keeps
                    // the item in hand.
                    if (handHolder.currentHoldItemId == entityLiving.feedItemID && entityLiving.AddFavorability())
                    {
                        handHolder.RemoveCurrentHoldItem(false);
                    }
                }
                else if (entityLiving.isTamed)
                {
                    player.Mount(hitInfo.blockEntityUnion.entity as EntityLiving, true);
                }
                else
                {
                    hitInfo.blockEntityUnion.entity.OnDamage(DamageType.Entity, player.GetDamage());
                    player.OnActionComplete(PlayerAction.Attack, 1f);
                }
            }
        }
    }
}
