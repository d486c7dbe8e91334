// The scenes Unity's scene files would hold, built in code, and the screen listing.
using System;
using System.Linq;
using UnityEngine;

public static class Scenes
{
    public const string First = "loading";

    public static void Register()
    {
        Host.RegisterScene("astar", BuildAStar);
        Host.RegisterScene("loading", BuildLoading);
        Host.RegisterScene("main", BuildMain);
        Host.RegisterScene("interlude", BuildInterlude);
        Host.RegisterScene("game", BuildGame);
    }

    /// <summary>
    /// The kinds that the biomes' monster tables name.
    /// </summary>
    static readonly AnimalType[] Monsters = { AnimalType.hag, AnimalType.mummy, AnimalType.wolf, AnimalType.snowman, AnimalType.spider,
        AnimalType.vampire, AnimalType.werewolf, AnimalType.skeleton, AnimalType.pumpkin };

    static T Add<T>(string name, Component parent = null) where T : Component
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.parent = parent.transform;
        }
        return go.AddComponent<T>();
    }

    static UILabel Label(string name, Component parent, string text = "")
    {
        UILabel label = Add<UILabel>(name, parent);
        label.text = text;
        return label;
    }

    static void BuildAStar()
    {
        GameObject tests = new GameObject("AStarTests");
        tests.AddComponent<TestAStar2D>();
        tests.AddComponent<TestAStar3D>();
    }

    static void BuildLoading()
    {
        Add<LoadingSceneController>("LoadingSceneController").uiRoot = Add<UIRoot>("UI Root");
    }

    static void BuildMain()
    {
        MainUIController main = Add<MainUIController>("MainUIController");
        main.txtCoins = Label("txtCoins", main);
        main.txtGems = Label("txtGems", main);
        main.uiQuit = Add<UIQuit>("UIQuit", main);
        main.uiQuit.gameObject.SetActive(false);
    }

    static void BuildInterlude()
    {
        InterludeController interlude = Add<InterludeController>("InterludeController");
        interlude.uiRoot = Add<UIRoot>("UI Root");
        interlude.progressBar = Add<UISlider>("ProgressBar", interlude.uiRoot);
        interlude.txtTips = Label("txtTips", interlude.uiRoot);
    }

    /// <summary>
    /// The game scene: the singletons, the UI panels that GameSceneController points at, the
    /// player with camera and hand, the world with its chunk prefab, and the animal prototypes.
    /// </summary>
    public static void BuildGame()
    {
        Camera camera = Add<Camera>("Main Camera");
        camera.gameObject.tag = "MainCamera";
        BlockMaterialController materials = Add<BlockMaterialController>("BlockMaterialController");
        for (int i = 0; i < materials.materials.Length; i++)
        {
            materials.materials[i] = new Material(Shader.Find("Chunk"));
        }
        Add<TimeManager>("TimeManager");
        DayNightCycleController dayNight = Add<DayNightCycleController>("DayNightCycleController");
        dayNight.sun = Add<MeshRenderer>("Sun", dayNight).transform;
        dayNight.moon = Add<MeshRenderer>("Moon", dayNight).transform;
        Add<AudioManager>("AudioManager");
        Add<ChunkProvider>("ChunkProvider");
        ParticleController particles = Add<ParticleController>("ParticleController");
        particles.prefabList = new GameObject[ParticleController.ParticleCount];
        for (int i = 0; i < particles.prefabList.Length; i++)
        {
            particles.prefabList[i] = Host.MakePrefab(((ParticleType)i).ToString());
            particles.prefabList[i].AddComponent<ParticleSystem>();
        }
        Add<IndicatorManager>("IndicatorManager").indicatorList = new Indicator[0];
        Add<AnimalCreator>("AnimalCreator");
        EntityFactory factory = Add<EntityFactory>("EntityFactory");
        factory.entityList = new Entity[(int)AnimalType.NULL_END];
        for (AnimalType type = AnimalType.alpaca; type < AnimalType.NULL_END; type++)
        {
            EntityLiving prototype = Host.MakePrefab(type.ToString()).AddComponent<EntityLiving>();
            prototype.animalType = type;
            prototype.livingType = Array.IndexOf(Monsters, type) >= 0 ? EntityLivingType.Monster : EntityLivingType.Animal;
            factory.entityList[(int)type] = prototype;
        }
        Add<ProjectileFactory>("ProjectileFactory");
        Add<FallObjectController>("FallObjectController");
        Add<TutorialManager>("TutorialManager");

        GameSceneController scene = Add<GameSceneController>("GameSceneController");
        UIMessage message = Add<UIMessage>("UIMessage");
        UIMessageEntry entry = Add<UIMessageEntry>("MessageEntry", message);
        entry.description = Label("txtMessage", entry);
        entry.zoomAnimation = new UIAnimationZoom { target = entry.transform };
        entry.translateAnimation = new UIAnimationTranslate { target = entry.transform };
        message.messageEntryList = new UIMessageEntry[] { entry };
        message.errorMessageEntry = ErrorEntry("ErrorMessage", message);
        message.bigErrorMessageEntry = ErrorEntry("BigErrorMessage", message);
        message.hintDotList = new UIHintDot[0];
        scene.uiMessage = message;
        scene.uiPlaying = Add<NewUIPlaying>("UIPlaying");
        scene.uiPortal = Add<UIPortal>("UIPortal");
        scene.uiPackage = Add<NewUIPackage>("UIPackage");
        scene.uiPackage.uiTabMount = Add<NewUITabMount>("TabMount", scene.uiPackage);
        scene.uiInAppPurchase = Add<UIInAppPurchase>("UIInAppPurchase");
        scene.uiInAppPurchase.gameObject.SetActive(false);
        scene.uiPause = Add<UIPause>("UIPause");
        scene.uiPause.gameObject.SetActive(false);
        scene.uiProgress = new GameObject("UIProgress");
        scene.progressBar = Add<UISlider>("ProgressBar", scene.uiProgress.transform);
        Label("txtLoading", scene.uiProgress.transform, "Loading");
        scene.uiRevive = new GameObject("UIRevive");
        scene.uiRevive.SetActive(false);
        scene.blackMask = Add<TweenAlpha>("BlackMask");
        scene.blackMask.gameObject.SetActive(false);

        GameObject chunkPrefab = Host.MakePrefab("Chunk");
        chunkPrefab.AddComponent<ChunkGameObject>();
        World world = Add<World>("World");
        world.chunkPrefab = chunkPrefab.transform;
        world.chunksParent = new GameObject("Chunks").transform;
        EntityPlayer player = Add<EntityPlayer>("Player");
        player.uiPlayerStatus = Add<NewUIPlayerStatus>("UIPlayerStatus");
        camera.transform.parent = player.transform;
        camera.transform.localPosition = new Vector3(0f, 1.6f, 0f);
        player.handHolder = Add<HandHolder>("HandHolder", player);
        world.player = player;
        world.handHolder = player.handHolder;
        world.worldPlayerSpawnPosition = new Vector3(8.5f, 126f, 8.5f);
        BuildPackageScreens(scene);
    }

    /// <summary>
    /// The package screens: the HUD's quick slots and backpack button, the backpack with its tabs
    /// (equipment, crafting, skill, mount), the oven and the chest, and the icon table, whose
    /// blank placeholder sprites are named after the blocks and items.
    /// </summary>
    static void BuildPackageScreens(GameSceneController scene)
    {
        Transform Child(string name, Component parent, bool active = true)
        {
            GameObject go = new GameObject(name);
            go.transform.parent = parent.transform;
            go.SetActive(active);
            return go.transform;
        }
        GameObject Button(string name, Component parent)
        {
            UISprite sprite = Add<UISprite>(name, parent);
            sprite.spriteName = name;
            return sprite.gameObject.AddComponent<UIEventListener>().gameObject;
        }
        NewUIItemPackageEntry Fill(GameObject go)
        {
            NewUIItemPackageEntry entry = go.AddComponent<NewUIItemPackageEntry>();
            entry.imgBt = Button("imgBt", entry).GetComponent<UISprite>();
            entry.txtNum = Label("txtNum", entry);
            entry.durabilityBar = Add<NewUIDurabilityBar>("durability", entry);
            entry.imgSelected = Add<UISprite>("selected", entry);
            entry.imgSelected.spriteName = "selected";
            entry.imgSelected.enabled = false;
            return entry;
        }
        NewUIItemPackageEntry[] Slots(string prefix, Component parent, int count)
        {
            return Enumerable.Range(0, count).Select(i => Fill(Child(prefix + i, parent).gameObject)).ToArray();
        }

        UIItemIconFactory icons = Add<UIItemIconFactory>("UIItemIconFactory");
        var iconRows = Enum.GetValues(typeof(BlockType)).Cast<BlockType>().Select(t => new TextureIDEntry { id = (int)t, spriteName = t.ToString() }).ToList();
        iconRows.AddRange(DataReader.ReadLines("Items").Select(line => DataReader.Split(line)).Select(f => new TextureIDEntry { id = int.Parse(f[0]), spriteName = f[1] }));
        icons.textureIDEntrys = iconRows.ToArray();

        NewUIPlaying playing = scene.uiPlaying;
        playing.gameObject.AddComponent<UIPanel>();
        playing.shortPackage = Child("ShortPackage", playing).gameObject;
        playing.shortEntrys = Slots("item", playing.shortPackage.transform, 10);
        playing.imgPackage = Button("btPackage", playing).GetComponent<UISprite>();
        playing.imgPackage.gameObject.AddComponent<UIPackageButtonEvent>().uiPlaying = playing;
        playing.buttonMask = Child("buttonMask", playing, false).gameObject;
        playing.txtCoins = Label("txtCoins", playing);
        playing.txtGems = Label("txtGems", playing);
        playing.bossHealthBar = Add<UISlider>("BossHealth", playing);
        playing.bossHealthBar.gameObject.SetActive(false);

        NewUIPackage package = scene.uiPackage;
        package.uiPanelPackage = package.gameObject.AddComponent<UIPanel>();
        package.btClose = Button("btClose", package);
        package.buttonMask = Child("buttonMask", package, false).gameObject;
        NewUITabHolder holder = package.uiTabHolder = Add<NewUITabHolder>("Tabs", package);
        NewUITabEquip equip = package.uiTabEquip = Add<NewUITabEquip>("TabEquip", package);
        NewUITabCrafting crafting = package.uiTabCrafting = Add<NewUITabCrafting>("TabCrafting", package);
        holder.tabs = new[] { equip.gameObject, crafting.gameObject, Child("TabSkill", package).gameObject, package.uiTabMount.gameObject };
        holder.tabButtons = new[] { "tabEquip", "tabCrafting", "tabSkill", "tabMount" }.Select((name, i) =>
        {
            TabButtonEntry tab = Button(name, holder).AddComponent<TabButtonEntry>();
            tab.button = tab.gameObject.AddComponent<UIButton>();
            tab.btImg = tab.GetComponent<UISprite>();
            tab.selectedSpriteName = name + "Selected";
            tab.unselectedSpriteName = name;
            UIPackageTabButtonEvent click = tab.gameObject.AddComponent<UIPackageTabButtonEvent>();
            click.uiTabHolder = holder;
            click.tabIndex = i;
            return tab;
        }).ToArray();
        PackageTabBarLayout tabBar = holder.gameObject.AddComponent<PackageTabBarLayout>();
        tabBar.uiRoot = Add<UIRoot>("UI Root");
        tabBar.trTab = holder.tabButtons.Select(tab => tab.transform).ToArray();
        tabBar.initOffset = 100;

        equip.itemEntrys = Slots("item", Child("Bag", equip), 30);
        equip.equipEntrys = Slots("equip", equip, 4);
        EquipMaterialController model = equip.equipMaterialController = Add<EquipMaterialController>("PlayerModel", equip);
        Renderer[] Part(string name) => new Renderer[] { Add<MeshRenderer>(name, model) };
        Material[] Materials(string name) => Enumerable.Range(0, 5).Select(i => new Material(Shader.Find("Diffuse")) { name = name + i }).ToArray();
        model.headRenderer = Part("head");
        model.bodyRenderer = Part("body");
        model.legRenderer = Part("leg");
        model.footRenderer = Part("foot");
        model.handRenderer = Part("hand");
        model.helmetRenderer = Part("helmet");
        model.helmetExtraRenderer = Part("helmetExtra");
        model.chestplateRenderer = Part("chestplate");
        model.chestplateExtraRenderer = Part("chestplateExtra");
        model.legginsRenderer = Part("leggins");
        model.shoesRenderer = Part("shoes");
        model.mainHandRenderer = Part("mainHand");
        model.mainMaterial = Materials("main");
        model.equipMaterial = Materials("equip");
        model.equipExtraMaterial = Materials("equipExtra");
        model.handMaterial = Materials("hand");
        UIEquipShowStatusEvent showStatus = Button("imgPlayer", equip).AddComponent<UIEquipShowStatusEvent>();
        showStatus.uiTabEquip = equip;
        showStatus.target = model.transform;
        showStatus.speed = 1f;
        equip.dialogStatus = Child("Status", equip, false).gameObject;
        equip.txtHealth = Label("txtHealth", equip.dialogStatus.transform);
        equip.txtDamage = Label("txtDamage", equip.dialogStatus.transform);
        equip.txtDefence = Label("txtDefence", equip.dialogStatus.transform);

        NewUIItemCraftEntry craftPrefab = Host.MakePrefab("CraftEntry").AddComponent<NewUIItemCraftEntry>();
        craftPrefab.imgBt = Button("imgBt", craftPrefab).GetComponent<UISprite>();
        craftPrefab.txtNum = Label("txtNum", craftPrefab);
        craftPrefab.txtMaterial = Label("txtMaterial", craftPrefab);
        crafting.prefabCraftEntry = craftPrefab.gameObject;
        crafting.craftList = Child("Recipes", crafting).gameObject;
        crafting.craftPosOffset = new Vector2(80f, -80f);
        package.gameObject.SetActive(false);

        NewUIConverter oven = scene.uiConverter = Add<NewUIConverter>("UIConverter");
        oven.prefabCraftEntry = craftPrefab.gameObject;
        oven.craftList = Child("Recipes", oven).gameObject;
        oven.craftPosOffset = new Vector2(80f, -80f);
        oven.uiQueueEntrys = Slots("queue", oven, 4);
        oven.btFuel = Button("btFuel", oven);
        oven.btClose = Button("btClose", oven);
        oven.dialogFuel = Child("DialogFuel", oven).gameObject;
        Button("background", oven.dialogFuel.transform).AddComponent<UIConverterFuelBackgroundTouchEvent>().uiConverter = oven;
        oven.fuelEntrys = Slots("fuel", oven.dialogFuel.transform, 6);
        oven.txtFuel = Label("txtFuel", oven);
        oven.progressBar = Add<UISlider>("Progress", oven);
        oven.gameObject.SetActive(false);

        UIChest chest = scene.uiChest = Add<UIChest>("UIChest");
        chest.buttonMask = Child("buttonMask", chest, false).gameObject;
        chest.imgClose = Button("btClose", chest).GetComponent<UISprite>();
        GameObject slotPrefab = Fill(Host.MakePrefab("ItemEntry")).gameObject;
        UIChestPackage Grid(string name)
        {
            UIChestPackage grid = Add<UIChestPackage>(name, chest);
            grid.itemScrollView = grid.gameObject.AddComponent<UIScrollView>();
            grid.uiChest = chest;
            grid.prefabItem = slotPrefab;
            grid.firstItemPos = Child("first", grid);
            grid.itemPosOffset = new Vector2(60f, -60f);
            grid.buttonMask = Child("buttonMask", grid, false).gameObject;
            return grid;
        }
        chest.uiChestPackage = Grid("Chest");
        chest.uiChestPlayerPackage = Grid("Bag");
        chest.uiChestPackage.otherPackage = chest.uiChestPlayerPackage;
        chest.uiChestPlayerPackage.otherPackage = chest.uiChestPackage;
        chest.gameObject.SetActive(false);
    }

    static UIErrorMessage ErrorEntry(string name, Component parent)
    {
        UIErrorMessage entry = Add<UIErrorMessage>(name, parent);
        entry.description = Label("txt" + name, entry);
        entry.zoomAnimation = new UIAnimationZoom { target = entry.transform };
        return entry;
    }

    /// <summary>
    /// Prints the active labels and sprites, and how many chunk meshes exist.
    /// </summary>
    public static void PrintScreen()
    {
        Console.WriteLine("== screen: " + Application.loadedLevelName + " ==");
        foreach (UILabel label in UnityEngine.Object.FindObjectsOfType<UILabel>().Where(l => l.isVisible && l.text != ""))
        {
            Console.WriteLine("label " + (label.transform.parent != null ? label.transform.parent.name + "/" : "") + label.name + ": " + label.text);
        }
        foreach (UISprite sprite in UnityEngine.Object.FindObjectsOfType<UISprite>().Where(s => s.isVisible))
        {
            Console.WriteLine("sprite " + (sprite.transform.parent != null ? sprite.transform.parent.name + "/" : "") + sprite.name + ": " + sprite.spriteName);
        }
        int chunkMeshes = UnityEngine.Object.FindObjectsOfType<MeshFilter>().Count(m => m.gameObject.activeInHierarchy && m.mesh != null && m.mesh.triangles.Length > 0);
        if (chunkMeshes > 0)
        {
            Console.WriteLine("chunk meshes: " + chunkMeshes);
        }
        World world = MonoInstance<World>.instance;
        if (world != null)
        {
            Console.WriteLine("world: loaded " + world.isLoaded + ", tick " + world.timeTicks + ", day " + world.GetSurvivedDays()
                + ", player at " + world.player.pos + (world.player.isGrounded ? " on the ground" : "")
                + ", chunks " + world.map.chunkRectMinX + ".." + world.map.chunkRectMaxX + " x " + world.map.chunkRectMinZ + ".." + world.map.chunkRectMaxZ);
            Console.WriteLine("hand: item " + world.handHolder.currentHoldItemId);
        }
    }

    /// <summary>
    /// The game scene's commands: `walk DX DZ` moves the player by blocks, `place DX DY DZ BLOCK`
    /// sets a block relative to the player's feet, `give ITEM COUNT` puts items in the bag,
    /// `skipnight`, `save`.
    /// </summary>
    public static void Command(string[] words)
    {
        World world = MonoInstance<World>.instance;
        if (world == null)
        {
            Console.WriteLine("unknown command " + string.Join(" ", words));
            return;
        }
        Vector3i feet = (Vector3i)world.player.pos + world.centerAxis;
        switch (words[0])
        {
            case "walk":
                world.player.Transport(world.player.pos + new Vector3(float.Parse(words[1]), 0f, float.Parse(words[2])));
                Host.Step();
                break;
            case "place":
                BlockType type = (BlockType)Enum.Parse(typeof(BlockType), words[4]);
                int x = feet.x + int.Parse(words[1]), y = feet.y + int.Parse(words[2]), z = feet.z + int.Parse(words[3]);
                world.map.SetBlockType(x, y, z, type);
                Block.blocks[(int)type].OnBlockAdd(world, x, y, z);
                world.map.MarkBlockUpdate(x, y, z);
                Console.WriteLine("placed " + type + " at " + x + "," + y + "," + z);
                break;
            case "skipnight":
                world.SkipNight();
                Host.Step();
                break;
            case "give":
                int id = Array.FindIndex(Item.itemList, i => i != null && i.name == words[1]);
                ItemToolProperty tool = Item.GetItemProperty(id) as ItemToolProperty;
                world.itemPackage.AddItem(id, int.Parse(words[2]), tool != null ? tool.durability : -1);
                break;
            case "save":
                world.SaveWorldData(false);
                break;
            default:
                Console.WriteLine("unknown command " + string.Join(" ", words));
                break;
        }
    }
}
