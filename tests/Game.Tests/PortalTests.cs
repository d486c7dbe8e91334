/*
 * Drives portals and the dungeon end to end with simulated touches and UI clicks on a fresh save.
 * Start gives every test the same floor, camera pitch and held portal bases. Set and Frame edit
 * cells in scene coordinates offset by world.centerAxis, and Tap fires at the screen centre the
 * camera faces. Clicks and taps take effect only once Host.Step runs, so each helper steps after
 * acting, and WaitLoaded steps through a scene or stage load. OpenDungeon builds on Start to reach
 * the Dungeon tab, and the dungeon tests depend on that order of screens.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Portals and the dungeon through taps and clicks: building a portal, the portal screen,
/// travelling, the boss arena, the boss's rewards and the way back.
/// </summary>
public class PortalTests
{
    /// <summary>
    /// Screen point for every tap; with the pitch Start sets, it lands on the cell at (0, 79, 2)
    /// named below.
    /// </summary>
    static readonly Vector2 Centre = new Vector2(400f, 240f);

    /// <summary>
    /// A new world without creatures, the player on a flat dirt floor (top at y 80, scene x and z
    /// -6..6) at (0.5, 80, 0.5) looking 45 degrees down at (0, 79, 2), holding two portal bases.
    /// </summary>
    static World Start()
    {
        TestWorld.NewSave("portal-tests");
        World world = TestWorld.Load();
        // Clears pooled creatures so that counts such as Monsters start from none.
        AnimalCreator.instance.RecycleAllUnused();
        TestWorld.StandOnFloor(world);
        // This drag pitches the camera down to the view the summary describes.
        Program.Touch(new Vector2(600f, 300f), new Vector2(600f, 150f), 0.5f);
        world.itemPackage.AddItem((int)BlockType.PortalBase, 2, -1);
        // Selecting the first quick slot makes the bases the held block, so a later Tap places
        // one.
        Click("/UIPlaying/ShortPackage/item0/imgBt");
        return world;
    }

    /// <summary>
    /// Scene x and z become map coordinates by adding centerAxis, while y is already a map height;
    /// Set(world, 1, 82, 2, t) writes map cell (centerAxis.x + 1, 82, centerAxis.z + 2).
    /// </summary>
    static void Set(World world, int x, int y, int z, BlockType type)
    {
        world.map.SetBlockType(x + world.centerAxis.x, y, z + world.centerAxis.z, type);
    }

    /// <summary>
    /// The step lets the click's effects show before the next assertion or click.
    /// </summary>
    static void Click(string path)
    {
        UICamera.Click(GameObject.Find(path));
        Host.Step();
    }

    /// <summary>
    /// The frame along x over the cell (x, 79, z), which is dug out for the base.
    /// </summary>
    static void Frame(World world, int x, int z)
    {
        // Posts at x - 1 and x + 1 rise from y 80 to 82, with a lintel at (x, 82), and (x, 79..81)
        // is cleared; Frame(world, 0, 2) leaves a two-high opening at (0, 80..81, 2) over a hole
        // at (0, 79, 2) for the base.
        foreach (int dx in new[] { -1, 1 })
        {
            for (int y = 80; y <= 82; y++)
            {
                Set(world, x + dx, y, z, BlockType.Portal);
            }
        }
        Set(world, x, 82, z, BlockType.Portal);
        for (int y = 79; y <= 81; y++)
        {
            Set(world, x, y, z, BlockType.Air);
        }
    }

    static void Tap()
    {
        // Equal start and end points with zero duration make the touch a tap rather than a drag.
        Program.Touch(Centre, Centre, 0f);
    }

    static void WaitLoaded(World world)
    {
        // Waits at most 600 frames for isLoaded and never fails on its own; the extra step gives
        // the loaded world one frame before the assertions.
        for (int frame = 0; frame < 600 && !world.isLoaded; frame++)
        {
            Host.Step();
        }
        Host.Step();
    }

    static string Error()
    {
        return GameSceneController.instance.uiMessage.bigErrorMessageEntry.description.text;
    }

    [Fact]
    public void ABaseUnderAFinishedFrameIsAnActivePortalThatTheMissionCountsAndTheSaveKeeps()
    {
        World world = Start();
        Frame(world, 0, 2);
        // With the top of the right post cleared the frame is unfinished, so the base placed next
        // is listed but not active.
        Set(world, 1, 82, 2, BlockType.Air);
        Tap();
        PortalController portals = world.portalController;
        Assert.Equal(BlockType.PortalBase, world.map.GetBlockType(world.centerAxis.x, 79, world.centerAxis.z + 2));
        Assert.Single(portals.portalList);
        Assert.Equal(0, portals.ActivedPortalCount);

        // A Portal block from quick slot 1 goes into the gap, and the active count rising to 1
        // shows the frame now counts as finished.
        world.itemPackage.AddItem((int)BlockType.Portal, 1, -1);
        Click("/UIPlaying/ShortPackage/item1/imgBt");
        world.AddBlockAt(new Vector3(1.5f, 81.99f, 2.5f));
        Assert.Equal(1, portals.ActivedPortalCount);
        // A MissionPortal built with zeroed fields still reports 1/1, so its progress follows the
        // one active portal in the world.
        Assert.Equal("1/1", new MissionPortal("", 1, null, 0, 0, 0).GetProgress());

        Host.Pause(true);
        // Reloading the scene and waiting on the new World.instance shows that the active state
        // comes back from the save.
        Application.LoadLevel("game");
        WaitLoaded(World.instance);
        Assert.Equal(1, World.instance.portalController.ActivedPortalCount);

        // The reload made a new World, so the old reference is replaced before any blocks are
        // removed.
        world = World.instance;
        // Breaking the left post leaves the portal listed but inactive; removing the base then
        // drops it from the list.
        world.blockRemover.RemoveBlockAt(world.centerAxis.x - 1, 81, world.centerAxis.z + 2);
        Assert.Equal(0, world.portalController.ActivedPortalCount);
        world.blockRemover.RemoveBlockAt(world.centerAxis.x, 79, world.centerAxis.z + 2);
        Assert.Empty(world.portalController.portalList);
    }

    [Fact]
    public void ATapOnAPortalListsThePortalsAndEnteringAnotherMovesThePlayerOffTheMountThereWithItsChunks()
    {
        World world = Start();
        Frame(world, 40, 2);
        // The test floor spans only scene x -6..6, so the dirt gives the far base a block beneath
        // it.
        Set(world, 40, 78, 2, BlockType.Dirt);
        world.blockAdder.ChangeCurrentBlockType(BlockType.PortalBase);
        Assert.True(world.blockAdder.AddBlockAt(new Vector3(40.5f, 79.5f, 2.5f)));
        Frame(world, 0, 2);
        // The first of the two taps places a base at (0, 79, 2), and the second, on the finished
        // portal, opens the portal screen.
        Click("/UIPlaying/ShortPackage/item0/imgBt");
        Tap();
        Tap();
        Assert.True(GameSceneController.instance.uiPortal.gameObject.activeSelf);
        // The far portal at scene x 40 comes first in the list, named with its map coordinates.
        Assert.Equal(string.Format(GlobalStringManager.dict["portal_name"], world.centerAxis.x + 40, 79, world.centerAxis.z + 2), GameObject.Find("/UIPortal/Portals/portal0/txtName").GetComponent<UILabel>().text);
        Assert.NotNull(GameObject.Find("/UIPortal/Portals/portal1"));

        Click("/UIPortal/Portals/portal0/imgBack");
        EntityLiving horse = AnimalCreator.instance.Create(new AnimalCreateRequest(AnimalType.horse, world.player.pos, Quaternion.identity, 10f, -1));
        world.player.Mount(horse, false);
        Click("/UIPortal/imgPortalEnter");
        WaitLoaded(world);
        Assert.False(GameSceneController.instance.uiPortal.gameObject.activeSelf);
        Assert.False(world.player.isRiding);
        Assert.Equal(new Vector3(40.5f, 80f, 2.5f), world.player.pos);
        // The loaded chunk window starts four chunks before the arrival chunk; for map x 200, 200
        // >> 4 = 12, so chunkRectMinX is 8.
        Assert.Equal(((world.centerAxis.x + 40) >> 4) - 4, world.map.chunkRectMinX);
        Assert.Equal(BlockType.PortalBase, world.map.GetBlockType(world.centerAxis.x + 40, 79, world.centerAxis.z + 2));
    }

    /// <summary>
    /// A portal at (0, 79, 2), and its screen open on the Dungeon tab with the first dungeon
    /// selected.
    /// </summary>
    static World OpenDungeon()
    {
        World world = Start();
        Frame(world, 0, 2);
        Tap();
        Tap();
        Click("/UIPortal/tabDungeon");
        Click("/UIPortal/Portals/portal0/imgBack");
        return world;
    }

    static int Monsters()
    {
        // Counts in-use monsters other than EntityBoss, so the boss alone reads as zero.
        return AnimalCreator.instance.usingEntityTable.SelectMany(list => list).Count(e => e.livingType == EntityLivingType.Monster && !(e is EntityBoss));
    }

    [Fact]
    public void ADungeonTakesItsItemsTheBossPaysWhenItDiesAndTheExitPortalLeadsBack()
    {
        World world = OpenDungeon();
        // Entering the first dungeon takes two of the four, leaving the two asserted.
        world.itemPackage.AddItem(276, 4, -1);
        Click("/UIPortal/imgPortalEnter");
        WaitLoaded(world);
        Assert.True(world.isInBossStage);
        Assert.Equal(2, world.itemPackage.GetItemCount(276));
        // The private saveChunksInBossStage count from this first entry is compared on a second
        // entry, which must not change it.
        FieldInfo spawnChunks = typeof(Map).GetField("saveChunksInBossStage", BindingFlags.NonPublic | BindingFlags.Instance);
        int spawnChunkCount = ((System.Collections.IList)spawnChunks.GetValue(world.map)).Count;
        // At 24 maximum health, each 12-point hit removes half: one hit leaves the bar at 0.5, and
        // the second kills the boss.
        Assert.Equal(24f, world.boss.maxHealth);
        Assert.True(GameSceneController.instance.uiPlaying.bossHealthBar.gameObject.activeSelf);
        Vector3i feet = (Vector3i)world.player.pos + world.centerAxis;
        Assert.Equal(BlockType.PortalBase, world.map.GetBlockType(feet.x, feet.y - 1, feet.z));

        for (int frame = 0; frame < 900 && Monsters() == 0; frame++)
        {
            Host.Step();
        }
        Assert.True(Monsters() > 0);
        int coins = GlobalData.coins;
        world.boss.Transport(world.player.pos + new Vector3(0f, 0f, 1f));
        world.boss.OnDamage(DamageType.Entity, 12f);
        Assert.Equal(0.5f, GameSceneController.instance.uiPlaying.bossHealthBar.value, 2);
        world.boss.OnDamage(DamageType.Entity, 12f);
        // The 300 coins are paid at the moment of death, but item 271 is in the package only 60
        // frames later.
        Assert.Equal(coins + 300, GlobalData.coins);
        Host.Run(60);
        Assert.Equal(1, world.itemPackage.GetItemCount(271));
        // After unused creatures are recycled and 600 more frames pass, no monster spawns, so
        // spawning stops once the boss is dead.
        AnimalCreator.instance.RecycleAllUnused();
        Host.Run(600);
        Assert.Equal(0, Monsters());

        Program.Touch(new Vector2(600f, 300f), new Vector2(600f, 0f), 0.5f);
        Tap();
        Click("/UIPortal/Portals/portal0/imgBack");
        Click("/UIPortal/imgPortalEnter");
        WaitLoaded(world);
        Assert.False(world.isInBossStage);
        // Back outside, the player stands in the frame's opening above the base at (0, 79, 2).
        Assert.Equal(new Vector3(0.5f, 80f, 2.5f), world.player.pos);
        Assert.False(GameSceneController.instance.uiPlaying.bossHealthBar.gameObject.activeSelf);

        Tap();
        Click("/UIPortal/tabDungeon");
        Click("/UIPortal/Portals/portal0/imgBack");
        Click("/UIPortal/imgPortalEnter");
        WaitLoaded(world);
        Assert.Equal(spawnChunkCount, ((System.Collections.IList)spawnChunks.GetValue(world.map)).Count);
    }

    [Fact]
    public void ADungeonRefusesAPlayerWithoutItsItemsOrBelowItsLevel()
    {
        World world = OpenDungeon();
        world.itemPackage.AddItem(276, 1, -1);
        Click("/UIPortal/imgPortalEnter");
        // Only one of the two required items is held, so the refusal names the full requirement.
        Assert.Equal(string.Format(GlobalStringManager.dict["error_dungeon_items"], "coal x2"), Error());

        // The items for the second dungeon are now held, so only its level requirement can fail.
        world.itemPackage.AddItem(264, 3, -1);
        Click("/UIPortal/Portals/portal1/imgBack");
        Assert.Equal(string.Format(GlobalStringManager.dict["dungeon_requirement"], 10, "wool x3"), GameObject.Find("/UIPortal/txtPortalDescription").GetComponent<UILabel>().text);
        Click("/UIPortal/imgPortalEnter");
        Assert.Equal(string.Format(GlobalStringManager.dict["error_dungeon_level"], 10), Error());
        // A refused entry keeps the player outside, leaves the screen open and takes none of the
        // items.
        Assert.False(world.isInBossStage);
        Assert.True(GameSceneController.instance.uiPortal.gameObject.activeSelf);
        Assert.Equal(3, world.itemPackage.GetItemCount(264));
    }
}
