/*
 * Drives the game scene's package screens by clicking UI objects found by hierarchy path and by
 * calling a block's OnHit as a tap would, then checks the item package, the hand holder,
 * converters, chest packages and the equip model. LoadGame either starts a new save or reloads the
 * one the last Host.Pause(true) wrote, so a test can pause, reload and check what was kept. Place
 * and Tap work in map coordinates and subtract centerAxis only where OnHit wants a box in scene
 * coordinates. Each click and tap steps once so its effects are visible to the next assertion.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The package screens as the game scene holds them: quick slots, backpack tabs, crafting, the oven,
/// the chest and the armour, driven by clicks and by the block taps that the hand states make.
/// </summary>
public class PackageScreenTests
{
    /// <summary>
    /// With newSave false the world comes from the last pause's save; World.instance is the world
    /// Load made current.
    /// </summary>
    static World LoadGame(bool newSave = true)
    {
        if (newSave)
        {
            TestWorld.NewSave("package-tests");
        }
        TestWorld.Load();
        Host.Step();
        return World.instance;
    }

    static void Click(string path)
    {
        GameObject target = GameObject.Find(path);
        // Only the target's existence is asserted here; the click's result is ignored.
        Assert.True(target != null, path);
        UICamera.Click(target);
        Host.Step();
    }

    /// <summary>
    /// Puts the block two cells east of the player and returns its world position.
    /// </summary>
    static Vector3i Place(World world, BlockType type)
    {
        // The cast player position plus centerAxis is the player's map cell; adding (2, 0, 0) puts
        // the block at foot height two cells along +x.
        Vector3i pos = (Vector3i)world.player.pos + world.centerAxis + new Vector3i(2, 0, 0);
        world.map.SetBlockType(pos.x, pos.y, pos.z, type);
        return pos;
    }

    /// <summary>
    /// Taps the block as the hand states do: its OnHit with its box in scene coordinates.
    /// </summary>
    static void Tap(World world, Vector3i pos)
    {
        Vector3i scene = pos - world.centerAxis;
        // OnHit is given the block's unit box in scene coordinates; a true result is required, so
        // a block that ignores the tap fails the test.
        Assert.True(world.map.GetBlock(pos.x, pos.y, pos.z).OnHit(AABB.NewAABB(scene.x, scene.y, scene.z, scene.x + 1, scene.y + 1, scene.z + 1)));
        Host.Step();
    }

    [Fact]
    public void SelectingAQuickSlotPutsItsItemInTheHand()
    {
        World world = LoadGame();
        // Slots fill in AddItem order: item 25 in slot 0 and 265 in slot 1, as the clicks below
        // show.
        world.itemPackage.AddItem(25, 3, -1);
        world.itemPackage.AddItem(265, 1, 60);
        Host.Step();

        Click("/UIPlaying/ShortPackage/item1/imgBt");
        Assert.Equal(265, world.handHolder.currentHoldItemId);
        Click("/UIPlaying/ShortPackage/item0/imgBt");
        Assert.Equal(25, world.handHolder.currentHoldItemId);
        // Slot 0's button shows the item's sprite name.
        Assert.Equal("Wood", GameObject.Find("/UIPlaying/ShortPackage/item0/imgBt").GetComponent<UISprite>().spriteName);

        // The held stack goes into a chest slot: the hand follows the slot, which is now empty.
        world.itemPackage.itemEntrys[0] = new ItemPackageEntry(-1, 0, -1);
        // The hand follows the emptied slot only after a step.
        Host.Step();
        Assert.Equal(-1, world.handHolder.currentHoldItemId);
    }

    [Fact]
    public void PackageButtonOpensTheBackpackAndTheTabsSwitch()
    {
        World world = LoadGame();
        Click("/UIPlaying/btPackage");
        // The backpack opens on its equip tab.
        Assert.True(GameSceneController.instance.uiPackage.gameObject.activeSelf);
        Assert.True(GameObject.Find("/UIPackage/TabEquip") != null);

        Click("/UIPackage/Tabs/tabCrafting");
        // GameObject.Find returns only active objects, so the equip tab is now inactive; the
        // chosen tab's button is disabled while it is shown.
        Assert.Null(GameObject.Find("/UIPackage/TabEquip"));
        Assert.NotNull(GameObject.Find("/UIPackage/TabCrafting/Recipes/craft0"));
        Assert.False(GameObject.Find("/UIPackage/Tabs/tabCrafting").GetComponent<UIButton>().isEnabled);
        Click("/UIPackage/Tabs/tabMount");
        Assert.True(GameSceneController.instance.uiPackage.uiTabMount.gameObject.activeInHierarchy);

        Click("/UIPackage/btClose");
        Assert.False(GameSceneController.instance.uiPackage.gameObject.activeSelf);
        Click("/UIPlaying/btPackage");
        // Reopening the package returns to the last tab, mount, rather than equip.
        Assert.NotNull(GameObject.Find("/UIPackage/TabMount"));
    }

    [Fact]
    public void RecipeCraftsOnlyWithItsMaterials()
    {
        World world = LoadGame();
        world.itemPackage.AddItem(25, 1, -1);
        Click("/UIPlaying/btPackage");
        Click("/UIPackage/Tabs/tabCrafting");

        Click("/UIPackage/TabCrafting/Recipes/craft0/imgBt");
        Assert.Equal(0, world.itemPackage.GetItemCount(25));
        Assert.Equal(4, world.itemPackage.GetItemCount(27));
        // The one item 25 became 4 of item 27, and the achievement manager counts all 4 as
        // crafted.
        Assert.Equal(4, GlobalData.achievementManager.GetCraftItemCount(27));

        // Torches need coal too: nothing is taken or made.
        Click("/UIPackage/TabCrafting/Recipes/craft1/imgBt");
        Assert.Equal(0, world.itemPackage.GetItemCount(37));
        // A failed recipe changes neither the bag nor what earlier crafts made.
        Assert.Equal(4, world.itemPackage.GetItemCount(27));
    }

    [Fact]
    public void OvenWithFuelCooksOverTicksAndKeepsItAcrossASave()
    {
        World world = LoadGame();
        world.itemPackage.AddItem(274, 2, -1);
        world.itemPackage.AddItem(276, 1, -1);
        Vector3i pos = Place(world, BlockType.Oven);
        // Placed, its chunk is saved on the pause.
        world.map.GetChunk(pos.x >> 4, pos.z >> 4).isBlockDirty = true;
        // With no fuel in the oven, opening it also shows the fuel dialog.
        Tap(world, pos);
        NewUIConverter oven = GameSceneController.instance.uiConverter;
        Assert.True(oven.dialogFuel.activeSelf);

        Click("/UIConverter/Recipes/craft3/imgBt");
        // Each click queues one cooking of 274, using both.
        Click("/UIConverter/Recipes/craft3/imgBt");
        Assert.Equal(0, world.itemPackage.GetItemCount(274));
        // GetFuelEntry(276) is the first entry, the one the fuel0 button stands for.
        Assert.Same(oven.GetFuelEntry(276), oven.fuelEntrys[0]);
        Click("/UIConverter/DialogFuel/fuel0/imgBt");
        Assert.Equal(0, world.itemPackage.GetItemCount(276));
        Click("/UIConverter/DialogFuel/background");
        // Tapping the dialog's background closes it.
        Assert.False(oven.dialogFuel.activeSelf);

        ItemConverterController.Converter converter = world.itemConverterCtrl.GetConverter(pos);
        Assert.Equal(0, converter.finished);
        // The run lasts 30 × (CONVERT_TICKS + 1) steps, which finishes one item and not the
        // second.
        Host.Run(30 * (ItemConverterController.CONVERT_TICKS + 1));
        Assert.Equal(1, converter.finished);
        Click("/UIConverter/queue1/imgBt");
        // Clicking queue1 gives nothing yet: no item 275 comes out.
        Assert.Equal(0, world.itemPackage.GetItemCount(275));
        Host.Pause(true);

        world = LoadGame(false);
        converter = world.itemConverterCtrl.GetConverter(pos);
        // The queue still holds recipe 3 twice after the reload.
        Assert.Equal(new[] { 3, 3 }, converter.queue.ToArray());
        // Fuel left is 80 minus one full conversion and the current progress; with CONVERT_TICKS
        // 10 and progress 4 it would be 66.
        Assert.Equal(80 - ItemConverterController.CONVERT_TICKS - converter.progress, converter.fuel);
        Tap(world, pos);
        // With fuel stored, opening the oven skips the fuel dialog.
        Assert.False(GameSceneController.instance.uiConverter.dialogFuel.activeSelf);
        Click("/UIConverter/queue0/imgBt");
        Assert.Equal(1, world.itemPackage.GetItemCount(275));
        // Taking the finished item from queue0 gives one 275 and leaves one entry queued.
        Assert.Single(converter.queue);
    }

    [Fact]
    public void ChestSwapsAnItemWithTheBagAndKeepsItAcrossASave()
    {
        World world = LoadGame();
        world.itemPackage.AddItem(25, 3, -1);
        Vector3i pos = Place(world, BlockType.Chest);
        Tap(world, pos);
        Assert.True(GameSceneController.instance.uiChest.gameObject.activeSelf);
        Host.Step();

        Click("/UIChest/Bag/item0/imgBt");
        // A bag slot followed by a chest slot moves the whole stack of three into chest slot 4.
        Click("/UIChest/Chest/item4/imgBt");
        Chunk chunk = world.map.GetChunk(pos.x >> 4, pos.z >> 4);
        Assert.Equal(25, world.chestPackageController.GetChestPackage(chunk, pos).itemEntrys[4].id);
        Assert.Equal(0, world.itemPackage.GetItemCount(25));
        // The chunk is marked dirty, so the chest's contents are saved with it.
        Assert.True(chunk.isBlockDirty);

        // The slot left behind is empty and takes the next item.
        world.itemPackage.AddItem(276, 1, -1);
        // The new item takes bag slot 0, which the move emptied.
        Assert.Equal(276, world.itemPackage.itemEntrys[0].id);
        Click("/UIChest/btClose");
        Assert.False(GameSceneController.instance.uiChest.gameObject.activeSelf);
        Host.Pause(true);

        world = LoadGame(false);
        chunk = world.map.GetChunk(pos.x >> 4, pos.z >> 4);
        // All three items are in the chest after the reload.
        Assert.Equal(3, world.chestPackageController.GetChestPackage(chunk, pos).GetItemCount(25));
    }

    [Fact]
    public void WearingArmourDressesTheModelAndTheSaveKeepsIt()
    {
        World world = LoadGame();
        world.itemPackage.AddItem(25, 1, -1);
        world.itemPackage.AddItem(277, 1, 80);
        Click("/UIPlaying/btPackage");
        EquipMaterialController model = GameSceneController.instance.uiPackage.uiTabEquip.equipMaterialController;
        // The chestplate renderer starts hidden.
        Assert.False(model.chestplateRenderer[0].enabled);

        Click("/UIPackage/TabEquip/Bag/item0/imgBt");
        // Item 25 is not armour: clicking it leaves it in bag slot 0.
        Assert.Equal(25, world.itemPackage.itemEntrys[0].id);
        Click("/UIPackage/TabEquip/Bag/item1/imgBt");
        // Wearing item 277 shows the chestplate with equipMaterial[1], switches the body to
        // mainMaterial[1] and takes it from the bag.
        Assert.True(model.chestplateRenderer[0].enabled);
        Assert.Same(model.equipMaterial[1], model.chestplateRenderer[0].sharedMaterial);
        Assert.Same(model.mainMaterial[1], model.bodyRenderer[0].sharedMaterial);
        Assert.Equal(0, world.itemPackage.GetItemCount(277));
        model.ChangeMaterial(2, ItemMaterial.Leather_Armor);
        // Leather_Armor on equip slot 2 gives the shoes the same equipMaterial[1] as the worn
        // chestplate.
        Assert.Same(model.equipMaterial[1], model.shoesRenderer[0].sharedMaterial);

        Host.Pause(true);
        world = LoadGame(false);
        Click("/UIPlaying/btPackage");
        model = GameSceneController.instance.uiPackage.uiTabEquip.equipMaterialController;
        // The worn chestplate is restored from the save.
        Assert.Same(model.equipMaterial[1], model.chestplateRenderer[0].sharedMaterial);
        Click("/UIPackage/TabEquip/equip1/imgBt");
        Assert.Equal(1, world.itemPackage.GetItemCount(277));
        // Clicking the worn slot puts the item back in the bag and hides the chestplate.
        Assert.False(model.chestplateRenderer[0].enabled);
    }
}
