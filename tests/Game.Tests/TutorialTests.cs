/*
 * Plays the basic tutorial world from the loading scene through the main menu, one step at a time.
 * Launch makes a fresh offline save, clicks into the tutorial, and then steps up to 300 frames
 * until World.instance exists and has loaded. Click fails with the object's name when UICamera
 * refuses the click. Tap aims at the screen centre or at the screen projection of a map point.
 * Shows requires exactly one active tutorial message, with the text for the given key. Each action
 * is followed by a check that the step either stayed where it was or moved on.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The tutorial world, entered from the main menu's basic tutorial: its steps in turn, each showing
/// its message and done only by its action, and the skip button.
/// </summary>
public class TutorialTests
{
    static World Launch()
    {
        TestWorld.NewSave("tutorial-tests");
        GlobalData.isOnline = false;
        Scenes.Register();
        Application.LoadLevel("loading");
        Host.Run(2);
        Click("imgTutotial");
        Click("btBasicTutorial");
        for (int frame = 0; frame < 300 && (World.instance == null || !World.instance.isLoaded); frame++)
        {
            Host.Step();
        }
        Host.Step();
        return World.instance;
    }

    static void Click(string name)
    {
        Assert.True(UICamera.Click(GameObject.Find(name)), name);
        Host.Step();
    }

    static void Drag(float x1, float y1, float x2, float y2)
    {
        Program.Touch(new Vector2(x1, y1), new Vector2(x2, y2), 0.5f);
    }

    /// <summary>
    /// A tap where the world point shows on the screen (the centre by default), and a frame for the
    /// step to see it.
    /// </summary>
    static void Tap(float x = float.NaN, float y = 0f, float z = 0f)
    {
        // Subtracting centerAxis turns the map point into the scene position the camera projects;
        // NaN for x means no point was given, so the centre is used.
        Vector2 point = float.IsNaN(x) ? new Vector2(400f, 240f) : Camera.main.WorldToScreenPoint(new Vector3(x, y, z) - (Vector3)World.instance.centerAxis);
        Program.Touch(point, point, 0f);
        Host.Step();
    }

    /// <summary>
    /// The step on now shows the message of the key.
    /// </summary>
    static void Shows(string key)
    {
        // Single fails unless exactly one tutorial message entry is active.
        Assert.Equal(GlobalStringManager.dict[key], GameSceneController.instance.uiMessage.tutorialMessageEntryList.Single(e => e.gameObject.activeSelf).description.text);
    }

    [Fact]
    public void EachStepShowsItsMessageAndGoesOnOnlyWhenItsActionIsDone()
    {
        World world = Launch();
        TutorialManager tutorial = TutorialManager.instance;
        // The tutorial save starts with five wheat and the player at height 33.
        Assert.Equal(5, world.itemPackage.GetItemCount((int)BlockType.Wheat));
        Assert.Equal(33f, world.player.pos.y);
        Shows("tutorial_change_view");
        Assert.True(tutorial.objBlackMask.activeSelf && tutorial.trTutorialPanel.animation.IsPlaying("tutorialSwipe"));
        // The first drag leaves the step where it is; only the drag back completes it and hides
        // the black mask.
        Drag(400f, 300f, 580f, 300f);
        Shows("tutorial_change_view");
        Drag(580f, 300f, 400f, 300f);
        Shows("tutorial_open_package");
        Assert.False(tutorial.objBlackMask.activeSelf);

        Click("btPackage");
        Shows("tutorial_select_craft");
        Click("/UIPackage/Tabs/tabCrafting");
        // The first recipe leaves four planks in the package.
        Click("/UIPackage/TabCrafting/Recipes/craft0/imgBt");
        Shows("tutorial_open_mount");
        Assert.Equal(4, world.itemPackage.GetItemCount((int)BlockType.Planks));
        Click("/UIPackage/Tabs/tabMount");
        Shows("tutorial_select_feed");
        Click("btFeed");
        Click("/UIPackage/TabMount/DialogFeed/FeedList/feed0/imgBt");
        Shows("tutorial_select_oven");

        Click("/UIPackage/btClose");
        // Slot 3 is the wrong choice at this step, so the message stays until slot 1 is chosen.
        Click("/UIPlaying/ShortPackage/item3/imgBt");
        Shows("tutorial_select_oven");
        Click("/UIPlaying/ShortPackage/item1/imgBt");
        Shows("tutorial_place_oven");
        // These drags turn the view onto map cell (61, 33, 63), where the centre tap places the
        // oven.
        Drag(400f, 300f, 340f, 300f);
        Drag(600f, 300f, 600f, 150f);
        Drag(400f, 300f, 300f, 300f);
        Tap();
        Assert.Equal(BlockType.Oven, world.map.GetBlockType(61, 33, 63));
        Shows("tutorial_select_hoe");
        Click("/UIPlaying/ShortPackage/item2/imgBt");
        Shows("tutorial_plough");
        Drag(300f, 300f, 500f, 300f);
        Tap();
        Shows("tutorial_select_wheat");
        Click("/UIPlaying/ShortPackage/item3/imgBt");
        Shows("tutorial_place_wheat");
        Tap();
        Assert.Equal(BlockType.Wheat, world.map.GetBlockType(63, 33, 63));

        Shows("tutorial_open_oven");
        Drag(500f, 300f, 300f, 300f);
        Tap();
        Shows("tutorial_select_fuel");
        // Clicking the fuel dialog's background leaves the dialog open.
        Click("/UIConverter/DialogFuel/background");
        Assert.True(GameSceneController.instance.uiConverter.dialogFuel.activeSelf);
        Click("/UIConverter/DialogFuel/fuel0/imgBt");
        Shows("tutorial_select_in_oven");
        Click("/UIConverter/Recipes/craft2/imgBt");
        Shows("tutorial_oven_wait");
        // After 330 frames the oven has finished, and taking from the first queue slot yields one
        // item 273.
        Host.Run(330);
        Shows("tutorial_select_product");
        Click("/UIConverter/queue0/imgBt");
        Assert.Equal(1, world.itemPackage.GetItemCount(273));

        Shows("tutorial_select_portal");
        Click("/UIConverter/btClose");
        Click("/UIPlaying/ShortPackage/item4/imgBt");
        Shows("tutorial_portal_complete");
        // The hint frame appears at (63, 35, 66); a tap on the cell (64, 33, 65) off the hint
        // places nothing and shows error_wrong_place.
        Assert.Equal(BlockType.HintPortal, world.map.GetBlockType(63, 35, 66));
        Drag(300f, 300f, 400f, 300f);
        Drag(600f, 150f, 600f, 300f);
        Tap(64.5f, 33f, 65.5f);
        Assert.Equal(BlockType.Air, world.map.GetBlockType(64, 33, 65));
        Assert.Equal(GlobalStringManager.dict["error_wrong_place"], GameSceneController.instance.uiMessage.bigErrorMessageEntry.description.text);
        // For the posts at x 61 and 63, the loop taps y 33 and 34, jumps, and taps y 35 twelve
        // frames later, building each post three high.
        foreach (int x in new[] { 61, 63 })
        {
            Tap(x + 0.5f, 33f, 66.5f);
            Tap(x + 0.5f, 34f, 66.5f);
            Click("JumpButton");
            Host.Run(12);
            Tap(x + 0.5f, 35f, 66.5f);
            Host.Run(30);
        }
        Shows("tutorial_portal_complete");
        // The tap at the top places the lintel at (62, 35, 66) and finishes the frame.
        Tap(63f, 35.5f, 66.5f);
        Assert.Equal(BlockType.Portal, world.map.GetBlockType(62, 35, 66));
        Shows("tutorial_select_portal_base");
        Click("/UIPlaying/ShortPackage/item5/imgBt");
        Shows("tutorial_portal_core_complete");
        Assert.Equal(BlockType.HintPortalBase, world.map.GetBlockType(62, 32, 66));
        // The base goes into the hinted cell at (62, 32, 66).
        Tap(62.5f, 32.8f, 67f);
        Assert.Equal(BlockType.PortalBase, world.map.GetBlockType(62, 32, 66));

        Shows("tutorial_open_portal");
        Tap(61.5f, 34.5f, 66f);
        Shows("tutorial_portal_select");
        Click("/UIPortal/Portals/portal0/imgBack");
        Shows("tutorial_portal_transport");
        // Entering the listed portal ends the tutorial: 40 frames later the main scene is loaded
        // and isTutorial is false.
        Click("/UIPortal/imgPortalEnter");
        Host.Run(40);
        Assert.Equal("main", Application.loadedLevelName);
        Assert.False(GlobalData.isTutorial);
    }

    [Fact]
    public void DyingInTheTutorialRevivesAtTheTutorialSpawn()
    {
        World world = Launch();
        // 100 fall damage kills the player; after the revive and 60 frames, the map position
        // equals worldTutorialPlayerSpawnPosition.
        world.player.OnDamage(DamageType.Fall, 100f);
        Click("btRevive");
        Host.Run(60);
        Assert.Equal(world.worldTutorialPlayerSpawnPosition, world.player.pos + (Vector3)world.centerAxis);
        Assert.False(world.player.IsDead);
    }

    [Fact]
    public void SkippingLeavesTheTutorialForTheMainMenu()
    {
        Launch();
        // The skip button is shown from the start and leads straight to the main scene.
        Assert.True(TutorialManager.instance.btSkip.activeSelf);
        Click("btSkip");
        Host.Run(2);
        Assert.Equal("main", Application.loadedLevelName);
        Assert.False(GlobalData.isTutorial);
    }
}
