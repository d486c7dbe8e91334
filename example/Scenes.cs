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
        BuildCreatures();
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

    /// <summary>
    /// The prototypes by entity id: each AnimalType (its id) with the pig's tree for the animals and
    /// the mummy's for the monsters (the snowman has its own); after them one projectile per
    /// ProjectileType (id NULL_END + type); and the simple effects.
    /// </summary>
    static void BuildCreatures()
    {
        EntityFactory factory = Add<EntityFactory>("EntityFactory");
        factory.entityList = new Entity[(int)AnimalType.NULL_END + (int)ProjectileType.WandMagic + 1];
        for (AnimalType type = AnimalType.alpaca; type < AnimalType.NULL_END; type++)
        {
            GameObject prefab = Host.MakePrefab(type.ToString());
            Transform particleSpawnPos = new GameObject("ParticleSpawnPos").transform;
            particleSpawnPos.parent = prefab.transform;
            particleSpawnPos.localPosition = new Vector3(0f, 2f, 0f);
            bool monster = Array.IndexOf(Monsters, type) >= 0;
            EntityLiving prototype = type == AnimalType.snowman ? prefab.AddComponent<EntitySnowMan>()
                : monster ? prefab.AddComponent<EntityMummy>() : prefab.AddComponent<EntityPig>();
            prototype.entityID = (int)type;
            prototype.animalType = type;
            prototype.livingType = monster ? EntityLivingType.Monster : EntityLivingType.Animal;
            prototype.particleSpawnPos = particleSpawnPos;
            prototype.moveSpeed = monster ? 3f : 2f;
            prototype.maxHealth = monster ? 20f : 10f;
            prototype.panicTime = monster ? 0.5f : 2f;
            prototype.experience = monster ? 10 : 5;
            prototype.dropItems = monster ? new int[0] : new int[] { 274 }; // raw meat
            prototype.lastTimeTick = -1200; // a day before tick 0: a new cow or sheep is ready at once
            factory.entityList[prototype.entityID] = prototype;
        }
        ProjectileFactory projectiles = Add<ProjectileFactory>("ProjectileFactory");
        projectiles.prefabList = new EntityProjectile[(int)ProjectileType.WandMagic + 1];
        for (ProjectileType type = ProjectileType.Fireball; type <= ProjectileType.WandMagic; type++)
        {
            GameObject prefab = Host.MakePrefab(type.ToString());
            EntityProjectile projectile;
            if (type == ProjectileType.Arrow)
            {
                projectile = prefab.AddComponent<EntityProjectile>();
                projectile.gravity = 9.8f;
            }
            else
            {
                prefab.AddComponent<ParticleSystem>();
                EntityMagic magic = prefab.AddComponent<EntityMagic>();
                magic.maxDistance = 40f;
                magic.explorationEffect = SimpleEffectType.Explosion;
                projectile = magic;
            }
            projectile.projectileType = type;
            projectile.width = projectile.height = 0.25f;
            projectile.entityID = (int)AnimalType.NULL_END + (int)type;
            projectiles.prefabList[(int)type] = projectile;
            factory.entityList[projectile.entityID] = projectile;
        }
        SimpleEffectPool effects = Add<SimpleEffectPool>("SimpleEffectPool");
        effects.simpleEffectPrefabList = new GameObject[9];
        for (SimpleEffectType type = SimpleEffectType.Love; type <= SimpleEffectType.Explosion; type++)
        {
            GameObject prefab = Host.MakePrefab(type.ToString());
            prefab.AddComponent<ParticleSystem>();
            TargetFollow follow = prefab.AddComponent<TargetFollow>();
            follow.autoDestruct = true;
            follow.destructTime = 2f;
            effects.simpleEffectPrefabList[(int)type] = prefab;
        }
    }

    /// <summary>
    /// The creatures within 24 blocks of the player (kind, state, position, health), and how many
    /// animals and monsters live.
    /// </summary>
    static void PrintCreatures(World world)
    {
        int[] count = new int[2];
        foreach (EntityLiving creature in MonoInstance<AnimalCreator>.instance.usingEntityTable.SelectMany(list => list))
        {
            count[(int)creature.livingType]++;
            if (Vector3.Distance(creature.pos, world.player.pos) < 24f)
            {
                Console.WriteLine("creature " + creature.animalType + " " + (creature.bevInputData == null ? "" : creature.bevInputData.curState)
                    + " at " + creature.pos + ", health " + creature.health);
            }
        }
        Console.WriteLine("creatures: " + count[0] + " animals, " + count[1] + " monsters; player health " + world.player.health);
    }

    /// <summary>
    /// PathFinder's search from the block at the player's feet to the surface block DX, DZ away;
    /// prints the chain from the goal back to the start.
    /// </summary>
    static void PrintPath(World world, Vector3i feet, int dx, int dz)
    {
        PathFinder finder = new PathFinder();
        finder.testStartPoint = feet;
        int x = feet.x + dx, z = feet.z + dz;
        PathPoint point = finder.CreateEntityPathTo(null, x, world.map.GetHeight(x, z) + 1, z, 64f);
        for (; point != null; point = point.parent)
        {
            Console.WriteLine("path " + point + " " + world.map.GetBlockType(point.xCoord, point.yCoord - 1, point.zCoord));
        }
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
            PrintCreatures(world);
        }
    }

    /// <summary>
    /// The game scene's commands: `walk DX DZ` moves the player by blocks, `place DX DY DZ BLOCK`
    /// sets a block relative to the player's feet, `skipnight`, `save`, `path DX DZ`.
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
            case "path":
                PrintPath(world, feet, int.Parse(words[1]), int.Parse(words[2]));
                break;
            default:
                Console.WriteLine("unknown command " + string.Join(" ", words));
                break;
        }
    }
}
