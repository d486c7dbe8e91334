// The scenes Unity's scene files would hold, built in code, and the screen listing.
using System;
using System.Linq;
using UnityEngine;

public static class Scenes
{
    /// <summary>
    /// Scene name that Register maps to BuildLoading, so it is the one meant to open first.
    /// </summary>
    public const string First = "loading";

    /// <summary>
    /// Maps each scene name to the method that builds its objects. Host then calls that builder in
    /// place of loading a scene file, so each name here must match the names used to switch scenes.
    /// </summary>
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

    /// <summary>
    /// Creates a new GameObject carrying one T and returns that component. With no parent the
    /// object is a scene root. Callers also pass a Transform here, which works because a Transform
    /// is itself a Component.
    /// </summary>
    static T Add<T>(string name, Component parent = null) where T : Component
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            // Only the parent link is set, not a position. The child keeps the world position of a
            // fresh object, so any layout offset must be set afterwards through localPosition.
            go.transform.parent = parent.transform;
        }
        return go.AddComponent<T>();
    }

    /// <summary>
    /// Text defaults to empty. PrintScreen skips labels with empty text, so placeholder labels that
    /// code fills in later stay out of the printout until then.
    /// </summary>
    static UILabel Label(string name, Component parent, string text = "")
    {
        UILabel label = Add<UILabel>(name, parent);
        label.text = text;
        return label;
    }

    /// <summary>
    /// A sprite named after itself that takes clicks.
    /// </summary>
    static GameObject SpriteButton(string name, Component parent)
    {
        // The sprite name equals the object name. For example, "btFeed" both names the object and
        // selects the "btFeed" sprite.
        UISprite sprite = Add<UISprite>(name, parent);
        sprite.spriteName = name;
        // Returns the GameObject rather than the listener, so callers can attach their own
        // click-event component next to it.
        return sprite.gameObject.AddComponent<UIEventListener>().gameObject;
    }

    static void BuildAStar()
    {
        // The A* scene holds nothing but the two test components on one object.
        GameObject tests = new GameObject("AStarTests");
        tests.AddComponent<TestAStar2D>();
        tests.AddComponent<TestAStar3D>();
    }

    static void BuildLoading()
    {
        // The controller is handed the UI Root it drives; both objects are scene roots.
        Add<LoadingSceneController>("LoadingSceneController").uiRoot = Add<UIRoot>("UI Root");
        Add<Platform>("Platform");
    }

    static void BuildMain()
    {
        // Every menu object is parented under the controller, so one root holds the whole main
        // menu.
        MainUIController main = Add<MainUIController>("MainUIController");
        main.txtCoins = Label("txtCoins", main);
        main.txtGems = Label("txtGems", main);
        main.uiQuit = Add<UIQuit>("UIQuit", main);
        // The quit dialog stays hidden until btQuit calls Show.
        main.uiQuit.gameObject.SetActive(false);
        // Panels come before the store only by choice: neither builder reads what the other
        // creates.
        BuildMenuPanels(main);
        BuildMenuStore(main);
    }

    /// <summary>
    /// The menu's store and limited-sale dialog, which Platform's billing callbacks refresh. No
    /// menu button opens them: nothing in src shows them or a UIPurchaseConfirmationInMain there.
    /// </summary>
    static void BuildMenuStore(MainUIController main)
    {
        // The assignment chain stores the same component in the controller's field and in a local,
        // so both refer to one object.
        UIInAppPurchase store = main.uiInAppPurchase = Add<UIInAppPurchase>("UIInAppPurchase", main);
        store.txtCoins = Label("txtStoreCoins", store);
        store.txtGems = Label("txtStoreGems", store);
        // This is the two-argument static Button with no click action. The six pack buttons get no
        // handler here. This static Button also differs from the local function of the same name
        // inside BuildMenuPanels.
        store.btPacks = Enumerable.Range(0, 6).Select(i => Button("btPack" + i, store)).ToArray();
        store.btClose = Button("btStoreClose", store);
        // The store and the sale dialog are built hidden, so the menu opens on UIMain alone.
        store.gameObject.SetActive(false);
        main.uiLimitSales = Add<UILimitSales>("UILimitSales", main);
        main.uiLimitSales.btBuy = Add<UIButton>("btBuyBundle", main.uiLimitSales);
        main.uiLimitSales.gameObject.SetActive(false);
    }

    /// <summary>
    /// The main menu's panels that MainUIController points at: the front page, the tutorial intro
    /// and select, the quit dialog, the credits and the daily bonus. Each button's click calls its
    /// handler, as the scene's button events would.
    /// </summary>
    static void BuildMenuPanels(MainUIController main)
    {
        // Shadows the static Button for the rest of BuildMenuPanels. Every Button call below
        // therefore makes a label that is also the clickable object, wired to the given delegate.
        UILabel Button(string name, Component parent, string text, UIEventListener.VoidDelegate onClick)
        {
            UILabel label = Label(name, parent, text);
            // UIEventListener.Get attaches a listener if the object has none, then replaces any
            // earlier onClick.
            UIEventListener.Get(label.gameObject).onClick = onClick;
            return label;
        }
        // Unlike SpriteButton, the sprite name is given separately from the object name, and the
        // active flag is set at creation.
        UISprite Sprite(string name, Component parent, string spriteName, bool active)
        {
            UISprite sprite = Add<UISprite>(name, parent);
            sprite.spriteName = spriteName;
            sprite.gameObject.SetActive(active);
            return sprite;
        }
        main.uiMain = Add<UIMain>("UIMain", main);
        main.uiMain.gameObject.AddComponent<UIPanel>();
        // The lambdas ignore the clicked GameObject and call the controller directly.
        Button("btPlay", main.uiMain, "Play", go => main.PlayGame());
        main.uiMain.imgTutotial = Sprite("imgTutotial", main.uiMain, "btTutorial", true);
        main.uiMain.imgTutotial.transform.localPosition = new Vector3(-200f, -120f, 0f);
        Label("txtTutorial", main.uiMain.imgTutotial, "Tutorial");
        // The click is wired on the sprite, not on txtTutorial. The lambda reads
        // main.uiTutorialSelect only when clicked, so it may name a field that is assigned further
        // down.
        UIEventListener.Get(main.uiMain.imgTutotial.gameObject).onClick = go => main.uiTutorialSelect.Show();
        Button("btCredits", main.uiMain, "Credits", go => main.uiCredit.Show());
        Button("btQuit", main.uiMain, "Quit", go => main.uiQuit.Show());

        main.uiIntro = Add<UIIntro>("UIIntro", main);
        main.uiIntro.messageEntry = Add<UITutorialMessageEntry>("IntroMessage", main.uiIntro);
        main.uiIntro.messageEntry.description = Label("txtIntroMessage", main.uiIntro.messageEntry);
        // The intro's message box starts hidden; UIIntro is expected to show and place it.
        main.uiIntro.messageEntry.gameObject.SetActive(false);
        // Five anchor points for the message box: the centre, then 160 up, 200 right, 200 left and
        // 160 down. BuildTutorial gives the game's UIMessage the same five.
        main.uiIntro.messagePosition = new Vector3[] { Vector3.zero, new Vector3(0f, 160f, 0f), new Vector3(200f, 0f, 0f), new Vector3(-200f, 0f, 0f), new Vector3(0f, -160f, 0f) };
        main.uiIntro.rightArrow = Sprite("imgRightArrow", main.uiIntro, "arrow_right", false);
        // PingPong makes the arrow's tween run back and forth instead of stopping at its end.
        main.uiIntro.rightArrow.gameObject.AddComponent<TweenPosition>().style = UITweener.Style.PingPong;
        main.uiIntro.finger = Sprite("imgFinger", main.uiIntro, "finger", false);

        main.uiTutorialSelect = Add<UITutorialSelect>("UITutorialSelect", main);
        main.uiTutorialSelect.tutorialListView = Add<UIScrollView>("TutorialList", main.uiTutorialSelect);
        main.uiTutorialSelect.tutorialListView.gameObject.AddComponent<UIPanel>();
        // The basic tutorial entry sits 100 above the list's origin and starts the tutorial
        // directly.
        UILabel basic = Button("btBasicTutorial", main.uiTutorialSelect.tutorialListView, "Basic tutorial", go => main.StartBasicTutorial());
        basic.transform.localPosition = new Vector3(0f, 100f, 0f);
        // The same label also gets a UIButton, and that button is what the select panel's entry
        // list holds.
        main.uiTutorialSelect.uiTutorialEntrys.Add(basic.gameObject.AddComponent<UIButton>());
        main.uiTutorialSelect.gameObject.SetActive(false);

        // The local copy is what the Yes and No lambdas capture.
        UIQuit quit = main.uiQuit;
        quit.titleContainer = Label("txtQuitTitle", quit, "Quit the game?");
        quit.btContainer = Add<UIWidget>("QuitButtons", quit);
        Button("btQuitYes", quit.btContainer, "Yes", go => quit.HandleQuitEvent());
        Button("btQuitNo", quit.btContainer, "No", go => quit.Hide());

        main.uiCredit = Add<UICredit>("UICredit", main);
        // The credit panel scales up from a tenth of its size over 0.3 seconds when its tween
        // plays.
        main.uiCredit.scaleTweener = main.uiCredit.gameObject.AddComponent<TweenScale>();
        main.uiCredit.scaleTweener.from = new Vector3(0.1f, 0.1f, 1f);
        main.uiCredit.scaleTweener.duration = 0.3f;
        Label("txtCredit", main.uiCredit, "Thanks for playing!");
        Button("btCloseCredit", main.uiCredit, "Close", go => main.uiCredit.Hide());
        main.uiCredit.gameObject.SetActive(false);

        UIWidget bonus = Add<UIWidget>("UIDailyBonus", main);
        main.uiDailyBonus = bonus.gameObject;
        // One entry per day of the login streak; the array length comes from DailyBonusController.
        main.dailyBonusEntrys = new UIDailyBonusEntry[DailyBonusController.MAX_CONTINOUS_LOGIN_DAYS];
        for (int i = 0; i < main.dailyBonusEntrys.Length; i++)
        {
            // Object names count from 1. For example, i = 0 makes "DailyBonus1".
            UIDailyBonusEntry entry = main.dailyBonusEntrys[i] = Add<UIDailyBonusEntry>("DailyBonus" + (i + 1), bonus);
            // Index 6, the seventh day, is the only gem day, giving 10 gems. Every other day i
            // gives 100 × (i + 1) coins. For example, i = 2 gives 300 coins, and its label reads
            // "Day 3: 300 Coin".
            entry.bonusType = i == 6 ? UIDailyBonusEntry.BonusType.Gem : UIDailyBonusEntry.BonusType.Coin;
            entry.bonusAmount = i == 6 ? 10 : 100 * (i + 1);
            // Each entry swaps between these two sprites. It starts on the dim one; the entry's
            // code decides which to show.
            entry.claimedSpriteName = "bonus_dim";
            entry.unclaimSpriteName = "bonus_lit";
            entry.imgBackground = Sprite("imgBonusDay" + (i + 1), entry, "bonus_dim", true);
            entry.imgCheck = Sprite("imgBonusCheck" + (i + 1), entry, "check", true);
            entry.scaleTweener = entry.imgCheck.gameObject.AddComponent<TweenScale>();
            // The check mark's pop tween stays off until a claim enables it.
            entry.scaleTweener.enabled = false;
            Label("txtBonusDay" + (i + 1), entry, "Day " + (i + 1) + ": " + entry.bonusAmount + " " + entry.bonusType);
        }
        // Claim is both a clickable label and a UIButton; the UIButton is what the controller
        // keeps.
        main.btClaimBonus = Button("btClaimBonus", bonus, "Claim", go => main.ClaimDailyBonus()).gameObject.AddComponent<UIButton>();
        // Close only deactivates the bonus panel through NGUITools and changes no bonus state.
        Button("btCloseBonus", bonus, "Close", go => NGUITools.SetActive(main.uiDailyBonus, false));
        bonus.gameObject.SetActive(false);
    }

    static void BuildInterlude()
    {
        InterludeController interlude = Add<InterludeController>("InterludeController");
        // The progress bar and tips hang under the UI Root that the controller is given.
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
        // The tag lets Camera.main find this camera, which ScreenPointOf and PrintPlayer rely on.
        camera.gameObject.tag = "MainCamera";
        BlockMaterialController materials = Add<BlockMaterialController>("BlockMaterialController");
        // Fills every slot of the controller's material array, whatever its length, with a fresh
        // material on the "Chunk" shader.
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
        // One prefab per ParticleType, by its numeric value. For example, slot 0 holds the prefab
        // named after ParticleType 0.
        for (int i = 0; i < particles.prefabList.Length; i++)
        {
            particles.prefabList[i] = Host.MakePrefab(((ParticleType)i).ToString());
            particles.prefabList[i].AddComponent<ParticleSystem>();
        }
        // Starts as an empty list; BuildPlayerInput replaces it with four indicators.
        Add<IndicatorManager>("IndicatorManager").indicatorList = new Indicator[0];
        Add<AnimalCreator>("AnimalCreator");
        // BuildCreatures fills the EntityFactory. BuildMounts and BuildPortalScreen later find
        // that factory with FindObjectOfType, so this call must come before them.
        BuildCreatures();
        Add<FallObjectController>("FallObjectController");
        Add<TutorialManager>("TutorialManager");

        // GameSceneController and the UI panels below it are scene roots. The builders further
        // down hang their parts on these panels.
        GameSceneController scene = Add<GameSceneController>("GameSceneController");
        UIMessage message = Add<UIMessage>("UIMessage");
        UIMessageEntry entry = Add<UIMessageEntry>("MessageEntry", message);
        entry.description = Label("txtMessage", entry);
        // Both animations act on the entry's own transform.
        entry.zoomAnimation = new UIAnimationZoom { target = entry.transform };
        entry.translateAnimation = new UIAnimationTranslate { target = entry.transform };
        // Only one plain message entry exists. The tutorial entries are added later by
        // BuildTutorial.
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
        // The game scene has its own store panel, separate from the main menu's.
        // BuildProgressionScreens fills it.
        scene.uiInAppPurchase.gameObject.SetActive(false);
        scene.uiPause = Add<UIPause>("UIPause");
        scene.uiPause.gameObject.SetActive(false);
        scene.uiProgress = new GameObject("UIProgress");
        // The progress bar and its label are children of the UIProgress object, which has no
        // component of its own.
        scene.progressBar = Add<UISlider>("ProgressBar", scene.uiProgress.transform);
        Label("txtLoading", scene.uiProgress.transform, "Loading");
        scene.uiRevive = new GameObject("UIRevive");
        // The revive screen starts hidden. BuildPlayerInput adds its label and button.
        scene.uiRevive.SetActive(false);
        scene.blackMask = Add<TweenAlpha>("BlackMask");
        scene.blackMask.gameObject.SetActive(false);

        // The chunk prefab only needs its ChunkGameObject; World instantiates copies under
        // chunksParent.
        GameObject chunkPrefab = Host.MakePrefab("Chunk");
        chunkPrefab.AddComponent<ChunkGameObject>();
        World world = Add<World>("World");
        world.chunkPrefab = chunkPrefab.transform;
        world.chunksParent = new GameObject("Chunks").transform;
        EntityPlayer player = Add<EntityPlayer>("Player");
        player.uiPlayerStatus = Add<NewUIPlayerStatus>("UIPlayerStatus");
        // Parenting the camera to the player makes it follow the player. The local offset raises
        // it above the player's origin.
        camera.transform.parent = player.transform;
        camera.transform.localPosition = new Vector3(0f, 1.6f, 0f);
        // The hand is a child of the player, and World keeps the same HandHolder reference.
        player.handHolder = Add<HandHolder>("HandHolder", player);
        world.player = player;
        world.handHolder = player.handHolder;
        world.worldPlayerSpawnPosition = new Vector3(8.5f, 126f, 8.5f);
        world.worldTutorialPlayerSpawnPosition = new Vector3(62.5f, 33f, 62.5f);
        // The order of these calls matters. BuildPackageScreens looks up "TabSkill", which
        // BuildProgressionScreens creates. BuildMounts needs the factory and the mount tab.
        // BuildTutorial finds the InputHandler from BuildPlayerInput and reads the tab buttons
        // from BuildPackageScreens.
        BuildProgressionScreens(scene, player);
        BuildPackageScreens(scene);
        BuildPlayerInput(scene, player, camera);
        BuildMounts(scene);
        BuildMagic(scene);
        BuildPortalScreen(scene, world);
        BuildTutorial(scene);
    }

    /// <summary>
    /// The tutorial's message boxes (small, medium, large, and one with a picture) at their five
    /// positions, and its overlay: the finger, the swipe arrow and circle, the black mask with its
    /// cutout, the clips fingerPress and tutorialSwipe, the skip button; the input it gates, and
    /// the mount tab's icon and title that it raises.
    /// </summary>
    static void BuildTutorial(GameSceneController scene)
    {
        // Each overlay sprite is named after itself and starts hidden unless asked otherwise. It
        // returns the GameObject, since TutorialManager's fields hold objects.
        GameObject Sprite(string name, Component parent, bool active = false)
        {
            UISprite sprite = Add<UISprite>(name, parent);
            sprite.spriteName = name;
            sprite.gameObject.SetActive(active);
            return sprite.gameObject;
        }
        UITutorialMessageEntry Entry(string name)
        {
            // Tutorial entries live under the game's UIMessage next to the plain and error
            // entries, and start hidden.
            UITutorialMessageEntry entry = Add<UITutorialMessageEntry>(name, scene.uiMessage);
            entry.description = Label("txt" + name, entry);
            entry.gameObject.SetActive(false);
            return entry;
        }
        // Listed from smallest to largest.
        scene.uiMessage.tutorialMessageEntryList = new[] { Entry("TutorialSmall"), Entry("TutorialMedium"), Entry("TutorialLarge") };
        scene.uiMessage.tutorialMessageEntryWithPic = Entry("TutorialWithPic");
        scene.uiMessage.tutorialMessageEntryWithPic.imgIcon = Add<UISprite>("imgIcon", scene.uiMessage.tutorialMessageEntryWithPic);
        // The same five anchors as the main menu's intro, one more than the centre.
        scene.uiMessage.messagePosition = new[] { Vector3.zero, new Vector3(0f, 160f, 0f), new Vector3(200f, 0f, 0f), new Vector3(-200f, 0f, 0f), new Vector3(0f, -160f, 0f) };

        // Finds the TutorialManager made in BuildGame and the InputHandler made in
        // BuildPlayerInput. Both must already exist, or these lookups find nothing.
        TutorialManager tutorial = UnityEngine.Object.FindObjectOfType<TutorialManager>();
        tutorial.inputHandler = UnityEngine.Object.FindObjectOfType<InputHandler>();
        tutorial.trTutorialPanel = Add<UIPanel>("TutorialPanel", tutorial).transform;
        // The clip names are what TutorialManager plays. The clips are empty, but their lengths
        // and Loop mode still drive the Animation's timing.
        Animation clips = tutorial.trTutorialPanel.gameObject.AddComponent<Animation>();
        clips.AddClip(new AnimationClip { length = 0.5f, wrapMode = WrapMode.Loop }, "fingerPress");
        clips.AddClip(new AnimationClip { length = 1f, wrapMode = WrapMode.Loop }, "tutorialSwipe");
        tutorial.objBlackMask = Sprite("imgBlackMask", tutorial.trTutorialPanel);
        tutorial.objCutoutMask = Sprite("imgCutoutMask", tutorial.trTutorialPanel);
        // The cutout is kept both as an object, to toggle it, and as a transform, to move it.
        tutorial.trCutoutMask = tutorial.objCutoutMask.transform;
        tutorial.imgArrow = Sprite("imgSwipeArrow", tutorial.trTutorialPanel);
        // The swipe arrow sits 80 below the panel's origin.
        tutorial.imgArrow.transform.localPosition = new Vector3(0f, -80f, 0f);
        tutorial.imgCircle = Sprite("imgSwipeCircle", tutorial.trTutorialPanel);
        tutorial.imgFinger = Sprite("imgFinger", tutorial.trTutorialPanel);
        tutorial.btSkip = Sprite("btSkip", tutorial.trTutorialPanel);
        // btSkip gets a listener but no handler here, so a click does nothing until other code
        // sets onClick.
        tutorial.btSkip.AddComponent<UIEventListener>();

        // Index 3 of tabButtons is the mount tab in the order BuildPackageScreens gives them. Its
        // sprite becomes the package's mount icon, and the title sprite hangs under it, visible.
        NewUIPackage package = scene.uiPackage;
        package.imgMount = package.uiTabHolder.tabButtons[3].btImg;
        package.imgMountTitle = Sprite("imgMountTitle", package.imgMount, true).GetComponent<UISprite>();
    }

    /// <summary>
    /// The mounts of the Mounts table: their prototypes ride (the first feed item tames them) and
    /// carry a hidden saddle; the HUD's mount button summons, or gets off while riding; the mount
    /// tab has a page button and a preview a slot, arrows, the favour bar, the buy and feed buttons
    /// and the feed dialog.
    /// </summary>
    static void BuildMounts(GameSceneController scene)
    {
        // ReadTamedEntitys fills all eight slots from the Mounts table. The prototype, page button
        // and preview model arrays below are all sized from this one array.
        TamedEntity[] mounts = new TamedEntity[8];
        DataReader.ReadTamedEntitys(mounts);
        EntityFactory factory = UnityEngine.Object.FindObjectOfType<EntityFactory>();
        NewUITabMount tab = scene.uiPackage.uiTabMount;
        scene.uiPlaying.btMount = SpriteButton("btMount", scene.uiPlaying);
        // The dismount event component sits on the same object as the HUD mount button's sprite
        // and listener.
        scene.uiPlaying.btMount.AddComponent<UIPlayingDismountButtonEvent>();
        tab.pageButtons = new UIMountPageButtonEvent[mounts.Length];
        tab.models = new TamedEntityModel[mounts.Length];
        // Plain materials told apart only by name. PrintMounts prints the preview's material name
        // to show which one is on.
        Material Named(string name) => new Material(Shader.Find("Diffuse")) { name = name };
        for (int i = 0; i < mounts.Length; i++)
        {
            // Each mount's id indexes the factory's prototype list built by BuildCreatures. The
            // cast needs that entry to be an EntityLiving.
            EntityLiving prototype = (EntityLiving)factory.entityList[mounts[i].id];
            prototype.isRidable = true;
            // Only the first item of the mount's feed list becomes what tames the prototype.
            prototype.feedItemID = mounts[i].feedController.feedItemList[0];
            prototype.saddle = Add<MeshRenderer>("Saddle", prototype);
            // The saddle renderer exists but stays hidden. PrintMounts reports when a summoned
            // mount's saddle is enabled.
            prototype.saddle.enabled = false;

            // Page button i shows the sprite named after its animal, or "mountLocked", and knows
            // its own index.
            UIMountPageButtonEvent page = tab.pageButtons[i] = SpriteButton("page" + i, tab).AddComponent<UIMountPageButtonEvent>();
            page.uiMount = tab;
            page.index = i;
            page.icon = page.GetComponent<UISprite>();
            page.lockSpriteName = "mountLocked";
            page.normalSpriteaName = prototype.animalType.ToString();
            page.imgCheck = Add<UISprite>("imgCheck", page);
            page.imgCheck.spriteName = "check";

            // The preview model is named after its animal and kept at the same index as its page
            // button, so currentPage selects it in PrintMounts.
            TamedEntityModel model = tab.models[i] = Add<TamedEntityModel>(prototype.animalType.ToString(), tab);
            model.bodyRenderer = new MeshRenderer[] { Add<MeshRenderer>("body", model) };
            model.saddleRenderer = Add<MeshRenderer>("saddle", model);
            model.shadowRenderer = Add<MeshRenderer>("shadow", model);
            model.normalMaterial = Named("normal");
            model.shadowedMaterial = Named("shadowed");
            model.normalSaddleMaterial = Named("saddle");
            model.shadowedSaddleMaterial = Named("saddleShadowed");
            model.hasEatAnimation = true;
            // A range of 2 to 4, which the model's eat timing uses.
            model.eatTimeInternal = new Vector2(2f, 4f);
            model.animationController = model.gameObject.AddComponent<EntityLivingAnimationController>();
            Animation clips = model.gameObject.AddComponent<Animation>();
            foreach (string clip in new[] { "walk", "idle", "eat" })
            {
                // Empty looping clips of one second under the names walk, idle and eat, so the
                // animation controller finds each name.
                clips.AddClip(new AnimationClip { length = 1f, wrapMode = WrapMode.Loop }, clip);
            }
            // All previews start hidden; the tab shows the one for the current page.
            model.gameObject.SetActive(false);
        }
        foreach (UIMountArrowButtonEvent.ArrowType type in new[] { UIMountArrowButtonEvent.ArrowType.Prev, UIMountArrowButtonEvent.ArrowType.Succ })
        {
            // Builds the buttons "btPrev" and "btSucc", each telling the tab which way to page.
            UIMountArrowButtonEvent arrow = SpriteButton("bt" + type, tab).AddComponent<UIMountArrowButtonEvent>();
            arrow.uiMount = tab;
            arrow.type = type;
        }
        tab.favorBar = Add<UISlider>("FavorBar", tab);
        tab.btFeed = SpriteButton("btFeed", tab);
        tab.btBuy = SpriteButton("btBuy", tab);
        tab.txtPrice = Label("txtPrice", tab.btBuy.transform);
        tab.dialogFeed = new GameObject("DialogFeed");
        tab.dialogFeed.transform.parent = tab.transform;
        // The feed dialog's background is itself a button; touching it goes to the mount tab
        // through this event.
        SpriteButton("background", tab.dialogFeed.transform).AddComponent<UIMountFeedBackgroundTouchEvent>().uiMount = tab;
        tab.feedItemList = Add<UIScrollView>("FeedList", tab.dialogFeed.transform);
        // Six feed slots, each laid out as a package entry whose icon selects a feed item for the
        // tab.
        tab.feedEntrys = new NewUIItemPackageEntry[6];
        for (int i = 0; i < tab.feedEntrys.Length; i++)
        {
            NewUIItemPackageEntry entry = tab.feedEntrys[i] = Add<NewUIItemPackageEntry>("feed" + i, tab.feedItemList);
            entry.imgBt = SpriteButton("imgBt", entry).GetComponent<UISprite>();
            entry.imgBt.gameObject.AddComponent<UIMountFeedSelectEvent>().uiMount = tab;
            entry.txtNum = Label("txtNum", entry);
            entry.durabilityBar = Add<NewUIDurabilityBar>("durability", entry);
            entry.imgSelected = Add<UISprite>("selected", entry);
            // The selection highlight of each slot starts off.
            entry.imgSelected.enabled = false;
        }
        // The feed dialog is built hidden.
        tab.dialogFeed.SetActive(false);
    }

    /// <summary>
    /// The click, if given, is wrapped so the delegate ignores which GameObject was clicked.
    /// Callers pass method groups such as scene.OnPause or pause.Hide.
    /// </summary>
    static GameObject Button(string name, Component parent, Action onClick = null)
    {
        GameObject button = Add<UIButton>(name, parent).gameObject;
        if (onClick != null)
        {
            UIEventListener.Get(button).onClick = go => onClick();
        }
        return button;
    }

    /// <summary>
    /// Level, skills, missions, achievements and the shop: the player's level, experience and mana,
    /// the money in the HUD and its pause button, the mission controller and the pause screen's
    /// quest list, the achievement screen, the package's skill tab, the shop with its sell grid and
    /// purchase confirmation, the store's packs and video buttons, and the ad overlay.
    /// </summary>
    static void BuildProgressionScreens(GameSceneController scene, EntityPlayer player)
    {
        NewUIPlayerStatus status = player.uiPlayerStatus;
        // The level, experience bar and magic labels hang on the player's status panel, not on the
        // HUD.
        status.txtLevel = Label("txtLevel", status);
        status.expBar = Add<UISlider>("ExpBar", status);
        status.txtMagic = Label("txtMagic", status);
        Button("btPause", scene.uiPlaying, scene.OnPause);
        Add<MissionController>("MissionController");
        scene.adDisplayManager = Add<AdDisplayManager>("AdDisplayManager");
        // The ad mask is a child of the display manager and starts hidden.
        scene.adDisplayManager.fullScreenAdMask = Add<UISprite>("FullScreenAdMask", scene.adDisplayManager).gameObject;
        scene.adDisplayManager.fullScreenAdMask.SetActive(false);

        UIPause pause = scene.uiPause;
        // Ten quest rows, each linking back to the pause screen and carrying a check button whose
        // event knows its row.
        pause.questEntrys = new UIQuestEntry[10];
        for (int i = 0; i < pause.questEntrys.Length; i++)
        {
            UIQuestEntry quest = pause.questEntrys[i] = Add<UIQuestEntry>("quest" + i, pause);
            quest.uiPause = pause;
            quest.txtDescription = Label("txtQuest" + i, quest);
            quest.txtProgress = Label("txtQuestProgress" + i, quest);
            quest.btCheck = Add<UIButton>("btCheck" + i, quest);
            // The listener is added before the check-button event, so it is present when that
            // event looks for one.
            quest.btCheck.gameObject.AddComponent<UIEventListener>();
            quest.btCheck.gameObject.AddComponent<UIQuestCheckButtonEvent>().uiQuestEntry = quest;
        }
        // Resume and the achievement buttons call the panels' own Show and Hide methods.
        Button("btResume", pause, pause.Hide);
        UIAchievement achievements = Add<UIAchievement>("UIAchievement");
        Button("btAchievements", pause, achievements.Show);
        Button("btAchievementsClose", achievements, achievements.Hide);
        // The number of rows in the Achievements table sets the length of all three parallel
        // arrays. Row i has name label i, progress label i and claim button i.
        int count = DataReader.ReadLines("Achievements").Count;
        achievements.txtNames = new UILabel[count];
        achievements.txtProgress = new UILabel[count];
        achievements.btClaims = new UIButton[count];
        for (int i = 0; i < count; i++)
        {
            achievements.txtNames[i] = Label("txtAchievement" + i, achievements);
            achievements.txtProgress[i] = Label("txtAchievementProgress" + i, achievements);
            achievements.btClaims[i] = Add<UIButton>("btClaim" + i, achievements);
        }
        achievements.gameObject.SetActive(false);

        NewUITabSkill skills = Add<NewUITabSkill>("TabSkill", scene.uiPackage);
        skills.combatEntrys = new UISkillEntry[9];
        for (int i = 0; i < skills.combatEntrys.Length; i++)
        {
            // Nine combat skills in three routes of three. Route is i / 3 and slot is i % 3; for
            // example, i = 7 builds "skillCombat2_1" with route 2 and index 1.
            skills.combatEntrys[i] = SkillEntry("skillCombat" + i / 3 + "_" + i % 3, skills, UISkillButtonEvent.MagicType.Combat, i / 3, i % 3);
        }
        skills.passiveEntrys = new UISkillEntry[6];
        for (int i = 0; i < skills.passiveEntrys.Length; i++)
        {
            // The six passive skills all sit on route 0, at index 0 through 5.
            skills.passiveEntrys[i] = SkillEntry("skillPassive" + i, skills, UISkillButtonEvent.MagicType.Passive, 0, i);
        }
        skills.txtSkillPoints = Label("txtSkillPoints", skills);
        skills.txtName = Label("txtSkillName", skills);
        skills.txtDescription = Label("txtSkillDescription", skills);
        skills.btReset = Button("btSkillReset", skills);

        UIShop shop = scene.uiShop = Add<UIShop>("UIShop");
        shop.txtCoins = Label("txtShopCoins", shop);
        shop.txtGems = Label("txtShopGems", shop);
        shop.txtLeftTime = Label("txtShopLeftTime", shop);
        shop.txtSellPrice = Label("txtSellPrice", shop);
        shop.btSell = Add<UIButton>("btSell", shop);
        shop.btClose = Button("btShopClose", shop);
        // One sale entry per place in a shop group, with the count taken from Shop.GROUP_CAPACITY.
        shop.saleItemEntrys = new UIShopSaleItemEntry[Shop.GROUP_CAPACITY];
        for (int i = 0; i < shop.saleItemEntrys.Length; i++)
        {
            UIShopSaleItemEntry sale = shop.saleItemEntrys[i] = Add<UIShopSaleItemEntry>("sale" + i, shop);
            sale.btIcon = Add<UIButton>("btSale" + i, sale);
            // The sale icon's sprite shares the button's object, so a click on the icon is a click
            // on the button.
            sale.imgBt = sale.btIcon.gameObject.AddComponent<UISprite>();
            sale.txtNum = Label("txtSaleNum" + i, sale);
            sale.txtPrice = Label("txtSalePrice" + i, sale);
            sale.imgPriceBack = Add<UISprite>("imgPriceBack" + i, sale);
            sale.imgSoldOut = Add<UISprite>("imgSoldOut" + i, sale);
            sale.imgSoldOut.spriteName = "soldOut";
            // The price background swaps between these two sprite names depending on whether the
            // item is sold out.
            sale.normalPriceBackSpriteName = "priceBack";
            sale.soldOutPriceBackSpriteName = "priceBackSoldOut";
        }
        // One slot prefab that UIShopPackage copies for each item in the player's package. It is
        // built with a select event so each copy reports a tap to the shop.
        NewUIItemPackageEntry slot = Host.MakePrefab("PackageSlot").AddComponent<NewUIItemPackageEntry>();
        slot.imgBt = Add<UISprite>("imgBt", slot);
        slot.imgBt.gameObject.AddComponent<UIEventListener>();
        slot.imgBt.gameObject.AddComponent<UIShopPackageItemSelectEvent>();
        slot.txtNum = Label("txtNum", slot);
        slot.durabilityBar = Add<NewUIDurabilityBar>("durability", slot);
        slot.imgSelected = Add<UISprite>("imgSelected", slot);
        slot.imgSelected.spriteName = "selected";
        slot.imgSelected.enabled = false;
        UIShopPackage grid = shop.uiShopPackage = Add<UIShopPackage>("UIShopPackage", shop);
        grid.uiShop = shop;
        grid.prefabItem = slot.gameObject;
        grid.itemScrollView = Add<UIScrollView>("ShopPackageView", grid);
        // Item copies are placed from the scroll view's origin, each step 60 right and 60 down.
        grid.firstItemPos = grid.itemScrollView.transform;
        grid.itemPosOffset = new Vector2(60f, -60f);
        shop.gameObject.SetActive(false);

        // The confirmation dialog is a scene root, reached through the shop's field.
        UIPurchaseComfirmation confirm = shop.uiPurchaseComfirmation = Add<UIPurchaseComfirmation>("UIPurchaseConfirmation");
        confirm.txtPrice = Label("txtConfirmPrice", confirm);
        confirm.txtCoins = Label("txtConfirmCoins", confirm);
        confirm.txtGems = Label("txtConfirmGems", confirm);
        confirm.btConfirm = Button("btConfirm", confirm);
        confirm.btCancel = Button("btCancel", confirm);
        confirm.gameObject.SetActive(false);

        UIInAppPurchase store = scene.uiInAppPurchase;
        store.txtCoins = Label("txtStoreCoins", store);
        store.txtGems = Label("txtStoreGems", store);
        // Fills the game scene's own store the same way BuildMenuStore fills the menu's, plus the
        // video tab and button.
        store.btPacks = Enumerable.Range(0, 6).Select(i => Button("btPack" + i, store)).ToArray();
        store.btClose = Button("btStoreClose", store);
        TabVideo tabVideo = Add<TabVideo>("TabVideo", store);
        tabVideo.gameObject.AddComponent<UISprite>().spriteName = "tabVideo";
        // TabVideo's color field holds the tab's UIButton.
        tabVideo.color = tabVideo.gameObject.AddComponent<UIButton>();
        tabVideo.text = Add<UISprite>("imgTabVideoText", tabVideo);
        tabVideo.text.spriteName = "video";
        ShowAdBtn video = Add<ShowAdBtn>("btVideo", store);
        video.gameObject.AddComponent<UISprite>().spriteName = "btVideo";
        video.gameObject.AddComponent<UIButton>();
        video.gem = Add<UISprite>("imgVideoGem", video);
        video.gem.spriteName = "gem";
        video.x3 = Add<UISprite>("imgVideoX3", video);
        video.x3.spriteName = "x3";
        video.coin = Add<UISprite>("imgVideoCoin", video);
        video.coin.spriteName = "coin";
        // The video-ready flag starts true.
        Add<CheckVideo>("VideoReady", store).flag = true;
    }

    static UISkillEntry SkillEntry(string name, NewUITabSkill tab, UISkillButtonEvent.MagicType type, int route, int index)
    {
        // Each skill entry is a single object carrying the button, the listener, the background
        // sprite and the click event.
        UISkillEntry entry = Add<UISkillEntry>(name, tab);
        entry.gameObject.AddComponent<UIButton>();
        entry.gameObject.AddComponent<UIEventListener>();
        entry.imgBack = entry.gameObject.AddComponent<UISprite>();
        // The background starts on "skillNormal", which is also its normal sprite; "skillSelected"
        // is the other state.
        entry.normalSpriteName = entry.imgBack.spriteName = "skillNormal";
        entry.selectSpriteName = "skillSelected";
        entry.skillLevel = Label("txt" + name, entry);
        // The click event carries the tab, the skill's type, its route and its index within the
        // route.
        UISkillButtonEvent button = entry.buttonEvent = entry.gameObject.AddComponent<UISkillButtonEvent>();
        button.uiSkill = tab;
        button.magicType = type;
        button.routeIndex = route;
        button.index = index;
        return entry;
    }

    /// <summary>
    /// The prototypes by entity id: each AnimalType (its id) with the pig's tree for the animals and
    /// the mummy's for the monsters (the snowman has its own); after them one projectile per
    /// ProjectileType (id NULL_END + type); and the simple effects.
    /// </summary>
    static void BuildCreatures()
    {
        // The entity list is indexed by entity id. Animals fill ids below NULL_END, and projectile
        // type t takes id NULL_END + t. For example, with NULL_END = 40, WandMagic's prototype
        // takes id 40 + WandMagic, and the array is exactly long enough for it.
        EntityFactory factory = Add<EntityFactory>("EntityFactory");
        factory.entityList = new Entity[(int)AnimalType.NULL_END + (int)ProjectileType.WandMagic + 1];
        // Walks every AnimalType from alpaca up to, not including, NULL_END, so alpaca must be the
        // lowest kind for all ids to be filled.
        for (AnimalType type = AnimalType.alpaca; type < AnimalType.NULL_END; type++)
        {
            GameObject prefab = Host.MakePrefab(type.ToString());
            Transform particleSpawnPos = new GameObject("ParticleSpawnPos").transform;
            particleSpawnPos.parent = prefab.transform;
            // The spawn point for particles sits 2 above the prefab's origin.
            particleSpawnPos.localPosition = new Vector3(0f, 2f, 0f);
            bool monster = Array.IndexOf(Monsters, type) >= 0;
            // The snowman is in Monsters but gets its own class. Other monsters take EntityMummy
            // and everything else EntityPig.
            EntityLiving prototype = type == AnimalType.snowman ? prefab.AddComponent<EntitySnowMan>()
                : monster ? prefab.AddComponent<EntityMummy>() : prefab.AddComponent<EntityPig>();
            prototype.entityID = (int)type;
            prototype.animalType = type;
            // Monster status sets both the living type and every stat below. Monsters get speed 3,
            // health 20, panic 0.5 and 5 more experience; animals get 2, 10, 2 and 5.
            prototype.livingType = monster ? EntityLivingType.Monster : EntityLivingType.Animal;
            prototype.particleSpawnPos = particleSpawnPos;
            prototype.moveSpeed = monster ? 3f : 2f;
            prototype.maxHealth = monster ? 20f : 10f;
            prototype.panicTime = monster ? 0.5f : 2f;
            prototype.experience = monster ? 10 : 5;
            prototype.dropItems = monster ? new int[0] : new int[] { 274 }; // raw meat
            prototype.lastTimeTick = -1200; // a day before tick 0: a new cow or sheep is ready at once
            // The prototype's slot is its AnimalType value, so GetEntityByID with that value finds
            // it.
            factory.entityList[prototype.entityID] = prototype;
        }
        ProjectileFactory projectiles = Add<ProjectileFactory>("ProjectileFactory");
        // Indexed by ProjectileType, from Fireball up to WandMagic inclusive.
        projectiles.prefabList = new EntityProjectile[(int)ProjectileType.WandMagic + 1];
        for (ProjectileType type = ProjectileType.Fireball; type <= ProjectileType.WandMagic; type++)
        {
            GameObject prefab = Host.MakePrefab(type.ToString());
            EntityProjectile projectile;
            // Only the arrow is a plain projectile that gravity pulls down. Every other type is
            // magic with a particle system, a 40-block range and an Explosion effect.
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
            // The same prototype goes into both tables: the projectile list by its type and the
            // entity list by its shifted id.
            projectile.entityID = (int)AnimalType.NULL_END + (int)type;
            projectiles.prefabList[(int)type] = projectile;
            factory.entityList[projectile.entityID] = projectile;
        }
        SimpleEffectPool effects = Add<SimpleEffectPool>("SimpleEffectPool");
        // Nine slots indexed by SimpleEffectType, filled from Love through Explosion.
        effects.simpleEffectPrefabList = new GameObject[9];
        for (SimpleEffectType type = SimpleEffectType.Love; type <= SimpleEffectType.Explosion; type++)
        {
            GameObject prefab = Host.MakePrefab(type.ToString());
            prefab.AddComponent<ParticleSystem>();
            TargetFollow follow = prefab.AddComponent<TargetFollow>();
            // Each effect removes itself two seconds after it starts.
            follow.autoDestruct = true;
            follow.destructTime = 2f;
            effects.simpleEffectPrefabList[(int)type] = prefab;
        }
    }

    /// <summary>
    /// The creatures and projectiles within 24 blocks of the player (kind, state, position, health,
    /// debuff), and how many animals and monsters live and how many of them fell below the world.
    /// </summary>
    static void PrintCreatures(World world)
    {
        // Slot 0 counts animals and slot 1 monsters, indexed by the livingType value, as the
        // summary line prints them.
        int[] count = new int[2];
        int below = 0;
        // Flattens AnimalCreator's per-kind lists of living creatures into one sequence.
        foreach (EntityLiving creature in MonoInstance<AnimalCreator>.instance.usingEntityTable.SelectMany(list => list))
        {
            count[(int)creature.livingType]++;
            // A creature below y = 0 counts as below the world, whether or not it is near the
            // player.
            below += creature.pos.y < 0f ? 1 : 0;
            if (Vector3.Distance(creature.pos, world.player.pos) < 24f)
            {
                // State is blank when the creature has no behaviour input, and the debuff appears
                // only when it is not None.
                Console.WriteLine("creature " + creature.animalType + " " + (creature.bevInputData == null ? "" : creature.bevInputData.curState)
                    + " at " + creature.pos + ", health " + creature.health
                    + (creature.buffController.GetBuff() == BuffType.None ? "" : ", " + creature.buffController.GetBuff()));
            }
        }
        // Only active projectiles within 24 of the player are listed.
        foreach (EntityProjectile projectile in UnityEngine.Object.FindObjectsOfType<EntityProjectile>().Where(p => p.gameObject.activeSelf && Vector3.Distance(p.pos, world.player.pos) < 24f))
        {
            Console.WriteLine("projectile " + projectile.projectileType + " at " + projectile.pos);
        }
        Console.WriteLine("creatures: " + count[0] + " animals, " + count[1] + " monsters, " + below + " below the world; player health " + world.player.health);
    }

    /// <summary>
    /// Where the top of the nearest creature of the kind shows on the screen (`tap KIND`); null when
    /// none lives.
    /// </summary>
    public static Vector2? ScreenPointOf(string kind)
    {
        // Enum.Parse throws on a name that is not an AnimalType. The kind's list is sorted by
        // distance to the player and the first taken; an empty list gives null.
        EntityLiving creature = MonoInstance<AnimalCreator>.instance.usingEntityTable[(int)Enum.Parse(typeof(AnimalType), kind)]
            .OrderBy(c => Vector3.Distance(c.pos, World.instance.player.pos)).FirstOrDefault();
        if (creature == null)
        {
            return null;
        }
        // Aims at 90% of the creature's height above its position. For example, a creature 2 high
        // is tapped 1.8 above its feet.
        return Camera.main.WorldToScreenPoint(creature.pos + Vector3.up * (creature.height * 0.9f));
    }

    /// <summary>
    /// PathFinder's search from the block at the player's feet to the surface block DX, DZ away;
    /// prints the chain from the goal back to the start.
    /// </summary>
    static void PrintPath(World world, Vector3i feet, int dx, int dz)
    {
        PathFinder finder = new PathFinder();
        // The start is set on the finder before the search, and the search is given no entity.
        finder.testStartPoint = feet;
        int x = feet.x + dx, z = feet.z + dz;
        // The goal is one above the surface height at the offset column, the block where a
        // creature would stand, searched within 64.
        PathPoint point = finder.CreateEntityPathTo(null, x, world.map.GetHeight(x, z) + 1, z, 64f);
        // Follows parent links from the goal back, so the start prints last. A null result prints
        // nothing.
        for (; point != null; point = point.parent)
        {
            // Each step also names the block under it, the one the path stands on.
            Console.WriteLine("path " + point + " " + world.map.GetBlockType(point.xCoord, point.yCoord - 1, point.zCoord));
        }
    }

    /// <summary>
    /// The package screens: the HUD's quick slots and backpack button, the backpack with its tabs
    /// (equipment, crafting, skill, mount), the oven and the chest, and the icon table, whose
    /// blank placeholder sprites are named after the blocks and items.
    /// </summary>
    static void BuildPackageScreens(GameSceneController scene)
    {
        // Makes a bare child object, active unless told otherwise, and returns its transform.
        Transform Child(string name, Component parent, bool active = true)
        {
            GameObject go = new GameObject(name);
            go.transform.parent = parent.transform;
            go.SetActive(active);
            return go.transform;
        }
        // Turns an object into a package slot: an icon button, a count, a durability bar and a
        // hidden "selected" highlight.
        NewUIItemPackageEntry Fill(GameObject go)
        {
            NewUIItemPackageEntry entry = go.AddComponent<NewUIItemPackageEntry>();
            entry.imgBt = SpriteButton("imgBt", entry).GetComponent<UISprite>();
            entry.txtNum = Label("txtNum", entry);
            entry.durabilityBar = Add<NewUIDurabilityBar>("durability", entry);
            entry.imgSelected = Add<UISprite>("selected", entry);
            entry.imgSelected.spriteName = "selected";
            entry.imgSelected.enabled = false;
            return entry;
        }
        NewUIItemPackageEntry[] Slots(string prefix, Component parent, int count)
        {
            // Builds count slots named prefix0, prefix1 and so on under parent. For example,
            // Slots("item", bag, 30) makes item0 through item29.
            return Enumerable.Range(0, count).Select(i => Fill(Child(prefix + i, parent).gameObject)).ToArray();
        }

        UIItemIconFactory icons = Add<UIItemIconFactory>("UIItemIconFactory");
        // Every BlockType maps to a sprite named after it, with the block's numeric value as the
        // id.
        var iconRows = Enum.GetValues(typeof(BlockType)).Cast<BlockType>().Select(t => new TextureIDEntry { id = (int)t, spriteName = t.ToString() }).ToList();
        // Each Items row adds an entry: field 0 is parsed as the id and field 1 is the sprite
        // name. A row whose first field is not a number makes int.Parse throw.
        iconRows.AddRange(DataReader.ReadLines("Items").Select(line => DataReader.Split(line)).Select(f => new TextureIDEntry { id = int.Parse(f[0]), spriteName = f[1] }));
        icons.textureIDEntrys = iconRows.ToArray();

        NewUIPlaying playing = scene.uiPlaying;
        playing.gameObject.AddComponent<UIPanel>();
        playing.shortPackage = Child("ShortPackage", playing).gameObject;
        // Ten quick slots sit under ShortPackage.
        playing.shortEntrys = Slots("item", playing.shortPackage.transform, 10);
        playing.imgPackage = SpriteButton("btPackage", playing).GetComponent<UISprite>();
        // The backpack button's event knows the HUD that owns it.
        playing.imgPackage.gameObject.AddComponent<UIPackageButtonEvent>().uiPlaying = playing;
        // The button mask starts inactive.
        playing.buttonMask = Child("buttonMask", playing, false).gameObject;
        playing.txtCoins = Label("txtCoins", playing);
        playing.txtGems = Label("txtGems", playing);
        playing.bossHealthBar = Add<UISlider>("BossHealth", playing);
        // The boss bar is hidden until a boss fight; PrintScreen reads its value in the boss
        // stage.
        playing.bossHealthBar.gameObject.SetActive(false);

        NewUIPackage package = scene.uiPackage;
        package.uiPanelPackage = package.gameObject.AddComponent<UIPanel>();
        package.btClose = SpriteButton("btClose", package);
        package.buttonMask = Child("buttonMask", package, false).gameObject;
        // The tab holder, equipment tab and crafting tab are children of the package panel.
        NewUITabHolder holder = package.uiTabHolder = Add<NewUITabHolder>("Tabs", package);
        NewUITabEquip equip = package.uiTabEquip = Add<NewUITabEquip>("TabEquip", package);
        NewUITabCrafting crafting = package.uiTabCrafting = Add<NewUITabCrafting>("TabCrafting", package);
        // The tab order is equipment, crafting, skill, mount. Find needs "TabSkill" to be a direct
        // child of the package, as BuildProgressionScreens made it. This order also decides
        // tabIndex below and the [3] that BuildTutorial reads.
        holder.tabs = new[] { equip.gameObject, crafting.gameObject, package.transform.Find("TabSkill").gameObject, package.uiTabMount.gameObject };
        holder.tabButtons = new[] { "tabEquip", "tabCrafting", "tabSkill", "tabMount" }.Select((name, i) =>
        {
            // Each tab button is named after its tab, with the selected sprite taking a "Selected"
            // suffix, for example "tabMountSelected". Its click event carries the index of its
            // place in the list.
            TabButtonEntry tab = SpriteButton(name, holder).AddComponent<TabButtonEntry>();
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
        // The layout gets a UI Root of its own, created here as a scene root.
        tabBar.uiRoot = Add<UIRoot>("UI Root");
        // The bar lays out the four tab buttons' transforms, starting at an offset of 100.
        tabBar.trTab = holder.tabButtons.Select(tab => tab.transform).ToArray();
        tabBar.initOffset = 100;

        // Thirty bag slots under a Bag child, and four equipment slots on the tab itself.
        equip.itemEntrys = Slots("item", Child("Bag", equip), 30);
        equip.equipEntrys = Slots("equip", equip, 4);
        EquipMaterialController model = equip.equipMaterialController = Add<EquipMaterialController>("PlayerModel", equip);
        // Each body part is one renderer under the preview model.
        Renderer[] Part(string name) => new Renderer[] { Add<MeshRenderer>(name, model) };
        // Five materials per set, named for example main0 through main4.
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
        UIEquipShowStatusEvent showStatus = SpriteButton("imgPlayer", equip).AddComponent<UIEquipShowStatusEvent>();
        showStatus.uiTabEquip = equip;
        // Dragging on imgPlayer turns the preview model at speed 1; the same button's event
        // reaches the equipment tab.
        showStatus.target = model.transform;
        showStatus.speed = 1f;
        // The status dialog with health and damage starts hidden.
        equip.dialogStatus = Child("Status", equip, false).gameObject;
        equip.txtHealth = Label("txtHealth", equip.dialogStatus.transform);
        equip.txtDamage = Label("txtDamage", equip.dialogStatus.transform);

        // One craft entry prefab, shared by the crafting tab and the oven.
        NewUIItemCraftEntry craftPrefab = Host.MakePrefab("CraftEntry").AddComponent<NewUIItemCraftEntry>();
        craftPrefab.imgBt = SpriteButton("imgBt", craftPrefab).GetComponent<UISprite>();
        craftPrefab.txtNum = Label("txtNum", craftPrefab);
        craftPrefab.txtMaterial = Label("txtMaterial", craftPrefab);
        crafting.prefabCraftEntry = craftPrefab.gameObject;
        crafting.craftList = Child("Recipes", crafting).gameObject;
        // Recipe copies step 80 right and 80 down.
        crafting.craftPosOffset = new Vector2(80f, -80f);
        package.gameObject.SetActive(false);

        NewUIConverter oven = scene.uiConverter = Add<NewUIConverter>("UIConverter");
        // The oven reuses the crafting prefab and layout, with four queue slots and a fuel dialog
        // of six slots.
        oven.prefabCraftEntry = craftPrefab.gameObject;
        oven.craftList = Child("Recipes", oven).gameObject;
        oven.craftPosOffset = new Vector2(80f, -80f);
        oven.uiQueueEntrys = Slots("queue", oven, 4);
        oven.btFuel = SpriteButton("btFuel", oven);
        oven.btClose = SpriteButton("btClose", oven);
        oven.dialogFuel = Child("DialogFuel", oven).gameObject;
        // Touching the fuel dialog's background goes to the oven through this event.
        SpriteButton("background", oven.dialogFuel.transform).AddComponent<UIConverterFuelBackgroundTouchEvent>().uiConverter = oven;
        oven.fuelEntrys = Slots("fuel", oven.dialogFuel.transform, 6);
        oven.txtFuel = Label("txtFuel", oven);
        oven.progressBar = Add<UISlider>("Progress", oven);
        // The oven starts hidden.
        oven.gameObject.SetActive(false);

        UIChest chest = scene.uiChest = Add<UIChest>("UIChest");
        chest.buttonMask = Child("buttonMask", chest, false).gameObject;
        chest.imgClose = SpriteButton("btClose", chest).GetComponent<UISprite>();
        // The chest's slot prefab is a package slot built on a prefab object, shared by both
        // grids.
        GameObject slotPrefab = Fill(Host.MakePrefab("ItemEntry")).gameObject;
        UIChestPackage Grid(string name)
        {
            // Both grids get the same layout: a scroll view on the grid itself, a "first" child as
            // origin, steps of 60 right and 60 down, and an inactive button mask.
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
        // Each grid points at the other, so a moved item knows which grid receives it.
        chest.uiChestPackage.otherPackage = chest.uiChestPlayerPackage;
        chest.uiChestPlayerPackage.otherPackage = chest.uiChestPackage;
        // The chest starts hidden.
        chest.gameObject.SetActive(false);
    }

    /// <summary>
    /// The touch reader and the jump button, the hand's animations and arrow spawn point, the dig
    /// outline and progress, the four markers with the compass, and the revive button.
    /// </summary>
    static void BuildPlayerInput(GameSceneController scene, EntityPlayer player, Camera camera)
    {
        InputHandler input = Add<InputHandler>("InputHandler");
        // The touch reader drives the player built in BuildGame.
        input.player = player;
        UISprite jump = Add<UISprite>("JumpButton", scene.uiPlaying);
        jump.spriteName = "jump";
        jump.gameObject.AddComponent<UIEventListener>();
        // The jump button's event reaches the InputHandler directly.
        jump.gameObject.AddComponent<UIPlayingJumpButtonEvent>().inputHandler = input;

        HandHolder hand = player.handHolder;
        hand.player = player;
        hand.arrowSpawnPos = new GameObject("ArrowSpawnPos").transform;
        // Parented to the camera, so arrows leave from a point that turns with the view, slightly
        // right, below and ahead.
        hand.arrowSpawnPos.parent = camera.transform;
        hand.arrowSpawnPos.localPosition = new Vector3(0.3f, -0.2f, 0.5f);
        PlayerAnimationController animations = hand.animationController = hand.gameObject.AddComponent<PlayerAnimationController>();
        // No arrow renderers are given to the animation controller.
        animations.arrowRenderer = new Renderer[0];
        animations.animRightHand = Add<Animation>("RightHand", hand);
        animations.animLeftHand = Add<Animation>("LeftHand", hand);
        // Fire goes to the left hand and the rest to the right. Hit and Fire play once for 0.3,
        // Draw holds its last frame, and the others loop for 1. Names take a "handHolder" prefix,
        // for example "handHolderWalk".
        foreach (string clip in new[] { "Idle", "Walk", "Eat", "Draw", "Hit", "Fire" })
        {
            (clip == "Fire" ? animations.animLeftHand : animations.animRightHand).AddClip(new AnimationClip
            {
                length = clip == "Hit" || clip == "Fire" ? 0.3f : 1f,
                wrapMode = clip == "Hit" || clip == "Fire" ? WrapMode.Once : clip == "Draw" ? WrapMode.ClampForever : WrapMode.Loop
            }, "handHolder" + clip);
        }

        MeshFilter frame = Add<MeshFilter>("AABBWireFrame");
        // Bit 0 of i picks x, bit 1 picks y and bit 2 picks z. For example, i = 5 (binary 101)
        // gives (0.5, -0.5, 0.5). The eight results are the corners of a unit cube around the
        // origin.
        frame.mesh.vertices = Enumerable.Range(0, 8).Select(i => new Vector3((i & 1) - 0.5f, (i >> 1 & 1) - 0.5f, (i >> 2) - 0.5f)).ToArray();
        frame.gameObject.AddComponent<MeshRenderer>();
        frame.gameObject.AddComponent<AABBWireFrame>();
        // Dig progress hangs on the HUD and maps from the main camera's view to its own UI camera.
        DiggingProgress dig = scene.diggingProgress = Add<DiggingProgress>("DiggingProgress", scene.uiPlaying);
        dig.mainCamera = camera;
        dig.uiCamera = Add<Camera>("UICamera");
        dig.trParent = dig.transform;
        dig.imgBackground = Add<UISprite>("DigBackground", dig);
        dig.imgForeground = Add<UISprite>("DigProgress", dig);
        // Both dig images stay hidden until digging starts.
        dig.imgBackground.enabled = dig.imgForeground.enabled = false;
        dig.particleSpark = Add<ParticleSystem>("DigSpark", dig);

        // Finds the IndicatorManager from BuildGame and replaces its empty list.
        IndicatorManager indicators = UnityEngine.Object.FindObjectOfType<IndicatorManager>();
        Compass compass = indicators.compass = Add<Compass>("Compass", scene.uiPlaying);
        compass.trCamera = camera.transform;
        indicators.indicatorList = new Indicator[4];
        compass.imgIndicator = new UISprite[4];
        compass.trIndicatorList = new Transform[4];
        for (int i = 0; i < 4; i++)
        {
            // Each of the four markers is named by its IndicatorManager.Type value. Indicator i
            // and compass arrow i share that name, for example "arrow" + the type's name.
            string type = ((IndicatorManager.Type)i).ToString();
            indicators.indicatorList[i] = Add<Indicator>("Indicator" + type);
            // The indicators start inactive, and so does the compass after the loop.
            indicators.indicatorList[i].gameObject.SetActive(false);
            compass.imgIndicator[i] = Add<UISprite>("CompassArrow" + type, compass);
            compass.imgIndicator[i].spriteName = "arrow" + type;
            compass.trIndicatorList[i] = compass.imgIndicator[i].transform;
        }
        compass.gameObject.SetActive(false);

        Label("txtRevive", scene.uiRevive.transform, "You died.");
        UISprite revive = Add<UISprite>("btRevive", scene.uiRevive.transform);
        revive.spriteName = "revive";
        // The revive sprite calls the controller's Revive when clicked.
        UIEventListener.Get(revive.gameObject).onClick = go => scene.Revive();
    }

    /// <summary>
    /// The HUD's shoot-magic and gain-magic buttons (hidden until learned), each with a cool-down ring
    /// of four segments, and the screen effects of a gain and of a monster's magic on the player, a
    /// sprite and a clip each.
    /// </summary>
    static void BuildMagic(GameSceneController scene)
    {
        NewUICirclePercentage Ring(GameObject button)
        {
            // The ring is a child of its button, built from four "coolDown" segments that switch
            // between white for finished and grey for unfinished.
            NewUICirclePercentage ring = Add<NewUICirclePercentage>("CoolDown", button.transform);
            ring.percentageImg = Enumerable.Range(0, 4).Select(i => Add<UISprite>("coolDown" + i, ring)).ToArray();
            Array.ForEach(ring.percentageImg, sprite => sprite.spriteName = "coolDown");
            ring.finishColor = Color.white;
            ring.unfinishColor = Color.grey;
            // Hides the button, and the ring with it as its child, until the magic is learned.
            button.SetActive(false);
            return ring;
        }
        NewUIPlaying playing = scene.uiPlaying;
        playing.btShootMagic = SpriteButton("btShootMagic", playing);
        playing.shootMagicCoolDown = Ring(playing.btShootMagic);
        playing.btGainMagic = SpriteButton("btGainMagic", playing);
        playing.gainMagicCoolDown = Ring(playing.btGainMagic);

        UIGainMagic screen = scene.uiGainMagic = Add<UIGainMagic>("UIGainMagic");
        // Gain effects and hurt effects each have their own Animation object, which the screen
        // keeps both as component and as GameObject.
        screen.gainScreenAnimation = Add<Animation>("GainFx", screen);
        screen.gameObjectGainFx = screen.gainScreenAnimation.gameObject;
        screen.hurtScreenAnimation = Add<Animation>("HurtFx", screen);
        screen.gameObjectHurtFx = screen.hurtScreenAnimation.gameObject;
        UISprite Effect(string name, Animation fx)
        {
            // The clip takes the effect's name and plays once for 3 seconds, so the name stored in
            // the screen's anim field finds it.
            fx.AddClip(new AnimationClip { length = 3f, wrapMode = WrapMode.Once }, name);
            UISprite sprite = Add<UISprite>("img" + name, fx);
            sprite.spriteName = name;
            return sprite;
        }
        // Each line stores the same string as the screen's animation name and as the clip and
        // sprite name. For example, "Heal" names the clip and the sprite "Heal" on the object
        // "imgHeal".
        screen.imgHeal = Effect(screen.animHeal = "Heal", screen.gainScreenAnimation);
        screen.imgDefence = Effect(screen.animDefence = "Defence", screen.gainScreenAnimation);
        screen.imgHypnosis = Effect(screen.animHypnosis = "Hypnosis", screen.gainScreenAnimation);
        screen.imgPoison = Effect(screen.animPoison = "Poison", screen.hurtScreenAnimation);
        screen.imgHemophagia = Effect(screen.animHemophagia = "Hemophagia", screen.hurtScreenAnimation);
        screen.imgHagMagic = Effect(screen.animHagMagic = "HagMagic", screen.hurtScreenAnimation);
    }

    /// <summary>
    /// The portal screen (a tap on a portal opens it): the Main and Dungeon tabs, the list of
    /// portals, the enter button and the dungeon's requirement; the boss arena's spawn points and
    /// one boss prototype for each row of the dungeon table, at its monster id.
    /// </summary>
    static void BuildPortalScreen(GameSceneController scene, World world)
    {
        UIPortal portal = scene.uiPortal;
        portal.uiPanel = portal.gameObject.AddComponent<UIPanel>();
        // One tab per portal type, each telling the portal screen which type to list.
        foreach (PortalType type in new[] { PortalType.Main, PortalType.Dungeon })
        {
            UISprite tab = Add<UISprite>("tab" + type, portal);
            tab.spriteName = "tab" + type;
            tab.gameObject.AddComponent<UIEventListener>();
            UIPortalSwitchTabEvent click = tab.gameObject.AddComponent<UIPortalSwitchTabEvent>();
            click.uiPortal = portal;
            click.type = type;
        }
        portal.portalListParent = new GameObject("Portals");
        portal.portalListParent.transform.parent = portal.transform;
        // Portal list entries stack downward by 60.
        portal.entryPosOffset = new Vector2(0f, -60f);
        UIPortalEntry entry = Host.MakePrefab("PortalEntry").AddComponent<UIPortalEntry>();
        entry.imgBack = Add<UISprite>("imgBack", entry);
        // The entry's background starts on its normal sprite, and "portalEntrySelected" marks the
        // chosen one.
        entry.normalSpriteName = entry.imgBack.spriteName = "portalEntry";
        entry.selectSpriteName = "portalEntrySelected";
        entry.txtName = Label("txtName", entry);
        portal.prefabPortalEntry = entry.gameObject;
        portal.imgPortalEnter = Add<UISprite>("imgPortalEnter", portal);
        portal.imgPortalEnter.spriteName = "btEnter";
        portal.imgPortalEnterTitle = Label("imgPortalEnterTitle", portal.imgPortalEnter, "Enter");
        portal.txtDescription = Label("txtPortalDescription", portal);
        UISprite close = Add<UISprite>("btPortalClose", portal);
        close.spriteName = "btClose";
        portal.btClose = close.gameObject;
        // The portal screen starts hidden until a portal is tapped.
        portal.gameObject.SetActive(false);

        world.playerSpawnPositionInBossStage = new Vector3(0.5f, 100f, -7.5f);
        world.bossSpawnPosition = new Vector3(0.5f, 90f, 0.5f);
        EntityFactory factory = UnityEngine.Object.FindObjectOfType<EntityFactory>();
        // Each dungeon row adds a boss prototype at its monster id. The list grows to hold that
        // id, and Math.Max keeps it from shrinking. For example, a list of length 50 and id 60
        // becomes length 61. An id already in range overwrites that slot.
        foreach (DungeonInfo dungeon in DataReader.ReadDungeonInfos())
        {
            Array.Resize(ref factory.entityList, Math.Max(factory.entityList.Length, dungeon.monsterID + 1));
            EntityBoss boss = Host.MakePrefab("boss" + dungeon.monsterID).AddComponent<EntityBoss>();
            boss.entityID = dungeon.monsterID;
            // Every boss uses the dragon kind, Monster type, health 20, speed 2, 100 experience,
            // and particles at its own position.
            boss.animalType = AnimalType.dragon;
            boss.livingType = EntityLivingType.Monster;
            boss.particleSpawnPos = boss.transform;
            boss.moveSpeed = 2f;
            boss.maxHealth = 20f;
            boss.experience = 100;
            factory.entityList[boss.entityID] = boss;
        }
    }

    static UIErrorMessage ErrorEntry(string name, Component parent)
    {
        UIErrorMessage entry = Add<UIErrorMessage>(name, parent);
        // Error entries get a description label and a zoom animation but no translate animation.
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
        // Only visible labels with text are listed, each prefixed by its parent's name when it has
        // one.
        foreach (UILabel label in UnityEngine.Object.FindObjectsOfType<UILabel>().Where(l => l.isVisible && l.text != ""))
        {
            Console.WriteLine("label " + (label.transform.parent != null ? label.transform.parent.name + "/" : "") + label.name + ": " + label.text);
        }
        foreach (UISprite sprite in UnityEngine.Object.FindObjectsOfType<UISprite>().Where(s => s.isVisible))
        {
            Console.WriteLine("sprite " + (sprite.transform.parent != null ? sprite.transform.parent.name + "/" : "") + sprite.name + ": " + sprite.spriteName);
        }
        // Counts every active MeshFilter whose mesh has at least one triangle, and prints the
        // count only when some exist.
        int chunkMeshes = UnityEngine.Object.FindObjectsOfType<MeshFilter>().Count(m => m.gameObject.activeInHierarchy && m.mesh != null && m.mesh.triangles.Length > 0);
        if (chunkMeshes > 0)
        {
            Console.WriteLine("chunk meshes: " + chunkMeshes);
        }
        // In scenes without a World, only the labels, sprites and mesh count are printed.
        World world = MonoInstance<World>.instance;
        if (world != null)
        {
            // Besides the load flag, tick and day, prints the player's position and the span of
            // loaded chunks in x and z.
            Console.WriteLine("world: loaded " + world.isLoaded + ", tick " + world.timeTicks + ", day " + world.GetSurvivedDays()
                + ", player at " + world.player.pos + (world.player.isGrounded ? " on the ground" : "")
                + ", chunks " + world.map.chunkRectMinX + ".." + world.map.chunkRectMaxX + " x " + world.map.chunkRectMinZ + ".." + world.map.chunkRectMaxZ);
            PrintCreatures(world);
            // The boss line shows the bar value to two places, and the boss's health only when a
            // boss exists.
            if (world.isInBossStage)
            {
                Console.WriteLine("boss bar " + Math.Round(MonoInstance<GameSceneController>.instance.uiPlaying.bossHealthBar.value, 2)
                    + (world.boss != null ? ", boss health " + Math.Round(world.boss.health, 1) + " of " + world.boss.maxHealth : ", no boss"));
            }
            PrintPlayer(world);
            // The mount slots are filled when the world loads.
            if (world.isLoaded)
            {
                PrintMounts(world);
            }
        }
    }

    /// <summary>
    /// Health, hunger, level and experience, facing, the held item, the package, what the screen's
    /// centre shows and the compass arrows.
    /// </summary>
    static void PrintPlayer(World world)
    {
        EntityPlayer player = world.player;
        HandHolder hand = player.handHolder;
        // Formats an item id and count, for example "the item's name x3", by looking up
        // Item.itemList.
        Func<int, int, string> item = (id, count) => Item.itemList[id].name + " x" + count;
        // Facing is the player's yaw; "down" is the camera's local pitch. Both are rounded to
        // whole degrees.
        Console.WriteLine("player: health " + Math.Round(player.health, 1) + ", hunger " + player.hungerController.hunger
            + ", level " + player.skillManager.Level + " exp " + player.skillManager.ExpValue
            + ", facing " + (int)Math.Round(player.transform.eulerAngles.y) + " down " + (int)Math.Round(Camera.main.transform.localEulerAngles.x)
            + ", holding " + (hand.currentHoldItemId < 0 ? "nothing" : item(hand.currentHoldItemId, hand.GetCurrentHoldItemCount()))
            + ", package: " + string.Join(", ", world.itemPackage.itemEntrys.Where(e => e.id >= 0).Select(e => item(e.id, e.count))));
        PhysicsHelper.RayHitInfo hit;
        // The ray goes from the screen's centre, so the hit is what the crosshair covers.
        Ray ray = Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2f, Screen.height / 2f, 0f));
        if (world.isLoaded && PhysicsHelper.RayCast(ray, out hit, 8f, 4f, false, false))
        {
            // The hit point is nudged a hundredth along the ray, so a point on a block's face
            // falls inside the struck block. Converted to block coordinates, it is then offset by
            // world.centerAxis.
            Console.WriteLine("looking at " + (hit.blockEntityUnion.IsBlock() ? ((BlockType)hit.blockEntityUnion.id).ToString() : hit.blockEntityUnion.entity.name)
                + " at " + ((Vector3i)(hit.point + ray.direction * 0.01f) + world.centerAxis));
        }
        Compass compass = MonoInstance<IndicatorManager>.instance.compass;
        // Compass arrows are listed only while the compass shows, each with its on-screen turn in
        // whole degrees.
        if (compass.gameObject.activeInHierarchy)
        {
            Console.WriteLine("compass: " + string.Join(", ", compass.imgIndicator.Where(s => s.enabled).Select(s => s.name + " turned " + (int)Math.Round(s.transform.localEulerAngles.z))));
        }
    }

    /// <summary>
    /// The unlocked mounts (favour, what they digest, where the summoned one is), the ride, and the
    /// mount tab's page with its preview.
    /// </summary>
    static void PrintMounts(World world)
    {
        TamedEntityManager manager = world.tamedEntityManager;
        // Locked mounts are skipped; each unlocked one prints its favour, the favour it summons
        // from, and any current feeding.
        for (int i = 0; i < manager.entitiesCanBeTamed.Length; i++)
        {
            TamedEntity mount = manager.entitiesCanBeTamed[i];
            FeedController feed = mount.feedController;
            EntityLiving summoned = mount.summonedEntity;
            if (mount.isUnlocked)
            {
                Console.WriteLine("mount " + i + " " + (AnimalType)mount.id + (i == manager.selectedEntity ? " (selected)" : "") + ": favour "
                    + Math.Round(mount.summoningFavorability, 3) + " of " + mount.maxSummoningFavorability + ", summons from " + mount.summoningSucceedFavorability
                    + (feed.currentFeedItem < 0 ? "" : ", eating " + Item.itemList[feed.currentFeedItem].name + " x" + feed.currentFeedCount + " at " + feed.feedPercentage + "%")
                    + (summoned != null && summoned.gameObject.activeSelf ? ", out at " + summoned.pos + (summoned.saddle.enabled ? " with its saddle" : "") : ""));
            }
        }
        if (world.player.isRiding)
        {
            Console.WriteLine("riding the " + world.player.ridingEntity.animalType + " at " + world.player.ridingEntity.pos);
        }
        NewUITabMount tab = MonoInstance<GameSceneController>.instance.uiPackage.uiTabMount;
        if (tab.gameObject.activeInHierarchy)
        {
            // The preview's material name is "normal" or "shadowed", the names BuildMounts gave,
            // so this shows which state the page's preview is in.
            TamedEntityModel model = tab.models[tab.currentPage];
            Console.WriteLine("mount tab: page " + tab.currentPage + ", the " + model.name + " preview is " + model.bodyRenderer[0].sharedMaterial.name);
        }
    }

    /// <summary>
    /// The game scene's commands: `give ITEM COUNT` puts items in the package (the items a save
    /// would hold), `path DX DZ`, `spawn KIND` (a creature two blocks ahead, as a saved chunk would
    /// hold it: the prototype's health and lastTimeTick).
    /// </summary>
    public static void Command(string[] words)
    {
        // Without a World, every command, known or not, is reported as unknown.
        World world = MonoInstance<World>.instance;
        if (world == null)
        {
            Console.WriteLine("unknown command " + string.Join(" ", words));
            return;
        }
        switch (words[0])
        {
            case "give":
                // Takes the first item whose name matches exactly, skipping null slots in the item
                // list.
                int id = Array.FindIndex(Item.itemList, i => i != null && i.name == words[1]);
                if (id < 0)
                {
                    Console.WriteLine("unknown item " + words[1]);
                    break;
                }
                ItemToolProperty tool = Item.GetItemProperty(id) as ItemToolProperty;
                // Tools arrive at their full durability; other items pass -1. A count that is not
                // a number makes int.Parse throw.
                world.itemPackage.AddItem(id, int.Parse(words[2]), tool != null ? tool.durability : -1);
                break;
            case "spawn":
                // The creature is placed two blocks along the player's forward direction.
                Vector3 ahead = world.player.pos + world.player.transform.forward * 2f;
                // The kind name selects the prototype by its entity id, which BuildCreatures set
                // to the AnimalType value; an unknown name makes Enum.Parse throw.
                EntityLiving prototype = (EntityLiving)MonoInstance<EntityFactory>.instance.GetEntityByID((int)Enum.Parse(typeof(AnimalType), words[1]));
                MonoInstance<AnimalCreator>.instance.Create(new AnimalCreateRequest(prototype.animalType, ahead, Quaternion.identity, prototype.maxHealth, prototype.lastTimeTick));
                break;
            case "path":
                // The player's position as a block, shifted by centerAxis, is the start; the two
                // words are the x and z offsets of the goal.
                PrintPath(world, (Vector3i)world.player.pos + world.centerAxis, int.Parse(words[1]), int.Parse(words[2]));
                break;
            default:
                Console.WriteLine("unknown command " + string.Join(" ", words));
                break;
        }
    }
}
