/*
 * Each fact starts a new save through Learn, which grants experience and learns skill nodes by
 * clicking the skill tab, then presses the HUD's magic buttons and reads mana from the txtMagic
 * label. Click steps once after every UI click so the game reacts before the next check. Mana
 * begins at 20 in these facts, so each label value is that minus the costs paid.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Casting the learned magic through the HUD's shoot-magic and gain-magic buttons.
/// </summary>
public class MagicTests
{
    /// <summary>
    /// A new game whose player, at level 3, learned a combat route's nodes up to the slot through
    /// the skill tab.
    /// </summary>
    static EntityPlayer Learn(int route, int slot)
    {
        TestWorld.NewSave("magic-tests");
        EntityPlayer player = TestWorld.Load().player;
        Host.Step();
        // 100 + 150 + 200 = 450 experience in all.
        player.skillManager.AddExperience(100 + 150 + 200);
        Click("btPackage");
        Click("/UIPackage/Tabs/tabSkill");
        // Each node from 0 up to slot is clicked twice in turn, so earlier nodes are learned
        // before later ones.
        for (int i = 0; i <= slot; i++)
        {
            Click("skillCombat" + route + "_" + i);
            Click("skillCombat" + route + "_" + i);
        }
        Click("/UIPackage/btClose");
        return player;
    }

    static void Click(string name)
    {
        UICamera.Click(GameObject.Find(name));
        Host.Step();
    }

    static string Mana()
    {
        return GameObject.Find("txtMagic").GetComponent<UILabel>().text;
    }

    [Fact]
    public void TheMagicButtonSpendsItsCostAndShootsAFireballThatSetsACreatureBurningOncePerCoolTime()
    {
        EntityPlayer player = Learn(0, 1);
        World world = World.instance;
        Vector3i feet = (Vector3i)player.pos + world.centerAxis;
        // A 9 by 9 stone floor with air above around the feet.
        for (int x = -4; x <= 4; x++)
            for (int z = -4; z <= 4; z++)
                for (int y = -1; y < 4; y++)
                    world.map.SetBlockType(feet.x + x, feet.y + y, feet.z + z, y < 0 ? BlockType.Stone : BlockType.Air);
        EntityLiving pig = AnimalCreator.instance.Create(new AnimalCreateRequest(AnimalType.pig, player.pos + new Vector3(0f, 0f, 2.5f), Quaternion.identity, 10f, -1));
        Host.Step();
        pig.StopAllAction(true);

        Click("btShootMagic");
        // The second click falls inside the cooldown and costs nothing: mana reads 17, one cost of
        // 3 from 20, and the pig lost 3 health and burns.
        Click("btShootMagic");
        Host.Run(10);

        Assert.Equal("17", Mana());
        Assert.Equal(BuffType.Burning, pig.buffController.GetBuff());
        Assert.Equal(10f - 3f, pig.health);
        Assert.True(GameObject.Find("/UIPlaying/btShootMagic/CoolDown/coolDown0").GetComponent<UISprite>().isVisible);
        // After 90 frames the cooldown is over, so the next click costs 3 again.
        Host.Run(90);
        // An explosion created on the player's transform appears at the player's position.
        Assert.Equal(player.transform.position, SimpleEffectPool.instance.CreateSimple(SimpleEffectType.Explosion, player.transform).transform.position);
        int mana = player.skillManager.MagicValue;
        Click("btShootMagic");
        Assert.Equal((mana - 3).ToString(), Mana());
        // Only nodes 0 and 1 of route 0 are learned, so no gain button exists.
        Assert.Null(GameObject.Find("/UIPlaying/btGainMagic"));
    }

    [Fact]
    public void WithTooLittleManaTheMagicButtonShowsTheErrorAndShootsNothing()
    {
        EntityPlayer player = Learn(0, 1);
        // With 2 mana, below the fireball's cost of 3, the click shows the no-mana error, leaves
        // mana at 2 and makes no magic.
        player.skillManager.MagicValue = 2;

        Click("btShootMagic");

        Assert.Equal(GlobalStringManager.dict["error_no_mana"], GameSceneController.instance.uiMessage.errorMessageEntry.description.text);
        Assert.Equal(2, player.skillManager.MagicValue);
        Assert.Empty(Object.FindObjectsOfType<EntityMagic>());
    }

    [Fact]
    public void HealSpendsItsCostShowsOnTheScreenAndRaisesHealthOverItsDuration()
    {
        EntityPlayer player = Learn(0, 2);
        // Fall damage of 10 leaves the player at 10, room for the heal.
        player.OnDamage(DamageType.Fall, 10f);

        Click("btGainMagic");

        // Heal costs 5: 20 → 15.
        Assert.Equal("15", Mana());
        Assert.True(GameObject.Find("/UIGainMagic/GainFx/imgHeal").GetComponent<UISprite>().isVisible);
        Host.Run(90);
        // Health rises gradually, to about 11.5 after 90 frames and about 13 after 210, by which
        // time the buff is over.
        Assert.InRange(player.health, 11.4f, 11.6f);
        Host.Run(120);
        Assert.InRange(player.health, 12.9f, 13.1f);
        Assert.Equal(GainType.None, player.buffController.buffType);
    }

    [Fact]
    public void DefenceLowersTheDamageTakenWhileItLasts()
    {
        EntityPlayer player = Learn(1, 2);

        Click("btGainMagic");
        // Under defence the hits of 2 and 0.25 cost 1.5 in total instead of 2.25.
        player.OnDamage(DamageType.Entity, 2f);
        player.OnDamage(DamageType.Entity, 0.25f);

        Assert.Equal(20f - 1.5f, player.health);
        Assert.True(GameObject.Find("/UIGainMagic/GainFx/imgDefence").GetComponent<UISprite>().isVisible);
        Host.Run(200);
        // After 200 frames the defence is gone and a hit of 2 costs the full 2.
        player.OnDamage(DamageType.Entity, 2f);
        Assert.Equal(18.5f - 2f, player.health);
    }
}
