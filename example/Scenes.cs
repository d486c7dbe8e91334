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
        BuildPlayerInput(scene, player, camera);
    }

    /// <summary>
    /// The touch reader and the jump button, the hand's animations and arrow spawn point, the dig
    /// outline and progress, the four markers with the compass, and the revive button.
    /// </summary>
    static void BuildPlayerInput(GameSceneController scene, EntityPlayer player, Camera camera)
    {
        InputHandler input = Add<InputHandler>("InputHandler");
        input.player = player;
        UISprite jump = Add<UISprite>("JumpButton", scene.uiPlaying);
        jump.spriteName = "jump";
        jump.gameObject.AddComponent<UIEventListener>();
        jump.gameObject.AddComponent<UIPlayingJumpButtonEvent>().inputHandler = input;

        HandHolder hand = player.handHolder;
        hand.player = player;
        hand.arrowSpawnPos = new GameObject("ArrowSpawnPos").transform;
        hand.arrowSpawnPos.parent = camera.transform;
        hand.arrowSpawnPos.localPosition = new Vector3(0.3f, -0.2f, 0.5f);
        PlayerAnimationController animations = hand.animationController = hand.gameObject.AddComponent<PlayerAnimationController>();
        animations.arrowRenderer = new Renderer[0];
        animations.animRightHand = Add<Animation>("RightHand", hand);
        animations.animLeftHand = Add<Animation>("LeftHand", hand);
        foreach (string clip in new[] { "Idle", "Walk", "Eat", "Draw", "Hit", "Fire" })
        {
            (clip == "Fire" ? animations.animLeftHand : animations.animRightHand).AddClip(new AnimationClip
            {
                length = clip == "Hit" || clip == "Fire" ? 0.3f : 1f,
                wrapMode = clip == "Hit" || clip == "Fire" ? WrapMode.Once : clip == "Draw" ? WrapMode.ClampForever : WrapMode.Loop
            }, "handHolder" + clip);
        }

        MeshFilter frame = Add<MeshFilter>("AABBWireFrame");
        frame.mesh.vertices = Enumerable.Range(0, 8).Select(i => new Vector3((i & 1) - 0.5f, (i >> 1 & 1) - 0.5f, (i >> 2) - 0.5f)).ToArray();
        frame.gameObject.AddComponent<MeshRenderer>();
        frame.gameObject.AddComponent<AABBWireFrame>();
        DiggingProgress dig = scene.diggingProgress = Add<DiggingProgress>("DiggingProgress", scene.uiPlaying);
        dig.mainCamera = camera;
        dig.uiCamera = Add<Camera>("UICamera");
        dig.trParent = dig.transform;
        dig.imgBackground = Add<UISprite>("DigBackground", dig);
        dig.imgForeground = Add<UISprite>("DigProgress", dig);
        dig.imgBackground.enabled = dig.imgForeground.enabled = false;
        dig.particleSpark = Add<ParticleSystem>("DigSpark", dig);

        IndicatorManager indicators = UnityEngine.Object.FindObjectOfType<IndicatorManager>();
        Compass compass = indicators.compass = Add<Compass>("Compass", scene.uiPlaying);
        compass.trCamera = camera.transform;
        indicators.indicatorList = new Indicator[4];
        compass.imgIndicator = new UISprite[4];
        compass.trIndicatorList = new Transform[4];
        for (int i = 0; i < 4; i++)
        {
            string type = ((IndicatorManager.Type)i).ToString();
            indicators.indicatorList[i] = Add<Indicator>("Indicator" + type);
            indicators.indicatorList[i].gameObject.SetActive(false);
            compass.imgIndicator[i] = Add<UISprite>("CompassArrow" + type, compass);
            compass.imgIndicator[i].spriteName = "arrow" + type;
            compass.trIndicatorList[i] = compass.imgIndicator[i].transform;
        }
        compass.gameObject.SetActive(false);

        Label("txtRevive", scene.uiRevive.transform, "You died.");
        UISprite revive = Add<UISprite>("btRevive", scene.uiRevive.transform);
        revive.spriteName = "revive";
        UIEventListener.Get(revive.gameObject).onClick = go => scene.Revive();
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
            Console.WriteLine("label " + label.name + ": " + label.text);
        }
        foreach (UISprite sprite in UnityEngine.Object.FindObjectsOfType<UISprite>().Where(s => s.isVisible))
        {
            Console.WriteLine("sprite " + sprite.name + ": " + sprite.spriteName);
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
            PrintPlayer(world);
        }
    }

    /// <summary>
    /// Health, hunger, facing, the held item, the package, what the screen's centre shows and the
    /// compass arrows.
    /// </summary>
    static void PrintPlayer(World world)
    {
        EntityPlayer player = world.player;
        HandHolder hand = player.handHolder;
        Func<int, int, string> item = (id, count) => Item.itemList[id].name + " x" + count;
        Console.WriteLine("player: health " + Math.Round(player.health, 1) + ", hunger " + player.hungerController.hunger
            + ", facing " + (int)Math.Round(player.transform.eulerAngles.y) + " down " + (int)Math.Round(Camera.main.transform.localEulerAngles.x)
            + ", holding " + (hand.currentHoldItemId < 0 ? "nothing" : item(hand.currentHoldItemId, hand.GetCurrentHoldItemCount()))
            + ", package: " + string.Join(", ", world.itemPackage.itemEntrys.Where(e => e != null).Select(e => item(e.id, e.count))));
        PhysicsHelper.RayHitInfo hit;
        Ray ray = Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2f, Screen.height / 2f, 0f));
        if (PhysicsHelper.RayCast(ray, out hit, 8f, 4f, false, false))
        {
            Console.WriteLine("looking at " + (hit.blockEntityUnion.IsBlock() ? ((BlockType)hit.blockEntityUnion.id).ToString() : hit.blockEntityUnion.entity.name)
                + " at " + ((Vector3i)(hit.point + ray.direction * 0.01f) + world.centerAxis));
        }
        Compass compass = MonoInstance<IndicatorManager>.instance.compass;
        if (compass.gameObject.activeInHierarchy)
        {
            Console.WriteLine("compass: " + string.Join(", ", compass.imgIndicator.Where(s => s.enabled).Select(s => s.name + " turned " + (int)Math.Round(s.transform.localEulerAngles.z))));
        }
    }

    /// <summary>
    /// The game scene's commands: `give ITEM COUNT` puts items in the package and in the hand, and
    /// `select SLOT` picks the hotbar slot the hand holds (until the package screens and the hotbar
    /// do), `skipnight`, `save`.
    /// </summary>
    public static void Command(string[] words)
    {
        World world = MonoInstance<World>.instance;
        if (world == null)
        {
            Console.WriteLine("unknown command " + string.Join(" ", words));
            return;
        }
        NewUIPlaying hotbar = MonoInstance<GameSceneController>.instance.uiPlaying;
        switch (words[0])
        {
            case "give":
                int id = Array.FindIndex(Item.itemList, i => i != null && i.name == words[1]);
                ItemToolProperty tool = Item.GetItemProperty(id) as ItemToolProperty;
                world.itemPackage.AddItem(id, int.Parse(words[2]), tool != null ? tool.durability : -1);
                hotbar.currentSelect = Array.FindLastIndex(world.itemPackage.itemEntrys, e => e != null && e.id == id);
                world.OnSetItemSelect(hotbar.currentSelect);
                break;
            case "select":
                hotbar.currentSelect = int.Parse(words[1]);
                world.OnSetItemSelect(hotbar.currentSelect);
                break;
            case "skipnight":
                world.SkipNight();
                Host.Step();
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
