using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The dungeon boss, spawned by AnimalCreator.SpawnBoss with the dungeon's ratios and drops. It
/// chases and fights the player, shows its health on the boss bar and pays the dungeon's rewards
/// when it dies.
/// </summary>
public class EntityBoss : EntityLiving
{
    public List<DropoutUnion> dropoutItems;

    public float damageRatio = 1f;

    public float defenseRatio = 1f;

    public bool IsDead
    {
        get { return health <= 0f; }
    }

    protected override void AddExtraBevTreeNode()
    {
        bevRoot.AddChildNode(new AnimalBehavior_RageAttack(bevRoot, World.instance.player, new Vector3(2f, 6f, 2f), hitTime, attackDuration, cooltime));
        bevRoot.AddChildNode(new AnimalBehavior_AttackTarget(bevRoot, World.instance.player, new Vector3(1f, 4.5f, 1f), hitTime, attackDuration, cooltime));
        bevRoot.AddChildNode(new AnimalBehavior_CoolDown(bevRoot));
        bevRoot.AddChildNode(new AnimalBehavior_MoveToTarget(bevRoot, null));
        bevRoot.AddChildNode(new AnimalBehavior_Idle(bevRoot, new Vector2(2f, 4f), AnimalBehavior_Idle.IdleAnimationType.Idle));
    }

    /// <summary>
    /// Damage taken is divided by the dungeon's defence ratio. The blow that kills it drops each
    /// item by its chance and pays the dungeon's coins.
    /// </summary>
    public override void OnDamage(DamageType type, float damage, int buffLevel = 0)
    {
        bool wasDead = IsDead;
        base.OnDamage(type, defenseRatio > 0f ? damage / defenseRatio : damage, buffLevel);
        MonoInstance<GameSceneController>.instance.uiPlaying.SetBossHealth(Mathf.Max(0f, health / maxHealth));
        if (wasDead || !IsDead)
        {
            return;
        }
        foreach (DropoutUnion item in dropoutItems)
        {
            if (Random.Range(0, 100) < item.probability)
            {
                for (int i = 0; i < item.count; i++)
                {
                    MonoInstance<FallObjectController>.instance.CreateFallObject(aabb, item.id);
                }
            }
        }
        World world = MonoInstance<World>.instance;
        GlobalData.coins += world.bossDungeonInfo.coinRewards;
        MonoInstance<GameSceneController>.instance.uiPlaying.RefreshMoney();
        Platform.FlurryDungeonSuccess(world.dungeonIndex);
        MonoInstance<GameSceneController>.instance.uiMessage.ShowMessage(string.Format(GlobalStringManager.dict["dungeon_success"], world.bossDungeonInfo.coinRewards));
    }
}
