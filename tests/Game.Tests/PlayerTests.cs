/*
 * Drives the player through simulated touches, drags and held fingers, then checks blocks, the
 * hand, the package, health, hunger, markers and the revive screen. Start makes a new save, stands
 * the player on a known floor and turns the view down with a drag, so a centre tap hits the floor
 * cell two ahead; Set and Get convert scene x and z to map cells through centerAxis. Tap is a
 * zero-length touch at the screen centre, and Finger holds one touch phase for a number of frames,
 * stepping once per frame, to build holds and aimed releases. Dig is a 70-frame hold followed by
 * 40 steps so drops reach the package.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// The player through the touches a phone gives: walking, jumping and turning, placing, digging,
/// buckets, the hoe, markers and the compass, eating, falling and the revive screen.
/// </summary>
public class PlayerTests
{
    /// <summary>
    /// Screen centre: the point every tap and held finger uses, and what the view aims at.
    /// </summary>
    static readonly Vector2 Centre = new Vector2(400f, 240f);

    /// <summary>
    /// A new world with the player on a flat dirt floor (top at y 80, scene x and z -6..6) at scene
    /// (0.5, 80, 0.5), facing +z, turned by a drag to look 45 degrees down (at the top of cell
    /// (0, 79, 2)), holding count of item from hotbar slot 0.
    /// </summary>
    static World Start(string item = null, int count = 1)
    {
        TestWorld.NewSave("player-tests");
        World world = TestWorld.Load();
        TestWorld.StandOnFloor(world);
        // The upward drag on the right side tilts the view down; the tests' targets at (0, 79, 2)
        // and (0, 80, 2) depend on it.
        Program.Touch(new Vector2(600f, 300f), new Vector2(600f, 150f), 0.5f);
        if (item != null)
        {
            // The item id is the index of the first itemList entry with that name; an unknown name
            // gives -1.
            world.itemPackage.AddItem(Array.FindIndex(Item.itemList, i => i != null && i.name == item), count, -1);
            Select(0);
        }
        return world;
    }

    static void Select(int slot)
    {
        // The click's result is not asserted; the step lets the hand holder take the chosen slot.
        UICamera.Click(GameObject.Find("/UIPlaying/ShortPackage/item" + slot + "/imgBt"));
        Host.Step();
    }

    static void Set(World world, int x, int y, int z, BlockType type)
    {
        world.map.SetBlockType(x + world.centerAxis.x, y, z + world.centerAxis.z, type);
    }

    static BlockType Get(World world, int x, int y, int z)
    {
        return world.map.GetBlockType(x + world.centerAxis.x, y, z + world.centerAxis.z);
    }

    static void Tap()
    {
        Program.Touch(Centre, Centre, 0f);
    }

    static void Finger(TouchPhase phase, int frames = 1, float dx = 0f)
    {
        for (int frame = 0; frame < frames; frame++)
        {
            // One touch per frame, at Centre shifted by dx, then one step, so frames is the number
            // of steps the finger holds that phase.
            Host.SetTouches(new Touch { position = Centre + new Vector2(dx, 0f), phase = phase });
            Host.Step();
        }
    }

    [Fact]
    public void DragsWalkAndTurnAndTheJumpButtonClimbsABlock()
    {
        World world = Start();
        Program.Touch(new Vector2(120f, 100f), new Vector2(120f, 220f), 0.5f);
        // A vertical drag on the left walks forward along +z, staying grounded at y 80.
        Assert.True(world.player.pos.z > 1f && world.player.isGrounded && world.player.pos.y == 80f, "at " + world.player.pos);

        // A horizontal drag on the right turns the player to face +x, as the later walk shows.
        Program.Touch(new Vector2(450f, 300f), new Vector2(750f, 300f), 0.5f);
        // Fills x 3..6 at y 80 across the floor: a wall one block high ahead of the player.
        for (int z = -6; z <= 6; z++)
        {
            for (int x = 3; x <= 6; x++)
            {
                Set(world, x, 80, z, BlockType.Dirt);
            }
        }
        Program.Touch(new Vector2(120f, 100f), new Vector2(120f, 220f), 1f);
        // Walking stops the player's centre between 2.6 and 2.71, against the wall face at x 3.
        Assert.True(world.player.pos.x > 2.6f && world.player.pos.x < 2.71f && world.player.pos.y == 80f, "at " + world.player.pos);

        UICamera.Click(GameObject.Find("JumpButton"));
        Program.Touch(new Vector2(120f, 100f), new Vector2(120f, 220f), 1f);
        // After the jump button, the walk climbs onto the wall: x past 3, grounded at y 81.
        Assert.True(world.player.pos.x > 3f && world.player.pos.y == 81f && world.player.isGrounded, "at " + world.player.pos);
    }

    [Fact]
    public void ATapPlacesTheHeldBlockOnTheFaceTappedButNotWhereThePlayerStands()
    {
        World world = Start("Glass", 2);
        Tap();
        // The tap puts glass on top of the viewed dirt at (0, 80, 2), using one of the two.
        Assert.Equal(BlockType.Glass, Get(world, 0, 80, 2));
        Assert.Equal(1, world.handHolder.GetCurrentHoldItemCount());

        Program.Touch(new Vector2(600f, 300f), new Vector2(600f, 0f), 0.5f);
        Tap();
        // Looking further down aims at the player's own cell; placing there is refused and the
        // count stays 1.
        Assert.Equal(BlockType.Air, Get(world, 0, 80, 0));
        Assert.Equal(1, world.handHolder.GetCurrentHoldItemCount());
    }

    [Fact]
    public void AHoldDigsWithProgressAndTheDropFliesIntoThePackage()
    {
        World world = Start();
        DiggingProgress progress = GameSceneController.instance.diggingProgress;
        Finger(TouchPhase.Began);
        Finger(TouchPhase.Stationary, 20);
        // After 21 frames of holding, the progress bar shows, partly filled, and the block is
        // still there.
        Assert.True(progress.imgForeground.isVisible && progress.imgForeground.fillAmount > 0f && progress.imgForeground.fillAmount < 1f);
        Assert.Equal(BlockType.Dirt, Get(world, 0, 79, 2));

        Finger(TouchPhase.Stationary, 15);
        Finger(TouchPhase.Ended);
        // Fifteen more frames, 36 in all, break the block; releasing hides the bar.
        Assert.Equal(BlockType.Air, Get(world, 0, 79, 2));
        Assert.False(progress.imgForeground.isVisible);
        Host.Run(40);
        // 40 steps let the drop fly into the package.
        Assert.Equal(1, world.itemPackage.GetItemCount((int)BlockType.Dirt));
    }

    [Fact]
    public void ATapOnEitherHalfOfABedRefusesByDayAndSleepsToTheMorningAtNight()
    {
        World world = Start("BedFeet");
        Tap();
        Assert.Equal(BlockType.BedFeet, Get(world, 0, 80, 2));
        Tap();
        Assert.Equal(GlobalStringManager.dict["error_sleep_day"], GameSceneController.instance.uiMessage.bigErrorMessageEntry.description.text);
        // The first tap places the bed's foot; the second, by day, shows error_sleep_day and
        // leaves the time at 300.
        Assert.Equal(300, world.timeTicks);

        world.timeTicks = 900;
        // The clock and the day-night controller are both set to 900, so they agree that it is
        // night.
        DayNightCycleController.instance.SetTime(900);
        // Looking up onto the head.
        Program.Touch(new Vector2(600f, 190f), new Vector2(600f, 300f), 0.5f);
        Tap();
        Assert.True(world.timeTicks > 900);
        // Sleeping moves time past 900 and the sky is light again.
        Assert.False(DayNightCycleController.instance.IsSkyDark());
    }

    [Fact]
    public void ADugChestOrOvenTakesItsContentsSoANewOneThereIsEmpty()
    {
        World world = Start("Chest");
        world.itemPackage.AddItem(25, 3, -1);
        Tap();
        // The first tap places the chest and the second opens it; the chest used slot 0, so item
        // 25 is in bag slot 1.
        Tap();
        UICamera.Click(GameObject.Find("/UIChest/Bag/item1/imgBt"));
        UICamera.Click(GameObject.Find("/UIChest/Chest/item0/imgBt"));
        UICamera.Click(GameObject.Find("/UIChest/btClose"));
        // The chest, holding the three items, is dug and collected.
        Dig();
        Assert.Equal(BlockType.Air, Get(world, 0, 80, 2));
        Select(0);
        Tap();
        Tap();
        // Map cell of scene (0, 80, 2), where both chests stood.
        Vector3i pos = new Vector3i(world.centerAxis.x, 80, world.centerAxis.z + 2);
        Assert.Equal(BlockType.Chest, world.map.GetBlockType(pos.x, pos.y, pos.z));
        Assert.Equal(0, world.chestPackageController.GetChestPackage(world.map.GetChunk(pos.x >> 4, pos.z >> 4), pos).GetItemCount(25));
        // The new chest is empty, and the three items are not back in the bag either.
        Assert.Equal(0, world.itemPackage.GetItemCount(25));

        Set(world, 0, 80, 2, BlockType.Oven);
        world.itemConverterCtrl.GetConverter(pos).fuel = 80;
        world.blockRemover.RemoveBlockAt(pos.x, pos.y, pos.z);
        // An oven in the same cell holding 80 fuel loses it when removed through blockRemover.
        Assert.Equal(0, world.itemConverterCtrl.GetConverter(pos).fuel);
    }

    static void Dig()
    {
        Finger(TouchPhase.Began);
        // 70 frames is more than the 36 the dirt needed, so the block in view breaks.
        Finger(TouchPhase.Stationary, 70);
        Finger(TouchPhase.Ended);
        Host.Run(40);
    }

    [Fact]
    public void DiggingOneHalfOfABedOrADoorTakesTheOtherSoOneComesBack()
    {
        World world = Start("BedFeet");
        world.itemPackage.AddItem((int)BlockType.WoodDoor, 1, -1);
        Select(1);
        Tap();
        // Slot 1 holds the door; placing it on the floor puts its top half at y 81.
        Assert.Equal(BlockType.WoodDoorTop, Get(world, 0, 81, 2));
        Dig();
        Assert.Equal(BlockType.Air, Get(world, 0, 81, 2));
        // Digging the top takes the whole door, and one door comes back to the bag.
        Assert.Equal(1, world.itemPackage.GetItemCount((int)BlockType.WoodDoor));

        Select(0);
        Tap();
        // The bed's head goes one cell ahead of its foot: (0, 80, 3).
        Assert.Equal(BlockType.BedHead, Get(world, 0, 80, 3));
        Dig();
        Assert.Equal(BlockType.Air, Get(world, 0, 80, 3));
        // Digging the head also took the foot; this tap places the bed again from the item that
        // came back.
        Tap();
        // Looking up onto the head.
        Program.Touch(new Vector2(600f, 190f), new Vector2(600f, 300f), 0.5f);
        Dig();
        // Digging the head this time removes the foot at (0, 80, 2) as well.
        Assert.Equal(BlockType.Air, Get(world, 0, 80, 2));
        // The head's drop lies beyond the reach that draws it in.
        world.player.Transport(new Vector3(0.5f, 80f, 2.5f));
        Host.Run(40);
        // Once the player stands there, one bed is collected.
        Assert.Equal(1, world.itemPackage.GetItemCount((int)BlockType.BedFeet));
    }

    [Fact]
    public void RefusedPlacementsLeaveTheWaterAndTheTopOfTheWorldAlone()
    {
        World world = Start("BedFeet");
        Set(world, 0, 80, 2, BlockType.Water);
        Set(world, 0, 80, 3, BlockType.Dirt);
        Tap();
        Assert.Equal(BlockType.Water, Get(world, 0, 80, 2));
        // A bed aimed at water with dirt behind it is refused: the water stays and the bed is
        // kept.
        Assert.Equal(1, world.handHolder.GetCurrentHoldItemCount());

        world.itemPackage.AddItem((int)BlockType.WoodDoor, 1, -1);
        Select(1);
        Set(world, 0, 126, 2, BlockType.Dirt);
        world.AddBlockAt(new Vector3(0.5f, 126.99f, 2.5f));
        // A door on dirt at y 126 would need cells 127 and above; it is refused, and the door is
        // kept.
        Assert.Equal(BlockType.Air, Get(world, 0, 127, 2));
        Assert.Equal(1, world.handHolder.GetCurrentHoldItemCount());
    }

    [Fact]
    public void AnEmptyBucketScoopsSettledWaterAndTheWaterBucketPoursIt()
    {
        World world = Start("emptyBucket");
        Set(world, 0, 79, 2, BlockType.Water);
        Tap();
        Assert.Equal(Item.waterBucket.id, world.handHolder.currentHoldItemId);
        // Scooping the water leaves air and swaps the hand to the water bucket.
        Assert.Equal(BlockType.Air, Get(world, 0, 79, 2));

        Tap();
        // Pouring places still water and gives back the empty bucket.
        Assert.Equal(BlockType.WaterStill, Get(world, 0, 79, 2));
        Assert.Equal(Item.emptyBucket.id, world.handHolder.currentHoldItemId);
    }

    [Fact]
    public void AHoeTurnsDirtIntoFarmland()
    {
        World world = Start("hoe");
        Tap();
        // Tapping the dirt in view with the hoe turns it into farmland.
        Assert.Equal(BlockType.FarmLand, Get(world, 0, 79, 2));
    }

    [Fact]
    public void AMarkerShowsWhereTappedTheCompassPointsAtItAndNoneGoesInABossStage()
    {
        World world = Start("indicator");
        world.itemPackage.AddItem(Item.compass.id, 1, -1);
        world.itemPackage.AddItem(Item.indicatorRed.id, 1, -1);
        Tap();
        Indicator green = IndicatorManager.instance.indicatorList[0];
        Assert.True(green.isActived && green.gameObject.activeSelf);
        // The first marker is active at height 2.1, to one decimal.
        Assert.Equal(2.1f, green.position.y, 1);
        // The spawn point's x is the centre cell's middle, centerAxis.x + 0.5.
        Assert.Equal(world.centerAxis.x + 0.5f, world.worldPlayerSpawnPosition.x, 1);

        Select(1);
        Program.Touch(new Vector2(450f, 300f), new Vector2(750f, 300f), 0.5f);
        Compass compass = IndicatorManager.instance.compass;
        // With the compass held and the player turned to +x, only the first marker's pointer is
        // shown, at 90 degrees.
        Assert.True(compass.gameObject.activeSelf && compass.imgIndicator[0].enabled && !compass.imgIndicator[1].enabled);
        Assert.Equal(90f, compass.trIndicatorList[0].localEulerAngles.z, 0);

        world.isInBossStage = true;
        Select(2);
        Tap();
        Assert.False(IndicatorManager.instance.indicatorList[1].isActived);
        // In a boss stage the red marker is refused with error_landmark.
        Assert.Equal(GlobalStringManager.dict["error_landmark"], GameSceneController.instance.uiMessage.bigErrorMessageEntry.description.text);
    }

    [Fact]
    public void AHoldEatsFoodAndHungerGoesDownOverTime()
    {
        World world = Start("bread", 2);
        world.player.hungerController.hunger = 10f;
        Program.Touch(Centre, Centre, 1.5f);
        // Holding for 1.5 s eats one bread: hunger goes from 10 to 15, one bread left.
        Assert.Equal(15f, world.player.hungerController.hunger);
        Assert.Equal(1, world.handHolder.GetCurrentHoldItemCount());

        Host.Run(61, 1f);
        // 61 one-second steps lower hunger by exactly 1.
        Assert.Equal(14f, world.player.hungerController.hunger);
    }

    [Fact]
    public void ABowDrawsWhileTheFingerAimsAndShootsWhenLifted()
    {
        World world = Start("bow");
        PlayerAnimationController hand = world.handHolder.animationController;
        Finger(TouchPhase.Began);
        Finger(TouchPhase.Stationary, 15);
        Finger(TouchPhase.Moved, 1, 100f);
        Assert.Equal(30f, world.player.transform.eulerAngles.y, 0);
        // Moving the finger 100 pixels while drawing turns the player to yaw 30, and the draw
        // keeps playing.
        Assert.True(hand.animRightHand.IsPlaying("handHolderDraw") && hand.DrawAnimationTime > 0f);

        Finger(TouchPhase.Ended, 1, 100f);
        Assert.False(hand.animRightHand.IsPlaying("handHolderDraw"));
        // Lifting the finger ends the draw and plays the fire animation.
        Assert.True(hand.animLeftHand.IsPlaying("handHolderFire"));
    }

    [Fact]
    public void UnderWaterTheBreathLastsTenSecondsThenDrowningHurts()
    {
        World world = Start();
        Set(world, 0, 80, 0, BlockType.Water);
        // Water in both the player's cells, feet and head, puts the player under water.
        Set(world, 0, 81, 0, BlockType.Water);
        Host.Run(10, 1f);
        Assert.Equal(20f, world.player.health);
        Host.Run(2, 1f);
        // Health stays at 20 for the first 10 seconds, then two more seconds cost 2.
        Assert.Equal(18f, world.player.health);
    }

    [Fact]
    public void AFallHurtsByItsHeightAndAtNoHealthTheReviveScreenBringsThePlayerBack()
    {
        World world = Start();
        // Dirt fills y 80..89 at (0, 0): a pillar with its top at 90.
        for (int y = 80; y < 90; y++)
        {
            Set(world, 0, y, 0, BlockType.Dirt);
        }
        world.player.Transport(new Vector3(0.5f, 90f, 0.5f));
        Host.Run(10);
        Program.Touch(new Vector2(120f, 100f), new Vector2(120f, 220f), 1f);
        Host.Run(30);
        // Walking off the pillar and falling to the floor leaves 13 health.
        Assert.Equal(13f, world.player.health, 1);
        Assert.False(GameSceneController.instance.uiRevive.activeSelf);

        world.player.Transport(new Vector3(4.5f, 100f, 0.5f));
        Set(world, 4, 99, 0, BlockType.Dirt);
        Host.Run(5);
        Program.Touch(new Vector2(120f, 100f), new Vector2(120f, 220f), 1f);
        Host.Run(60);
        Assert.True(world.player.IsDead);
        // A longer drop from y 100 kills, and the revive screen opens.
        Assert.True(GameSceneController.instance.uiRevive.activeSelf);

        UICamera.Click(GameObject.Find("btRevive"));
        // Reviving brings the player back and closes the screen.
        Assert.False(world.player.IsDead || GameSceneController.instance.uiRevive.activeSelf);
    }
}
