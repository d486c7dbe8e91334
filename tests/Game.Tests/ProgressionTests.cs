/*
 * Checks level, skills, missions, achievements, the shop, the daily bonus and the store through
 * the game scene's panels. LoadGame either makes a new save with no coins or gems, or, with
 * newSave false, reloads the current save so a test can see what was kept. In both cases it steps
 * once and returns the new World.instance. Click finds an object by name, steps a frame and
 * returns whether UICamera accepted the click, which is how the tests detect refused or spent
 * buttons. AssertError chooses the error entry by message length. Every reload comes after
 * Host.Pause(true).
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Level and skills, missions, achievements, the shop, the daily bonus and the store, driven through
/// the game scene's panels as the start builds them.
/// </summary>
public class ProgressionTests
{
    /// <summary>
    /// Money is zeroed only for a new save; a reload keeps whatever the save restores.
    /// </summary>
    static World LoadGame(bool newSave = true)
    {
        if (newSave)
        {
            TestWorld.NewSave("progression-tests");
            GlobalData.coins = GlobalData.gems = 0;
        }
        TestWorld.Load();
        Host.Step();
        return World.instance;
    }

    /// <summary>
    /// The player stands on a cleared floor three blocks in front of the base camp's shop block,
    /// facing it, and taps it.
    /// </summary>
    static void TapShop(World world)
    {
        // Scans a 17 by 17 area around the player from y 1 to 126 for a Shop block; the last match
        // in loop order wins, and if there is none the player's own cell is used.
        Vector3i at = (Vector3i)world.player.pos + world.centerAxis;
        Vector3i shop = at;
        for (int x = -8; x <= 8; x++)
            for (int z = -8; z <= 8; z++)
                for (int y = 1; y < 127; y++)
                    if (world.map.GetBlockType(at.x + x, y, at.z + z) == BlockType.Shop)
                        shop = new Vector3i(at.x + x, y, at.z + z);
        // The point StandBefore returns is used as the screen position of the tap.
        Vector3 tap = TestWorld.StandBefore(world, shop, 0.5f);
        Program.Touch(tap, tap, 0f);
    }

    static bool Click(string name)
    {
        // The result is false when the object refuses the click, as a claimed achievement or a
        // sold-out offer does below.
        bool clicked = UICamera.Click(GameObject.Find(name));
        Host.Step();
        return clicked;
    }

    static string Text(string name)
    {
        return GameObject.Find(name).GetComponent<UILabel>().text;
    }

    static void AssertError(string key)
    {
        string message = GlobalStringManager.dict[key];
        UIMessage ui = GameSceneController.instance.uiMessage;
        // Messages longer than 24 characters go to the big entry: a 30-character message is read
        // from bigErrorMessageEntry, and a 20-character one from errorMessageEntry.
        Assert.Equal(message, (message.Length > 24 ? ui.bigErrorMessageEntry : ui.errorMessageEntry).description.text);
    }

    [Fact]
    public void ExperienceRaisesTheLevelAndGivesSkillPoints()
    {
        SkillManager skills = LoadGame().player.skillManager;

        // The asserts fit level costs of 100, 150 and 200 (the sum the skill test grants): 260 -
        // 100 - 150 leaves 10, short of 200, so the level is 2 with one point per level and the
        // bar at 10/200.
        skills.AddExperience(260);

        Assert.Equal(2, skills.Level);
        Assert.Equal(2, skills.SkillPoints);
        Assert.Equal(10, skills.ExpValue);
        Assert.Equal("2", Text("txtLevel"));
        Assert.Equal(10f / 200f, GameObject.Find("ExpBar").GetComponent<UISlider>().value);
        // Asked for level 61, the manager settles at MAX_LEVEL with no experience.
        skills.ResetExperience(61, 30);
        Assert.Equal(SkillManager.MAX_LEVEL, skills.Level);
        Assert.Equal(0, skills.ExpValue);
    }

    [Fact]
    public void SkillPointsUpgradeNodesOneRouteAtATimeAndAResetRefundsThem()
    {
        SkillManager skills = LoadGame().player.skillManager;
        // Exactly three levels' worth of experience, so three skill points.
        skills.AddExperience(100 + 150 + 200);
        SkillRoutes combat = skills.skillTree.combatSkills;
        Click("btPackage");
        Click("/UIPackage/Tabs/tabSkill");

        // Every node is clicked twice; 0_1 is refused until 0_0 has been upgraded, so a route's
        // nodes unlock in order.
        Click("skillCombat0_1");
        Click("skillCombat0_1");
        AssertError("error_skill_not_available");
        Click("skillCombat0_0");
        Click("skillCombat0_0");
        Click("skillCombat0_1");
        Click("skillCombat0_1");
        // Node 1_0 is on the second route and is refused while the first route is in use.
        Click("skillCombat1_0");
        Click("skillCombat1_0");

        AssertError("error_skill_not_available");
        Assert.Equal(new[] { 1, 1, 0, 0 }, new[] { combat.routes[0][0].level, combat.routes[0][1].level, combat.routes[0][2].level, combat.routes[1][0].level });
        Assert.Equal(EnchantType.Fire, skills.enchantType);
        Assert.Equal(ProjectileType.Fireball, skills.magicType);
        Assert.Equal("1", Text("txtSkillPoints"));
        // The name label shows the last node clicked, 1_0, even though it was not upgraded.
        Assert.Equal("Ice Enchant", Text("txtSkillName"));

        // Six casts' worth empties the mana, so one more cast is refused with error_no_mana.
        Assert.True(skills.UseMagic(skills.MagicCost * 6));
        Assert.False(skills.UseMagic(skills.MagicCost));
        AssertError("error_no_mana");
        Assert.Equal("2", Text("txtMagic"));
        // After 61 frames the shown mana has risen by one.
        Host.Run(61);
        Assert.Equal("3", Text("txtMagic"));

        // The reset refunds both spent points and clears the route choice to -1 and the
        // enchantment to None.
        Click("btSkillReset");
        Assert.Equal(3, skills.SkillPoints);
        Assert.Equal(-1, combat.selected);
        Assert.Equal(0, combat.routes[0][0].level);
        Assert.Equal(EnchantType.None, skills.enchantType);
    }

    [Fact]
    public void MissionsActivateAfterTheirParentCompleteOnTheirGoalAndPayOnceWhenClaimedAndSurviveASave()
    {
        World world = LoadGame();
        MissionController missions = MissionController.instance;
        // A new save starts with exactly these three missions active.
        Assert.Equal(new[] { "Collect 10 wood", "Explore the Plain", "Explore the Forest" }, missions.ActivedMission.Select(n => n.mission.GetDescription()));

        // Ten of item 25 complete the wood mission, which the pause screen shows as Completed.
        world.itemPackage.AddItem(25, 10, -1);
        Host.Step();
        Click("btPause");
        Assert.Equal("Completed", Text("txtQuestProgress0"));
        // With the cap at 3 the claim still leaves three missions active. Raising the cap to 10
        // and finishing the wood mission again lets all its children in, yet the coins show a
        // single payment of 50.
        missions.maxActiveMissionCount = 3;
        Assert.True(Click("btCheck0"));
        Assert.Equal(3, missions.ActivedMission.Count);
        missions.maxActiveMissionCount = 10;
        Host.Step();
        Mission wood = missions.GetMissionData().nodes[0].mission;
        wood.OnFinish();

        Assert.Equal(50, GlobalData.coins);
        Assert.Equal(1, world.player.skillManager.Level);
        Assert.Equal(new[] { "Explore the Plain", "Explore the Forest", "Learn 1 passive skill", "Build 1 portal" }, missions.ActivedMission.Select(n => n.mission.GetDescription()));
        Assert.Equal("Explore the Plain", Text("txtQuest0"));

        Mission explore = missions.GetMissionData().nodes[1].mission, portal = missions.GetMissionData().nodes[5].mission;
        // The explore mission reads the player's current biome: it completes in biome 1 and not in
        // 2.
        world.player.currentBiomeID = 2;
        Assert.False(explore.CheckComplete());
        world.player.currentBiomeID = 1;
        Assert.True(explore.CheckComplete());
        Assert.False(portal.CheckComplete());
        // The portal mission completes as soon as portalList holds an entry.
        world.portalController.portalList.Add(new PortalInfo(new System.Text.StringBuilder("p"), new Vector3i(1, 2, 3), true));
        Assert.True(portal.CheckComplete());

        Click("btResume");
        Click("btPackage");
        Click("/UIPackage/Tabs/tabSkill");
        Click("skillPassive0");
        Click("skillPassive0");
        // Thirty items with ids 300 to 329 fill the package, so claiming the passive-skill mission
        // is refused and the level stays at 1.
        for (int id = 300; id < 330; id++)
        {
            world.itemPackage.AddItem(id, 1, -1);
        }
        Click("btPause");
        Click("btCheck2");
        AssertError("error_package_full");
        Assert.Equal(1, world.player.skillManager.Level);

        Host.Pause(true);
        // The reload must bring back the active list, the completed flag, the level and the
        // learned passive skill.
        world = LoadGame(false);

        Assert.Equal(new[] { "Explore the Plain", "Explore the Forest", "Learn 1 passive skill", "Build 1 portal" }, MissionController.instance.ActivedMission.Select(n => n.mission.GetDescription()));
        Assert.True(MissionController.instance.ActivedMission[2].mission.IsCompleted);
        Assert.Equal(1, world.player.skillManager.Level);
        Assert.Equal(1, world.player.skillManager.skillTree.passiveSkills[0].level);
    }

    [Fact]
    public void AnAchievementTierIsClaimedOnceForItsReward()
    {
        LoadGame();
        // Ten wolf kills meet the first Wolf Hunter tier.
        GlobalData.achievementManager.AddKillCount((int)AnimalType.wolf, 10);
        Click("btPause");
        Click("btAchievements");
        Assert.Equal("Wolf Hunter: Defeat 10 wolves", Text("txtAchievement0"));

        Assert.True(Click("btClaim0"));
        // The second claim is refused, so the 100 coins are paid once and the tier moves on to its
        // 50-kill target.
        Assert.False(Click("btClaim0"));

        Assert.Equal(100, GlobalData.coins);
        Assert.Equal(1, GlobalData.achievementManager.achievementArray[0].Level);
        Assert.Equal("10/50", Text("txtAchievementProgress0"));
    }

    [Fact]
    public void TheShopSellsAStackAndBuysAnOfferAndAShortPurseOpensAStoreThatGrantsNothing()
    {
        World world = LoadGame();
        world.itemPackage.AddItem(22, 7, -1);
        TapShop(world);
        Assert.True(GameSceneController.instance.uiShop.gameObject.activeSelf);
        ShopEntry offer = world.shop.GetSaleEntry(0);
        GameObject store = GameSceneController.instance.uiInAppPurchase.gameObject;

        // With no coins or gems, buying opens the store instead; choosing a pack there and closing
        // it grants nothing.
        Click("btSale0");
        Click("btConfirm");
        Assert.True(store.activeSelf);
        Click("btPack0");
        Click("btStoreClose");
        Assert.False(store.activeSelf);
        Assert.Equal(0, GlobalData.coins + GlobalData.gems);

        Click("/UIShop/UIShopPackage/ShopPackageView/item0/imgBt");
        // The price shown for the whole stack of seven is 7, paid in coins when it is sold.
        Assert.Equal("7", Text("txtSellPrice"));
        Click("btSell");
        Assert.Equal(7, GlobalData.coins);
        Assert.Equal(0, world.itemPackage.GetItemCount(22));

        GlobalData.coins = GlobalData.gems = 1000;
        int held = world.itemPackage.GetItemCount(offer.itemID);
        Click("btSale0");
        Click("btConfirm");
        // The offer adds its amount and charges its price in its own currency; after that its
        // button refuses a second purchase.
        Assert.Equal(held + offer.amount, world.itemPackage.GetItemCount(offer.itemID));
        Assert.Equal(1000 - offer.price, offer.moneyType == MoneyType.Coin ? GlobalData.coins : GlobalData.gems);
        Assert.False(Click("btSale0"));

        for (int id = 300; id < 330; id++)
        {
            world.itemPackage.AddItem(id, 1, -1);
        }
        GlobalData.coins = GlobalData.gems = 1000;
        Click("btSale1");
        Click("btConfirm");
        // A full package refuses the purchase and charges nothing, so the total stays at 2000.
        AssertError("error_package_full");
        Assert.Equal(2000, GlobalData.coins + GlobalData.gems);
    }

    [Fact]
    public void TheShopRollsTenOtherOffersADayAndKeepsThemAcrossASave()
    {
        World world = LoadGame();
        UIShop shop = GameSceneController.instance.uiShop;
        int[] first = world.shop.foregroundSaleEntrys.Select(e => e.id).ToArray();
        shop.Show();
        // Show on the same day keeps the offers already rolled, which are ten distinct ids below
        // 20.
        Assert.Equal(first, world.shop.foregroundSaleEntrys.Select(e => e.id));
        Assert.Equal(10, first.Distinct().Count(id => id < 20));

        // Moving the last refresh back a day makes Show roll ten offers that share no id with the
        // first ten.
        world.shop.LastRefreshTime = DateTime.Now.AddDays(-1);
        shop.Show();
        int[] second = world.shop.foregroundSaleEntrys.Select(e => e.id).ToArray();
        Assert.Empty(second.Intersect(first));
        // The sold-out flag on the fourth entry survives a save along with the list itself.
        world.shop.GetSaleEntry(3).isSoldOut = true;
        Host.Pause(true);
        world = LoadGame(false);

        Assert.Equal(second, world.shop.foregroundSaleEntrys.Select(e => e.id));
        Assert.True(world.shop.GetSaleEntry(3).isSoldOut);
        // RefreshSales rolls again, with no id in common with the previous offers.
        world.shop.RefreshSales();
        Assert.Empty(world.shop.foregroundSaleEntrys.Select(e => e.id).Intersect(second));
        // A shop built from three entries returns null for index 3 instead of throwing.
        Shop small = new Shop();
        small.Init(DataReader.ReadShopEntrys().Take(3).ToArray());
        Assert.Null(small.GetSaleEntry(3));
    }

    [Fact]
    public void TheDailyBonusCountsConsecutiveDaysAndStartsAgainAfterAGap()
    {
        TestWorld.NewSave("progression-tests");
        DailyBonusController bonus = new DailyBonusController();

        // On a new save the bonus is due with a streak of 0, and recording today's login stops it
        // showing again.
        Assert.True(bonus.NeedShowDailyBonus());
        Assert.Equal(0, bonus.continousLoginDays);
        bonus.SetContinousLoginDays();
        Assert.False(bonus.NeedShowDailyBonus());
        // NeedShowDailyBonus also updates continousLoginDays: a login yesterday gives 1, a stored
        // streak of 7 starts over at 0, and a three-day gap resets a streak of 4 to 0.
        PlayerPrefs.SetString("LastLogin", DateTime.Now.AddDays(-1).ToShortDateString());
        Assert.True(bonus.NeedShowDailyBonus());
        Assert.Equal(1, bonus.continousLoginDays);
        PlayerPrefs.SetInt("ContinousLogin", 7);
        Assert.True(bonus.NeedShowDailyBonus());
        Assert.Equal(0, bonus.continousLoginDays);
        PlayerPrefs.SetInt("ContinousLogin", 4);
        PlayerPrefs.SetString("LastLogin", DateTime.Now.AddDays(-3).ToShortDateString());
        Assert.True(bonus.NeedShowDailyBonus());
        Assert.Equal(0, bonus.continousLoginDays);
    }
}
