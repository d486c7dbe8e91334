/*
 * Drives the mount system through simulated taps, drags and UI clicks, then checks the
 * tamed-entity manager, the item package, GlobalData and the mount tab's widgets. Every test
 * begins with Start, which makes a fresh save, sets the eight unlock flags before loading, clears
 * pooled animals and stands the player on a known floor, so later positions are in that floor's
 * scene coordinates. Set turns scene x and z into map cells by adding centerAxis. Click fails the
 * test when the target is missing or refuses the click. Persistence is tested by Host.Pause(true),
 * which saves, followed by TestWorld.Load.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Mounts through the touches and clicks a phone gives: taming a wild horse with its food, the mount
/// tab's pages, buying and feeding, summoning, riding and getting off.
/// </summary>
public class MountTests
{
    /// <summary>
    /// Screen point used for plain taps; with the player facing +z, it hits what stands two blocks
    /// ahead in the first test.
    /// </summary>
    static readonly Vector2 Centre = new Vector2(400f, 240f);

    /// <summary>
    /// A new world (with the mount slots a save holds unlocked) and no creatures, the player on a
    /// flat dirt floor (top at y 80, scene x and z -6..6) at scene (0.5, 80, 0.5), looking along +z.
    /// </summary>
    static World Start(params int[] unlocked)
    {
        TestWorld.NewSave("mount-tests");
        // The array is replaced before TestWorld.Load so the loaded manager reads these flags; an
        // index outside 0..7 in unlocked throws here.
        GlobalData.mountUnlockArray = new bool[8];
        foreach (int i in unlocked)
        {
            GlobalData.mountUnlockArray[i] = true;
        }
        World world = TestWorld.Load();
        // Empties the animal pool so the only horses later are the ones a test makes; the
        // single-horse counts at the end depend on this.
        AnimalCreator.instance.RecycleAllUnused();
        TestWorld.StandOnFloor(world);
        Host.Step();
        return world;
    }

    static void Set(World world, int x, int y, int z, BlockType type)
    {
        // Only x and z are offset by centerAxis; y is already a map height.
        world.map.SetBlockType(x + world.centerAxis.x, y, z + world.centerAxis.z, type);
    }

    static void Click(string name)
    {
        // The click's result is asserted with the name as its message, so a missing or disabled
        // target fails here; the step lets the click take effect.
        Assert.True(UICamera.Click(GameObject.Find(name)), name);
        Host.Step();
    }

    static void Tap(Vector2 at)
    {
        // Start and end at one point with zero duration: a tap, not a drag.
        Program.Touch(at, at, 0f);
    }

    static void AssertError(string key)
    {
        UIMessage ui = GameSceneController.instance.uiMessage;
        string message = GlobalStringManager.dict[key];
        // Texts longer than 24 characters are read from the big error entry and shorter ones from
        // the normal one; a 30-character message is checked on bigErrorMessageEntry.
        Assert.Equal(message, (message.Length > 24 ? ui.bigErrorMessageEntry : ui.errorMessageEntry).description.text);
    }

    /// <summary>
    /// Opens the mount tab on its first page (which selects an unlocked mount there).
    /// </summary>
    static NewUITabMount OpenTab()
    {
        // Each click steps once, so the tab's page and selection are already applied when it is
        // returned.
        Click("btPackage");
        Click("/UIPackage/Tabs/tabMount");
        return GameSceneController.instance.uiPackage.uiTabMount;
    }

    [Fact]
    public void FeedingAWildHorseItsFoodTamesItAndUnlocksItsSlot()
    {
        // No slots unlocked, so only taming can unlock slot 0.
        World world = Start();
        world.itemPackage.AddItem(24, 4, -1); // wheat
        // Selecting hotbar slot 0 puts the wheat in the hand; the taps below feed from it.
        Click("/UIPlaying/ShortPackage/item0/imgBt");
        // A pen of air walls, which taps pass through, keeps the horse two blocks ahead.
        for (int x = -1; x <= 1; x++)
            for (int z = 1; z <= 3; z++)
                for (int y = 80; y < 82; y++)
                    Set(world, x, y, z, x == 0 && z == 2 ? BlockType.Air : BlockType.AirWall);
        // The horse stands at the centre of cell (0, 80, 2), the one air cell inside the pen.
        EntityLiving horse = AnimalCreator.instance.Create(new AnimalCreateRequest(AnimalType.horse, new Vector3(0.5f, 80f, 2.5f), Quaternion.identity, 10f, -1));
        Tap(Centre);
        Tap(Centre);
        // Each feeding tap adds 1 favourability: two taps give 2, not yet enough to tame.
        Assert.Equal(2, horse.favorability);
        Assert.False(horse.isTamed || world.tamedEntityManager.entitiesCanBeTamed[0].isUnlocked);

        // The third feeding tames the horse, and 4 - 3 = 1 wheat is left.
        Tap(Centre);
        TamedEntity slot = world.tamedEntityManager.entitiesCanBeTamed[0];
        // The unlock is written both to the slot and to GlobalData, and the tamed horse becomes
        // the slot's summoned, selected mount.
        Assert.True(horse.isTamed && slot.isUnlocked && GlobalData.mountUnlockArray[0]);
        Assert.Same(horse, slot.summonedEntity);
        Assert.Equal(0, world.tamedEntityManager.selectedEntity);
        Assert.Equal(1, world.itemPackage.GetItemCount(24));

        // Tamed, it takes no more food from the hand, and is ridden only with favour enough.
        Tap(Centre);
        // The count is still 1, so this tap fed nothing; it was taken as a ride and refused.
        Assert.Equal(1, world.itemPackage.GetItemCount(24));
        Assert.False(world.player.isRiding);
        AssertError("error_lack_favor");
    }

    [Fact]
    public void TheMountTabPagesRoundTheSlotsShowsALockedOneShadowedAndBuysIt()
    {
        World world = Start();
        // 150 coins covers one purchase; the assertion after buying shows what it cost.
        GlobalData.coins = 150;
        NewUITabMount tab = OpenTab();
        // From page 0, Prev wraps to the last page, 7.
        Click("btPrev");
        Assert.Equal(7, tab.currentPage);
        // Only the current page's model is active, and a locked slot is drawn with the shadowed
        // material.
        Assert.True(tab.models[7].gameObject.activeSelf && !tab.models[0].gameObject.activeSelf);
        Assert.Equal("shadowed", tab.models[7].bodyRenderer[0].sharedMaterial.name);
        Assert.Equal("50 Gem", tab.txtPrice.text);

        // Two steps forward wrap 7 → 0 → 1; slot 1 is locked, so nothing is selected (-1).
        Click("btSucc");
        Click("btSucc");
        Assert.Equal(-1, world.tamedEntityManager.selectedEntity);
        Click("btBuy");
        Click("btConfirm");
        // Buying slot 1 leaves 50 coins; the 50 Gem text checked above was page 7's price.
        Assert.Equal(50, GlobalData.coins);
        Assert.True(world.tamedEntityManager.entitiesCanBeTamed[1].isUnlocked && GlobalData.mountUnlockArray[1]);
        Assert.Equal(1, world.tamedEntityManager.selectedEntity);
        // Once bought, the model switches to the normal material, its page button shows the check,
        // and Feed replaces Buy.
        Assert.Equal("normal", tab.models[1].bodyRenderer[0].sharedMaterial.name);
        Assert.True(tab.pageButtons[1].imgCheck.enabled && tab.btFeed.activeSelf && !tab.btBuy.activeSelf);
    }

    [Fact]
    public void FoodGivenInTheTabRaisesTheMountsFavourOverTicksOneKindAtATime()
    {
        // Slot 0 starts unlocked, so the mount can be fed without taming it first.
        World world = Start(0);
        world.itemPackage.AddItem(24, 3, -1);
        world.itemPackage.AddItem(272, 1, -1); // berry
        NewUITabMount tab = OpenTab();
        Click("btFeed");
        Click("/UIPackage/TabMount/DialogFeed/FeedList/feed0/imgBt");
        Click("/UIPackage/TabMount/DialogFeed/FeedList/feed0/imgBt");
        // The first two clicks queue two wheat; the berry click is refused while wheat is queued,
        // so one berry stays in the bag.
        Click("/UIPackage/TabMount/DialogFeed/FeedList/feed1/imgBt");
        TamedEntity mount = world.tamedEntityManager.entitiesCanBeTamed[0];
        Assert.Equal(24, mount.feedController.currentFeedItem);
        Assert.Equal(2, mount.feedController.currentFeedCount);
        Assert.Equal(1, world.itemPackage.GetItemCount(24));
        Assert.Equal(1, world.itemPackage.GetItemCount(272));

        // Wheat digests 25 % a tick and is worth 5 favour; each tick also costs 0.001.
        Host.Run(130);
        // 130 steps finish exactly one of the two wheat: favour is 5 minus the small per-tick
        // cost, hence the 4.99..5 range.
        Assert.Equal(1, mount.feedController.currentFeedCount);
        Assert.InRange(mount.summoningFavorability, 4.99f, 5f);
        // The bar shows favour out of 100: favour 5 gives a value of 0.05, compared to 4 places.
        Assert.Equal(mount.summoningFavorability / 100f, tab.favorBar.value, 4);
    }

    [Fact]
    public void SummoningWantsTheOpenWorldASelectionAndFavourThenPutsTheMountBehindThePlayer()
    {
        World world = Start(0);
        TamedEntity mount = world.tamedEntityManager.entitiesCanBeTamed[0];
        // Slot 0 is unlocked, but the tab was never opened, so there is no selection and the
        // selection check fails first.
        Click("btMount");
        AssertError("error_no_mount_selected");
        // Opening the tab selects slot 0, and closing it returns to the playing screen where
        // btMount is.
        OpenTab();
        Click("/UIPackage/btClose");
        Click("btMount");
        // Next comes the favour check; a new mount's favour is too low.
        AssertError("error_lack_favor");
        mount.summoningFavorability = 20f;
        world.isInBossStage = true;
        // With 20 favour, only the boss stage blocks summoning.
        Click("btMount");
        AssertError("error_summon_in_dungeon");
        world.isInBossStage = false;

        Click("btMount");
        EntityLiving horse = mount.summonedEntity;
        Assert.True(horse.gameObject.activeSelf && horse.isTamed && horse.saddle.enabled);
        Assert.Equal(AnimalType.horse, horse.animalType);
        // Summoned at z -1.5, two blocks behind the player at z 0.5 facing +z, to within 0.3.
        Assert.True(Vector3.Distance(horse.pos, new Vector3(0.5f, horse.pos.y, -1.5f)) < 0.3f, "at " + horse.pos);
        // A second call brings the same horse behind the player again.
        world.player.Transport(new Vector3(4.5f, 80f, 4.5f));
        Click("btMount");
        Assert.Same(horse, mount.summonedEntity);
        // The same instance is reused, now at z 2.5, two blocks behind the player's new z of 4.5.
        Assert.True(Vector3.Distance(horse.pos, new Vector3(4.5f, horse.pos.y, 2.5f)) < 0.3f, "at " + horse.pos);
    }

    [Fact]
    public void TappingTheMountRidesItAFingerMovesBothFavourFallsAndTheButtonGetsOff()
    {
        World world = Start(0);
        TamedEntity mount = world.tamedEntityManager.entitiesCanBeTamed[0];
        // 50 favour is enough to summon and leaves room to measure the fall while riding.
        mount.summoningFavorability = 50f;
        OpenTab();
        Click("/UIPackage/btClose");
        Click("btMount");
        EntityLiving horse = mount.summonedEntity;
        // A long horizontal drag turns the player so the horse behind comes into view for
        // ScreenPointOf.
        Program.Touch(new Vector2(100f, 300f), new Vector2(700f, 300f), 0.5f);
        // .Value throws if the horse is not on screen, which fails the test.
        Tap(Scenes.ScreenPointOf("horse").Value);
        Assert.True(world.player.isRiding);
        Assert.Same(horse, world.player.ridingEntity);

        Vector3 from = horse.pos;
        Program.Touch(new Vector2(120f, 100f), new Vector2(120f, 220f), 1f);
        // The walk drag now moves the horse back along -z by more than a block, and the rider
        // keeps its z and sits on the top of its box.
        Assert.True(horse.pos.z < from.z - 1f, "at " + horse.pos);
        Assert.Equal(horse.pos.z, world.player.pos.z, 3);
        Assert.Equal(horse.aabb.MaxY, world.player.pos.y, 3);
        // Favour falls by at least distance × summoningFavorDecPerMeter; with 3 m at 0.5 per metre
        // it is 48.5 or less.
        Assert.True(mount.summoningFavorability <= 50f - (horse.pos - from).magnitude * mount.summoningFavorDecPerMeter);

        // While riding, the mount button gets off; the 30 steps let the player land on the floor
        // at y 80.
        Click("btMount");
        Host.Run(30);
        Assert.False(world.player.isRiding);
        Assert.True(world.player.isGrounded && world.player.pos.y == 80f, "at " + world.player.pos);
    }

    [Fact]
    public void TheMountsFavourFoodSelectionAndRideComeBackAfterThePhonesPause()
    {
        World world = Start(0);
        TamedEntity mount = world.tamedEntityManager.entitiesCanBeTamed[0];
        mount.summoningFavorability = 30f;
        world.itemPackage.AddItem(24, 2, -1);
        OpenTab();
        Click("btFeed");
        Click("/UIPackage/TabMount/DialogFeed/FeedList/feed0/imgBt");
        Click("/UIPackage/TabMount/DialogFeed/FeedList/feed0/imgBt");
        Click("/UIPackage/btClose");
        // After 40 steps the first wheat is a quarter digested; favour is read now to compare
        // after reloading.
        Host.Run(40);
        float favour = mount.summoningFavorability;
        Assert.Equal(25, mount.feedController.feedPercentage);
        // Pausing saves; the reload below reads that save, not a new one.
        Host.Pause(true);

        world = TestWorld.Load();
        mount = world.tamedEntityManager.entitiesCanBeTamed[0];
        // Favour, the queued wheat and its progress all come back from the save, favour to 3
        // places.
        Assert.Equal(favour, mount.summoningFavorability, 3);
        Assert.Equal(24, mount.feedController.currentFeedItem);
        Assert.Equal(2, mount.feedController.currentFeedCount);
        Assert.Equal(25, mount.feedController.feedPercentage);
        // The selection also persists: the mount button works without reopening the tab.
        Click("btMount");
        EntityLiving horse = mount.summonedEntity;
        Assert.True(horse.gameObject.activeSelf && horse.isTamed);
        Program.Touch(new Vector2(100f, 300f), new Vector2(700f, 300f), 0.5f);
        Tap(Scenes.ScreenPointOf("horse").Value);
        Assert.True(world.player.isRiding);
        // An edit there would have its chunk saved too: the ridden horse is saved once, with the player.
        Vector3i at = (Vector3i)horse.pos + world.centerAxis;
        // >> 4 picks the 16-wide chunk of a map cell; x 37 lies in chunk 2.
        world.map.GetChunk(at.x >> 4, at.z >> 4).isBlockDirty = true;
        Host.Pause(true);

        world = TestWorld.Load();
        horse = world.player.ridingEntity;
        // After the reload the player is still riding a tamed, saddled horse, and it is the slot's
        // summoned entity.
        Assert.True(world.player.isRiding && horse.isTamed && horse.saddle.enabled);
        Assert.Equal(AnimalType.horse, horse.animalType);
        Assert.Same(horse, world.tamedEntityManager.entitiesCanBeTamed[0].summonedEntity);
        Host.Run(60);
        Assert.Equal(horse.aabb.MaxY, world.player.pos.y, 3);
        // After 60 more steps the rider still sits on the horse, and only one horse is in use.
        Assert.Single(AnimalCreator.instance.usingEntityTable[(int)AnimalType.horse]);
        // Left standing, summoned, the mount is not saved with its chunk as a wild horse.
        Click("btMount");
        Host.Pause(true);

        world = TestWorld.Load();
        Click("btMount");
        // After the reload and a summon there is still a single horse in use.
        Assert.Single(AnimalCreator.instance.usingEntityTable[(int)AnimalType.horse]);
    }
}
