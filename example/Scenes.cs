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
        }
    }

    /// <summary>
    /// The game scene's commands: `walk DX DZ` moves the player by blocks, `place DX DY DZ BLOCK`
    /// sets a block relative to the player's feet, `skipnight`, `save`.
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
            case "save":
                world.SaveWorldData(false);
                break;
            default:
                Console.WriteLine("unknown command " + string.Join(" ", words));
                break;
        }
    }
}
