/*
 * Runs the voxel world scene. Awake and Init load data and build the Map, item systems and
 * generators, then GenerateWorld fills a square rect of chunks around the player and sets
 * isLoaded. Each loaded frame, Update moves that rect to follow the player through a background
 * thread (TestAsnycDynamicCreateTearrain, then TestDynamicCreateTearrain2), turns queued chunk
 * meshes into Unity meshes, spawns monsters and advances ticks, while LateUpdate asks the map to
 * build meshes. Scene positions are world block positions minus centerAxis, which ResetCenterAxis
 * snaps to multiples of AXIS_INTERNAL on long jumps. Transport, respawn and the boss stage rebuild
 * the rect in coroutines that clear isLoaded and drive loadedProgress, joining any running
 * background build first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

public class World : MonoInstance<World>
{
	/// <summary>
	/// Instantiated once per rect slot by CreateChunkPrefabs; its ChunkGameObject stays linked to
	/// the chunk in that slot and moves with it when the chunk is recycled.
	/// </summary>
	public Transform chunkPrefab;

	public Transform chunksParent;

	public List<Entity> entities;

	public EntityPlayer player;

	public EntityBoss boss;

	/// <summary>
	/// Spawn point outside the tutorial, in world block coordinates; Init copies one of the two
	/// spawn fields into playerSpawnPosition, and RespawnPlayer uses them directly.
	/// </summary>
	public Vector3 worldPlayerSpawnPosition;

	public Vector3 worldTutorialPlayerSpawnPosition;

	public Vector3 playerSpawnPosition;

	/// <summary>
	/// World chunk coordinates of the player's column, recomputed in open-world Update from the
	/// scene position plus centerAxis; their distance from the rect center is the requested shift.
	/// </summary>
	public int playerInChunkX;

	public int playerInChunkZ;

	public Map map;

	public ITerrainGenerator terrainGenerator;

	public LightProcessor lightProcessor;

	public IMeshGenerator meshGenerator;

	/// <summary>
	/// Mesh generator for the background thread, so TestDynamicCreateTearrain2 does not share
	/// meshGenerator, which the main-thread coroutines use.
	/// </summary>
	private IMeshGenerator asyncMeshGenerator;

	public BaseCampGenerator baseCampGenerator;

	public static bool isUseMultiThread;

	/// <summary>
	/// Default only; Awake replaces it with 6 in the tutorial or (mapSizeLevel + 2) * 4 otherwise,
	/// so level 2 gives 16, and passes it to Map for both axes.
	/// </summary>
	public int mapSize = 16;

	public bool isBaseCampGenerated;

	public Shop shop;

	public BlockRemover blockRemover;

	public BlockAdder blockAdder;

	public ItemPackage itemPackage;

	public ChestPackageController chestPackageController;

	public ItemConverter itemConverter;

	public ItemConverterController itemConverterCtrl;

	public PortalController portalController;

	public HandHolder handHolder;

	/// <summary>
	/// -1 means nothing held; ids below 256 are also used as block types (see OnSetItemSelect).
	/// </summary>
	public int currentHoldItemId = -1;

	/// <summary>
	/// Day-night clock, raised by one each time timeTicker is ready outside the tutorial and boss
	/// stage; GetSurvivedDays divides it by the ticks per day.
	/// </summary>
	public int timeTicks;

	private Regulator timeTicker = new Regulator(1f);

	public TamedEntityManager tamedEntityManager;

	public ItemMeshGenerator itemMeshGenerator;

	/// <summary>
	/// Background streaming build started by TestAsnycDynamicCreateTearrain, null until the first
	/// one; SkipNight, transport, EnterBossStage and OnDestroy join it before replacing the state
	/// it works on.
	/// </summary>
	private Thread thread;

	public System.Random worldRandom;

	public bool isTutorial;

	public bool isInBossStage;

	public Vector3 playerSpawnPositionInBossStage;

	public Vector3 bossSpawnPosition;

	public int bossStageSeed;

	public DungeonInfo bossDungeonInfo;

	public int dungeonIndex;

	/// <summary>
	/// False while a load or transport coroutine runs; Update then only pushes loadedProgress to
	/// the loading bar, so streaming and ticks pause.
	/// </summary>
	public bool isLoaded;

	/// <summary>
	/// Loading bar fraction from 0 to 1, raised by the generation coroutines between yields.
	/// </summary>
	private float loadedProgress;

	public bool needRespawn;

	/// <summary>
	/// Grid spacing in blocks for centerAxis; ResetCenterAxis and ResetCenterAxisOnStart snap
	/// positions to multiples of it on x and z.
	/// </summary>
	public const int AXIS_INTERNAL = 512;

	/// <summary>
	/// World block offset of the scene origin: chunk objects sit at (chunkX &lt;&lt; 4) -
	/// centerAxis.x, and adding it back to a scene position gives world blocks.
	/// </summary>
	public Vector3i centerAxis;

	public Vector3i oldCenterAxis;

	/// <summary>
	/// Startup snap of the spawn position from ResetCenterAxisOnStart; InitPlayerPos subtracts it
	/// to get the player's scene position.
	/// </summary>
	private Vector3i diffAxis;

	/// <summary>
	/// Scratch grids indexed by local rect slot: old marks slots of the current rect that survive
	/// the shift, new marks the slots those chunks land in. The background thread and
	/// AsyncGenereteTerrain both use them.
	/// </summary>
	private bool[,] oldGridIntersectionFlags;

	private bool[,] newGridIntersectionFlags;

	/// <summary>
	/// Outside dynamic build, set after a frame that converted a mesh so the next frame converts
	/// none; conversions then alternate frames.
	/// </summary>
	private bool isLastFrameToMesh;

	private float timeFlag;

	private float genTimeFlag;

	/// <summary>
	/// Set by the first streaming request; from then on Update applies the per-second mesh time
	/// budget.
	/// </summary>
	public bool isDynamicBuild;

	/// <summary>
	/// Sixteen brightness levels; Awake replaces these literals with a quadratic curve.
	/// </summary>
	public static float[] lightValue = new float[]
	{
		0.25f,
		0.3f,
		0.35f,
		0.4f,
		0.45f,
		0.5f,
		0.55f,
		0.6f,
		0.65f,
		0.7f,
		0.75f,
		0.8f,
		0.85f,
		0.9f,
		0.95f,
		1f
	};

	/// <summary>
	/// Set by SkipNight; the next streaming request passes it as needUpdateLight, which rebuilds
	/// lighting and meshes of interior chunks even without movement, and the flag is cleared once
	/// that thread starts.
	/// </summary>
	public bool NeedUpdateSkyLight { get; set; }

	private void Awake()
	{
		// Seeds the global generator from the current millisecond, a value from 0 to 999.
		GlobalData.seed = new System.Random(System.DateTime.Now.Millisecond).Next();
		// Each failed data load asks the application to quit; Awake still carries on with the
		// remaining steps in this call.
		if (!AchievementFileReader.SetAchievementAttribute())
		{
			Application.Quit();
		}
		if (!MoneyFileReader.SetConsumableMoney())
		{
			Application.Quit();
		}
		if (!ItemFileReader.SetItemDrawing())
		{
			Application.Quit();
		}
		if (!GlobalStringManager.Initialize())
		{
			Application.Quit();
		}
		base.Awake();
		// Rewrites lightValue as 0.15 + f * f * 0.85 with f = (i + 1) / 16: index 0 gives about
		// 0.153, index 7 gives 0.3625 and index 15 gives 1.
		for (int i = 0; i < World.lightValue.Length; i++)
		{
			float fraction = (float)(i + 1) / World.lightValue.Length;
			World.lightValue[i] = 0.15f + fraction * fraction * 0.85f;
		}
		Block.InitializeAllBlocks();
		this.isTutorial = GlobalData.isTutorial;
		this.isInBossStage = false;
		if (this.isTutorial)
		{
			this.mapSize = 6;
		}
		else
		{
			this.mapSize = (GlobalData.mapSizeLevel + 2) * 4;
		}
		Block.InitBlockPropertys();
		this.map = new Map(this.mapSize, this.mapSize);
		Item.Init();
		this.itemPackage = new ItemPackage();
		this.itemConverter = new ItemConverter(this.itemPackage);
		this.itemConverterCtrl = new ItemConverterController();
		this.chestPackageController = new ChestPackageController();
		CompundTable.Init();
		this.shop = new Shop();
		if (this.isTutorial)
		{
			this.tamedEntityManager = new TamedEntityManagerInTutorial();
		}
		else
		{
			this.tamedEntityManager = new TamedEntityManager();
		}
		this.tamedEntityManager.Initialize();
		// One cull distance per Unity layer (32); entries left at 0 use the camera's far clip
		// plane, so only the torch fire, living and cutout layers are culled sooner.
		float[] layerCullDistances = new float[32];
		layerCullDistances[LayerMask.NameToLayer("Particle_TorchFire")] = 30f;
		layerCullDistances[LayerMask.NameToLayer("Living")] = 45f;
		layerCullDistances[LayerMask.NameToLayer("Cutout")] = 40f;
		Camera.main.layerCullDistances = layerCullDistances;
		this.itemMeshGenerator = new ItemMeshGenerator();
		SaveHelper.Init();
		SaveHelper.CreateWorldFolder(GlobalData.worldID);
		GlobalDataFile.Init();
		// Sized to the chunk rect, which needs the Map built above; the shift code indexes them by
		// local slot.
		this.oldGridIntersectionFlags = new bool[this.map.chunkRectWidthX, this.map.chunkRectWidthZ];
		this.newGridIntersectionFlags = new bool[this.map.chunkRectWidthX, this.map.chunkRectWidthZ];
		this.loadedProgress = 0.2f;
	}

	/// <summary>
	/// Places the player at a world spawn position: the scene position is the position minus
	/// diffAxis, and the chunk index adds centerAxis back before shifting right by 4. With
	/// centerAxis equal to a diffAxis of 1024, x 1300 gives scene x 276 and chunk 81. diffAxis must
	/// already be set by ResetCenterAxisOnStart.
	/// </summary>
	private void InitPlayerPos(Vector3 position)
	{
		this.playerInChunkX = (MathHelper.FastFloor(position.x) + this.centerAxis.x - this.diffAxis.x >> 4);
		this.playerInChunkZ = (MathHelper.FastFloor(position.z) + this.centerAxis.z - this.diffAxis.z >> 4);
		this.player.transform.position = new Vector3(position.x - this.diffAxis.x, position.y, position.z - this.diffAxis.z);
		this.player.lastPosition = this.player.transform.position;
		this.player.ResetAABB();
		// A saved ride is rebuilt: isRiding is cleared so Mount can run again, the mount is moved
		// to the new position first, then re-registered as the summoned entity.
		if (this.player.isRiding && this.player.ridingEntity != null)
		{
			this.player.isRiding = false;
			this.player.ridingEntity.Transport(this.player.transform.position);
			this.player.Mount(this.player.ridingEntity, false);
			this.tamedEntityManager.SetSummonedEntity(this.player.ridingEntity);
			if (this.player.ridingEntity.saddle != null)
			{
				this.player.ridingEntity.saddle.enabled = true;
			}
		}
	}

	/// <summary>
	/// Maps a hotbar slot to the held item id: a negative slot or an empty entry gives -1. The hand
	/// is updated in every case, and ids below 256 also become the block type that BlockAdder
	/// places, read through a byte cast.
	/// </summary>
	public void OnSetItemSelect(int selectIndex)
	{
		ItemPackageEntry itemPackageEntry = null;
		if (selectIndex < 0)
		{
			this.currentHoldItemId = -1;
		}
		else
		{
			itemPackageEntry = this.itemPackage.GetItemPackageEntry(selectIndex);
			if (itemPackageEntry == null)
			{
				this.currentHoldItemId = -1;
			}
			else
			{
				this.currentHoldItemId = itemPackageEntry.id;
			}
		}
		if (this.currentHoldItemId == -1)
		{
			this.handHolder.SetHoldItem(itemPackageEntry, false);
		}
		else
		{
			this.handHolder.SetHoldItem(itemPackageEntry, false);
			if (this.currentHoldItemId < 256)
			{
				this.blockAdder.ChangeCurrentBlockType((BlockType)(byte)this.currentHoldItemId);
			}
		}
	}

	public void CancelDropItem()
	{
		this.handHolder.CancelDropItem();
	}

	private void Start()
	{
		this.Init();
		this.player.skillManager.RefreshExperience();
	}

	/// <summary>
	/// Runs from Start, after the Awake calls, and its order matters: saved world and player data
	/// load before spawn and axis setup, the axis is snapped before InitPlayerPos reads diffAxis,
	/// grid chunks exist before CreateChunkPrefabs links objects to them, and GenerateWorld starts
	/// last. StartCoroutine runs GenerateWorld's terrain step inside this call, up to its first
	/// yield.
	/// </summary>
	private void Init()
	{
		MonoInstance<TimeManager>.instance.UpdateTime();
		this.portalController = new PortalController(this, this.map);
		if (!DataReader.ReadInitialData())
		{
			Debug.LogError("Error Occurs when read game data");
			Application.Quit();
		}
		MonoInstance<GameSceneController>.instance.SetRenderLevel(GlobalData.mapSizeLevel);
		this.shop.Init(DataReader.ReadShopEntrys());
		// Default clock value handed to the day-night controller unless LoadWorldData, called
		// next, changes it.
		this.timeTicks = 300;
		SaveHelper.LoadWorldData(this);
		LCG.SetSeed(GlobalData.seed);
		MonoInstance<DayNightCycleController>.instance.Initialize(this.timeTicks);
		this.NeedUpdateSkyLight = false;
		MonoInstance<GameSceneController>.instance.uiPortal.Initialize(this.portalController);
		MonoInstance<ParticleController>.instance.ResetRecycleDistance(this.map.chunkRectWidthX);
		this.blockRemover = new BlockRemover(this, this.map);
		this.blockAdder = new BlockAdder(this, this.map);
		this.tamedEntityManager.uiMount = MonoInstance<GameSceneController>.instance.uiPackage.uiTabMount;
		// Each generator gets its own BatchProcessor; the second MeshGenerator is used only by the
		// background thread.
		this.terrainGenerator = new TerrainGenerator(this.map, new BatchProcessor<Chunk>(), new MyTerrainGenMethod(GlobalData.seed));
		this.baseCampGenerator = new BaseCampGenerator(this.map, GlobalData.seed);
		this.lightProcessor = new LightProcessor(new BatchProcessor<Chunk>(), this.map);
		this.meshGenerator = new MeshGenerator(new BatchProcessor<Chunk>(), this.map);
		this.asyncMeshGenerator = new MeshGenerator(new BatchProcessor<Chunk>(), this.map);
		this.thread = null;
		if (this.isTutorial)
		{
			this.playerSpawnPosition = this.worldTutorialPlayerSpawnPosition;
		}
		else
		{
			this.playerSpawnPosition = this.worldPlayerSpawnPosition;
		}
		SaveHelper.LoadPlayerData(this.player, this.itemPackage);
		this.ResetCenterAxisOnStart(this.playerSpawnPosition);
		this.oldCenterAxis = this.centerAxis;
		this.InitPlayerPos(this.playerSpawnPosition);
		this.map.InitializeGridChunks(this.playerInChunkX, this.playerInChunkZ);
		this.CreateChunkPrefabs();
		this.needRespawn = false;
		this.tamedEntityManager.ResetUnlock();
		this.player.hungerController.Init();
		this.OnSetItemSelect(MonoInstance<GameSceneController>.instance.uiPlaying.currentSelect);
		this.player.handHolder.ResetStates();
		SaveHelper.LoadTileEntities(this.itemConverterCtrl, this.portalController);
		// Mixes the world seed with the current millisecond, so two sessions of the same world get
		// different random streams.
		this.worldRandom = new System.Random(GlobalData.seed ^ System.DateTime.Now.Millisecond);
		MonoInstance<AnimalCreator>.instance.IncreaseMaxCountByMapSize(GlobalData.mapSizeLevel);
		base.StartCoroutine(this.GenerateWorld());
		if (this.isTutorial)
		{
			MonoInstance<DayNightCycleController>.instance.moon.renderer.enabled = false;
		}
	}

	/// <summary>
	/// Hands every chunk in the rect to ChunkProvider in slot order, passing needRecycle through.
	/// </summary>
	private void SaveCurrentChunks(bool needRecycle)
	{
		List<Chunk> list = new List<Chunk>();
		for (int i = 0; i < this.map.chunkRectWidthX; i++)
		{
			for (int j = 0; j < this.map.chunkRectWidthZ; j++)
			{
				list.Add(this.map.GetRectLocalChunk(i, j));
			}
		}
		MonoInstance<ChunkProvider>.instance.SaveChunks(list, needRecycle);
	}

	/// <summary>
	/// Writes world data, rect chunks, tile entities, player data and global data in that order and
	/// logs the time of each group; the tutorial and boss stage write nothing. EnterBossStage calls
	/// it with needRecycle true before the rect is replaced.
	/// </summary>
	public void SaveWorldData(bool needRecycle)
	{
		if (this.isTutorial || this.isInBossStage)
		{
			return;
		}
		MyProfiler.Start();
		SaveHelper.SaveWorldData(this);
		MyProfiler.EndAndLog("Save world data: ");
		MyProfiler.Start();
		this.SaveCurrentChunks(needRecycle);
		MyProfiler.EndAndLog("Save chunks: ");
		MyProfiler.Start();
		SaveHelper.SaveTileEntities(this.itemConverterCtrl, this.portalController);
		SaveHelper.SavePlayerData(this.player, this.itemPackage);
		GlobalDataFile.SaveData();
		MyProfiler.EndAndLog("Save other data: ");
	}

	/// <summary>
	/// Shows only the loading bar until isLoaded. Once loaded, in the open world it streams the
	/// chunk rect and converts at most one queued mesh per frame; then it spawns monsters at night
	/// or runs random block ticks by day, and on each timeTicker tick advances the clock and map
	/// ticks.
	/// </summary>
	private void Update()
	{
		if (!this.isLoaded)
		{
			MonoInstance<GameSceneController>.instance.SetLoadedProgress(this.loadedProgress);
			return;
		}
		MonoInstance<TimeManager>.instance.UpdateTime();
		if (!this.isTutorial && !this.isInBossStage)
		{
			this.UpdateChunkRectByPlayer(this.player.pos);
			bool canMesh = true;
			if (this.isDynamicBuild)
			{
				// In dynamic build mode meshes are built until genTimeFlag, the time spent building
				// them this second, passes 0.2. Both timers are cleared every second.
				this.isLastFrameToMesh = false;
				this.timeFlag += Time.deltaTime;
				if (this.genTimeFlag > 0.2f)
				{
					canMesh = false;
				}
				if (this.timeFlag > 1f)
				{
					this.timeFlag = 0f;
					this.genTimeFlag = 0f;
				}
			}
			if (canMesh && !this.isLastFrameToMesh && this.map.chunksNeedToMesh.Count > 0)
			{
				this.isLastFrameToMesh = true;
				Chunk chunk = null;
				// Skips null chunks, chunks already converted, and chunks still flagged
				// needGenMesh.
				while (this.map.chunksNeedToMesh.Count > 0)
				{
					// Entries this loop skips are dropped from the queue, not put back.
					chunk = this.map.chunksNeedToMesh.Dequeue();
					if (chunk != null && !chunk.chunkGameObject.hasConvertToUnityMesh && !chunk.needGenMesh)
					{
						break;
					}
				}
				if (chunk != null && !chunk.chunkGameObject.hasConvertToUnityMesh && !chunk.needGenMesh)
				{
					// Scene position of the chunk: its world block origin chunkX * 16 minus
					// centerAxis, so chunk 70 with an axis of 1024 sits at x 96.
					chunk.chunkGameObject.newPos = new Vector3((chunk.chunkX << 4) - this.centerAxis.x, 0f, (chunk.chunkZ << 4) - this.centerAxis.z);
					chunk.chunkGameObject.CreateFromChunk(chunk);
					chunk.chunkGameObject.transform.position = chunk.chunkGameObject.newPos;
					if (this.isDynamicBuild)
					{
						// Only frames that converted a mesh add to the budget; at about 60 frames
						// per second, roughly 12 conversions use up 0.2 before the next reset.
						this.genTimeFlag += Time.deltaTime;
					}
				}
			}
			else
			{
				this.isLastFrameToMesh = false;
			}
		}
		if (MonoInstance<DayNightCycleController>.instance.IsAtNight())
		{
			// In the boss stage monsters spawn only while a boss exists and is alive; elsewhere
			// each night frame calls SpawnMonster.
			if (!this.isInBossStage || (this.boss != null && !this.boss.IsDead))
			{
				this.map.SpawnMonster(this);
			}
		}
		else if (!this.isInBossStage && !this.isTutorial)
		{
			this.map.RandomUpdateTick(this);
		}
		if (this.timeTicker.IsReady(Time.deltaTime))
		{
			if (!this.isInBossStage && !this.isTutorial)
			{
				this.timeTicks++;
				MonoInstance<DayNightCycleController>.instance.SetTime(this.timeTicks);
			}
			// Map ticks stop in the boss stage and, in the tutorial, wait until the tutorial
			// allows updates; tamed entities tick in every mode.
			if (!this.isInBossStage && (!this.isTutorial || MonoInstance<TutorialManager>.instance.EnableUpdate))
			{
				this.map.UpdateTick(this);
			}
			this.tamedEntityManager.UpdateTick();
		}
	}

	/// <summary>
	/// Waits for a running streaming build, which reads World.instance, before the scene goes.
	/// </summary>
	private new void OnDestroy()
	{
		if (this.IsBackgroundThreadWorking)
		{
			this.thread.Join();
		}
		base.OnDestroy();
	}

	/// <summary>
	/// Runs map.GenMesh every frame after all Update calls, including while loading.
	/// </summary>
	private void LateUpdate()
	{
		this.map.GenMesh(this);
	}

	/// <summary>
	/// Works out how many chunks the player is from the rect center and requests a shift by that
	/// much. With rect min 60 and width 16 the center is 68; a player at world x 1105 is in chunk
	/// 69, so deltaX is 1. A zero shift with no pending light update returns at once in
	/// TestAsnycDynamicCreateTearrain.
	/// </summary>
	private void UpdateChunkRectByPlayer(Vector3 playerPos)
	{
		int centerChunkX = this.map.chunkRectMinX + (this.map.chunkRectWidthX >> 1);
		int centerChunkZ = this.map.chunkRectMinZ + (this.map.chunkRectWidthZ >> 1);
		this.playerInChunkX = (MathHelper.FastFloor(playerPos.x) + this.centerAxis.x >> 4);
		this.playerInChunkZ = (MathHelper.FastFloor(playerPos.z) + this.centerAxis.z >> 4);
		int deltaX = this.playerInChunkX - centerChunkX;
		int deltaZ = this.playerInChunkZ - centerChunkZ;
		this.TestAsnycDynamicCreateTearrain(new World.DeltaData(deltaX, deltaZ, this.NeedUpdateSkyLight));
	}

	/// <summary>
	/// Creates one chunk object per rect slot, named after its chunk, parented under chunksParent
	/// and placed at the chunk's world block origin minus centerAxis. Only Init calls it;
	/// afterwards the objects stay with their Chunk when the shift code recycles it.
	/// </summary>
	private void CreateChunkPrefabs()
	{
		for (int i = 0; i < this.map.chunkRectWidthX; i++)
		{
			for (int j = 0; j < this.map.chunkRectWidthZ; j++)
			{
				Chunk rectLocalChunk = this.map.GetRectLocalChunk(i, j);
				Vector3 chunkPosition = new Vector3(rectLocalChunk.chunkX * this.map.chunkBlockCountX - this.centerAxis.x, 0f, rectLocalChunk.chunkZ * this.map.chunkBlockCountZ - this.centerAxis.z);
				Transform transform = UnityEngine.Object.Instantiate(this.chunkPrefab, chunkPosition, Quaternion.identity) as Transform;
				transform.parent = this.chunksParent;
				transform.name = rectLocalChunk.ToString();
				ChunkGameObject chunkGameObject = transform.GetComponent<ChunkGameObject>();
				rectLocalChunk.chunkGameObject = chunkGameObject;
				rectLocalChunk.chunkGameObject.newPos = chunkPosition;
				chunkGameObject.Init();
			}
		}
	}

	/// <summary>
	/// Builds the whole rect in stages, yielding a frame between them so the loading bar shows 0.4,
	/// 0.6, 0.8 and 1: terrain for all chunks, decorations for visible ones, the base camp once,
	/// lighting, then meshes, all converted in one pass. It ends by saving base-camp chunks and
	/// world data, marking the world loaded and starting the revive flow if the player was loaded
	/// dead.
	/// </summary>
	private IEnumerator GenerateWorld()
	{
		List<Chunk> visibleChunks = this.map.GetAllVisibleChunks();
		List<Chunk> allChunks = this.map.GetAllChunks();
		MyProfiler.Start();
		this.GenerateTerrain(allChunks);
		MyProfiler.EndAndLog("Generate Terrain");
		this.loadedProgress = 0.4f;
		yield return new WaitForEndOfFrame();
		MyProfiler.Start();
		this.GenerateWorldDecorations(visibleChunks);
		MyProfiler.EndAndLog("Generate World Decorations");
		// Built around the spawn position and flagged, so later calls in this session skip it.
		if (!this.isBaseCampGenerated && !this.isTutorial)
		{
			MyProfiler.Start();
			this.baseCampGenerator.GenerateBuildings(this.playerSpawnPosition);
			this.isBaseCampGenerated = true;
			MyProfiler.EndAndLog("Generate Base Camp");
		}
		MyProfiler.Start();
		this.GenerateLighting(allChunks);
		MyProfiler.EndAndLog("Generate Lighting");
		this.loadedProgress = 0.6f;
		yield return new WaitForEndOfFrame();
		// Sorted so GenerateMeshes receives chunks in order of distance from the rect center.
		allChunks.Sort(new Comparison<Chunk>(this.ChunksComparedByDistanceFromMapCenter));
		MyProfiler.Start();
		int i = 0;
		while (i < allChunks.Count)
		{
			// All flags are cleared and then set only on visible chunks, so rect chunks that are
			// not visible enter GenerateMeshes with needGenMesh false.
			allChunks[i].needGenMesh = false;
			i++;
		}
		int j = 0;
		while (j < visibleChunks.Count)
		{
			visibleChunks[j].needGenMesh = true;
			j++;
		}
		this.meshGenerator.GenerateMeshes(allChunks);
		MyProfiler.EndAndLog("Generate Meshes");
		this.loadedProgress = 0.8f;
		yield return new WaitForEndOfFrame();
		Chunk chunk = null;
		// Unlike Update, this drains the whole queue in one frame while the loading bar is up.
		while (this.map.chunksNeedToMesh.Count > 0)
		{
			chunk = this.map.chunksNeedToMesh.Dequeue();
			chunk.chunkGameObject.newPos = new Vector3((chunk.chunkX << 4) - this.centerAxis.x, 0f, (chunk.chunkZ << 4) - this.centerAxis.z);
			chunk.chunkGameObject.CreateFromChunk(chunk);
			chunk.chunkGameObject.transform.position = chunk.chunkGameObject.newPos;
		}
		MonoInstance<ChunkProvider>.instance.SaveChunks(this.baseCampGenerator.populatedChunks, false);
		if (!this.isInBossStage && !this.isTutorial)
		{
			SaveHelper.SaveWorldData(this);
		}
		this.loadedProgress = 1f;
		// Holds the full bar for half a second before the scene is shown.
		yield return new WaitForSeconds(0.5f);
		this.isLoaded = true;
		MonoInstance<TimeManager>.instance.SetSceneTime();
		MonoInstance<GameSceneController>.instance.HideProgress();
		if (this.player.IsDead)
		{
			MonoInstance<GameSceneController>.instance.ShowRevive();
			this.player.OnStartDie();
		}
		this.oldCenterAxis = this.centerAxis;
		if (this.isTutorial)
		{
			NGUITools.SetActive(MonoInstance<TutorialManager>.instance.btSkip, true);
		}
		yield break;
	}

	private void GenerateWorldDecorations(List<Chunk> chunks)
	{
		this.terrainGenerator.Populate(chunks);
	}

	private void GenerateLighting(List<Chunk> chunks)
	{
		this.lightProcessor.LightChunks(chunks);
		this.lightProcessor.SpreadExtBoundarySkyLight(chunks);
	}

	private void GenerateTerrain(List<Chunk> chunks)
	{
		this.terrainGenerator.GenerateChunkTerrain(chunks);
	}

	/// <summary>
	/// Orders chunks by straight-line distance in chunk units from the rect center; chunk z goes
	/// into the vector's y and the third axis is 0. Ties compare equal, and List.Sort does not keep
	/// their order.
	/// </summary>
	private int ChunksComparedByDistanceFromMapCenter(Chunk firstChunk, Chunk secondChunk)
	{
		Vector3 rectCenter = new Vector3(this.map.GetChunkRectCenterX(), this.map.GetChunkRectCenterZ(), 0f);
		return Vector3.Distance(new Vector3(firstChunk.chunkX, firstChunk.chunkZ, 0f), rectCenter).CompareTo(Vector3.Distance(new Vector3(secondChunk.chunkX, secondChunk.chunkZ, 0f), rectCenter));
	}

	/// <summary>
	/// Uses up one held item only when BlockAdder actually placed a block; a water bucket becomes
	/// an empty bucket with a water sound instead. Nothing happens with an empty hand or a zero
	/// count.
	/// </summary>
	public void AddBlockAt(Vector3 rayHitPos)
	{
		if (this.currentHoldItemId < 0)
		{
			return;
		}
		if (this.handHolder.GetCurrentHoldItemCount() > 0 && this.blockAdder.AddBlockAt(rayHitPos))
		{
			if (this.handHolder.currentHoldItemId == Item.waterBucket.id)
			{
				this.handHolder.ChangeCurrentHoldItem(Item.emptyBucket.id);
				MonoInstance<AudioManager>.instance.PlayBlockWater();
			}
			else
			{
				this.handHolder.RemoveCurrentHoldItem(false);
			}
		}
	}

	/// <summary>
	/// Takes a scene block position and converts it to world blocks with centerAxis, so scene x 10
	/// with an axis of 1024 is world 1034, chunk 64, local x 10. Only grass or dirt with air above
	/// turns into farmland with metadata 0, and the chunk is flagged markedUpdate.
	/// </summary>
	public void SetDirtToFarmland(Vector3i position)
	{
		position += this.centerAxis;
		if (!this.map.IsBlockExist(position.x, position.y, position.z))
		{
			return;
		}
		BlockType blockType = this.map.GetBlockType(position.x, position.y, position.z);
		if (blockType == BlockType.GrassLand || blockType == BlockType.Dirt)
		{
			// y < Chunk.SIZE_Y - 1 keeps the block above within the column.
			if (position.y < Chunk.SIZE_Y - 1 && this.map.GetBlockType(position.x, position.y + 1, position.z) == BlockType.Air)
			{
				int chunkX = position.x >> 4;
				int chunkZ = position.z >> 4;
				// The masks give the local block index for negative coordinates too: -1 gives 15 in
				// chunk -1.
				int blockX = position.x & Chunk.SIZE_X_MASK;
				int blockY = position.y;
				int blockZ = position.z & Chunk.SIZE_Z_MASK;
				Chunk chunk = this.map.GetChunk(chunkX, chunkZ);
				chunk.SetBlockType(blockX, blockY, blockZ, BlockType.FarmLand);
				chunk.SetBlockMetaData(blockX, blockY, blockZ, 0);
				chunk.markedUpdate = true;
			}
		}
	}

	/// <summary>
	/// Refuses with a message by day, in a dungeon or while hurt, checked in that order. Otherwise
	/// it waits for any background build, empties the mesh queue, jumps the clock to day and sets
	/// NeedUpdateSkyLight, so the next open-world Update relights and remeshes the rect.
	/// </summary>
	public void SkipNight()
	{
		if (!MonoInstance<DayNightCycleController>.instance.IsSkyDark())
		{
			MonoInstance<GameSceneController>.instance.uiMessage.ShowErrorMessage(GlobalStringManager.dict["error_sleep_day"]);
			return;
		}
		if (this.isInBossStage)
		{
			MonoInstance<GameSceneController>.instance.uiMessage.ShowErrorMessage(GlobalStringManager.dict["error_sleep_dungeon"]);
			return;
		}
		if (this.player.IsInHurtState)
		{
			MonoInstance<GameSceneController>.instance.uiMessage.ShowErrorMessage(GlobalStringManager.dict["error_sleep_hurt"]);
			return;
		}
		if (this.IsBackgroundThreadWorking)
		{
			this.thread.Join();
		}
		this.map.chunksNeedToMesh.Clear();
		this.timeTicks = MonoInstance<DayNightCycleController>.instance.SetToDayTime(this.timeTicks);
		MonoInstance<DayNightCycleController>.instance.ForceSetTime(this.timeTicks);
		this.NeedUpdateSkyLight = true;
		MonoInstance<GameSceneController>.instance.TweenBlackMask();
	}

	public void TransportPlayer(Vector3 position)
	{
		this.needRespawn = false;
		this.CreateTerrainAfterTransport(position);
	}

	/// <summary>
	/// Moves the player to a world position and rebuilds around it. ResetCenterAxis runs before
	/// Transport because it compares the target with the player's current position. The shift is
	/// counted from the current rect center to the target chunk; position is already in world
	/// blocks, so centerAxis is not added.
	/// </summary>
	private void CreateTerrainAfterTransport(Vector3 position)
	{
		if (this.IsBackgroundThreadWorking)
		{
			this.thread.Join();
		}
		this.ResetCenterAxis(position);
		Vector3 scenePosition = new Vector3(position.x - this.centerAxis.x, position.y, position.z - this.centerAxis.z);
		this.player.Transport(scenePosition);
		int centerChunkX = this.map.chunkRectMinX + (this.map.chunkRectWidthX >> 1);
		int centerChunkZ = this.map.chunkRectMinZ + (this.map.chunkRectWidthZ >> 1);
		this.playerInChunkX = (MathHelper.FastFloor(position.x) >> 4);
		this.playerInChunkZ = (MathHelper.FastFloor(position.z) >> 4);
		int deltaX = this.playerInChunkX - centerChunkX;
		int deltaZ = this.playerInChunkZ - centerChunkZ;
		this.isLoaded = false;
		this.loadedProgress = 0f;
		MonoInstance<GameSceneController>.instance.ShowProgress();
		// Leaving a dungeon restores the overworld clock, sun, indicator and render level,
		// recenters the map on the target chunk, clears the pools and rebuilds everything with
		// GenerateWorld.
		if (this.isInBossStage)
		{
			MonoInstance<DayNightCycleController>.instance.Initialize(this.timeTicks);
			this.NeedUpdateSkyLight = false;
			this.isInBossStage = false;
			if (GlobalData.showIndicator)
			{
				MonoInstance<IndicatorManager>.instance.ShowIndicator();
			}
			MonoInstance<AudioManager>.instance.StopDungeonMusic();
			MonoInstance<GameSceneController>.instance.uiPlaying.SetBossHealthVisibility(false);
			this.map.ResetMapCenter(this.playerInChunkX, this.playerInChunkZ);
			MonoInstance<GameSceneController>.instance.SetRenderLevel(GlobalData.mapSizeLevel);
			MonoInstance<DayNightCycleController>.instance.sun.renderer.enabled = true;
			this.RecycleAllUnusedInPool();
			base.StartCoroutine(this.GenerateWorld());
		}
		else
		{
			// A zero shift keeps the tutorial rect in place.
			if (this.isTutorial)
			{
				deltaX = deltaZ = 0;
			}
			// Runs on the main thread with isLoaded false, so Update does not stream at the same
			// time.
			base.StartCoroutine(this.AsyncGenereteTerrain(new World.DeltaData(deltaX, deltaZ, this.NeedUpdateSkyLight)));
			this.NeedUpdateSkyLight = false;
		}
	}

	/// <summary>
	/// Starts a background build that shifts the rect by the delta, holding a lock on this while
	/// deciding. If a build is running and the shift is at most one chunk on each axis, it returns
	/// and the next Update asks again; larger shifts wait for the running build and then start a
	/// new one. Exceptions are logged as warnings and the lock is released in finally.
	/// </summary>
	public void TestAsnycDynamicCreateTearrain(World.DeltaData deltaData)
	{
		if (!deltaData.needUpdateLight && deltaData.deltaX == 0 && deltaData.deltaZ == 0)
		{
			return;
		}
		this.isDynamicBuild = true;
		Monitor.Enter(this);
		try
		{
			if (this.thread != null)
			{
				if ((this.thread.ThreadState & System.Threading.ThreadState.Stopped) == 0 && (this.thread.ThreadState & System.Threading.ThreadState.Unstarted) == 0 && Mathf.Abs(deltaData.deltaX) <= 1 && Mathf.Abs(deltaData.deltaZ) <= 1)
				{
					return;
				}
				if ((this.thread.ThreadState & System.Threading.ThreadState.Stopped) == 0 && (this.thread.ThreadState & System.Threading.ThreadState.Unstarted) == 0)
				{
					this.thread.Join();
				}
			}
			this.thread = new Thread(new ParameterizedThreadStart(this.TestDynamicCreateTearrain2));
			this.thread.IsBackground = true;
			this.thread.Start(deltaData);
			// Cleared only when a thread was started with the request, so a skipped request keeps
			// the flag for the next frame.
			if (deltaData.needUpdateLight)
			{
				this.NeedUpdateSkyLight = false;
			}
		}
		catch (Exception ex)
		{
			Debug.LogWarning(ex.Message);
		}
		finally
		{
			Monitor.Exit(this);
		}
	}

	/// <summary>
	/// Background-thread shift of the chunk rect by deltaX and deltaZ. It marks the overlap of old
	/// and new rects, moves kept chunks into their new slots, recycles every other chunk into the
	/// freed slots at a new position, then generates terrain, light and meshes only where needed.
	/// Chunk objects are not moved here; their target is stored in newPos for the main thread.
	/// </summary>
	private void TestDynamicCreateTearrain2(object o)
	{
		World.DeltaData deltaData = (World.DeltaData)o;
		int minChunkX = this.map.chunkRectMinX + deltaData.deltaX;
		int minChunkZ = this.map.chunkRectMinZ + deltaData.deltaZ;
		for (int i = 0; i < this.map.chunkRectWidthX; i++)
		{
			for (int j = 0; j < this.map.chunkRectWidthZ; j++)
			{
				this.oldGridIntersectionFlags[i, j] = false;
				this.newGridIntersectionFlags[i, j] = false;
			}
		}
		// Overlap of old and new rects on each axis. With width 8 and old min 10, deltaX +2 gives
		// new min 12 and overlap 12 to 17, and deltaX -3 gives new min 7 and overlap 10 to 14. A
		// shift of the full width or more leaves the range empty, so every chunk is recycled.
		int oldIntersectMinX = minChunkX;
		int oldIntersectMaxX = this.map.chunkRectMaxX;
		if (minChunkX < this.map.chunkRectMinX)
		{
			oldIntersectMinX = this.map.chunkRectMinX;
			oldIntersectMaxX = minChunkX + this.map.chunkRectWidthX;
		}
		int oldIntersectMinZ = minChunkZ;
		int oldIntersectMaxZ = this.map.chunkRectMaxZ;
		if (minChunkZ < this.map.chunkRectMinZ)
		{
			oldIntersectMinZ = this.map.chunkRectMinZ;
			oldIntersectMaxZ = minChunkZ + this.map.chunkRectWidthZ;
		}
		for (int k = oldIntersectMinX; k < oldIntersectMaxX; k++)
		{
			for (int l = oldIntersectMinZ; l < oldIntersectMaxZ; l++)
			{
				// The same chunk column is k minus the old min in the old grid and k minus the new
				// min in the new grid: in the +2 example, column 12 is old slot 2 and new slot 0.
				this.oldGridIntersectionFlags[k - this.map.chunkRectMinX, l - this.map.chunkRectMinZ] = true;
				this.newGridIntersectionFlags[k - minChunkX, l - minChunkZ] = true;
			}
		}
		// Chunks outside the overlap are collected before any slot is overwritten, because moving
		// kept chunks replaces the old contents of their new slots.
		Queue<Chunk> itemChunks = new Queue<Chunk>();
		List<Chunk> remainChunks = new List<Chunk>();
		for (int m = 0; m < this.map.chunkRectWidthX; m++)
		{
			for (int n = 0; n < this.map.chunkRectWidthZ; n++)
			{
				if (!this.oldGridIntersectionFlags[m, n])
				{
					itemChunks.Enqueue(this.map.GetRectLocalChunk(m, n));
				}
				else
				{
					remainChunks.Add(this.map.GetRectLocalChunk(m, n));
				}
			}
		}
		for (int i = 0; i < remainChunks.Count; i++)
		{
			Chunk chunk = remainChunks[i];
			this.map.SetRectLocalChunk(chunk, chunk.chunkX - minChunkX, chunk.chunkZ - minChunkZ);
		}
		// From here on the map reports the new rect; block bounds are the chunk bounds times 16.
		this.map.chunkRectMinX = minChunkX;
		this.map.chunkRectMinZ = minChunkZ;
		this.map.chunkRectMaxX = this.map.chunkRectMinX + this.map.chunkRectWidthX;
		this.map.chunkRectMaxZ = this.map.chunkRectMinZ + this.map.chunkRectWidthZ;
		this.map.chunkRectMinBlockX = this.map.chunkRectMinX << 4;
		this.map.chunkRectMaxBlockX = this.map.chunkRectMaxX << 4;
		this.map.chunkRectMinBlockZ = this.map.chunkRectMinZ << 4;
		this.map.chunkRectMaxBlockZ = this.map.chunkRectMaxZ << 4;
		List<Chunk> needGenDatasChunks = new List<Chunk>();
		List<Chunk> newlyVisibleChunks = new List<Chunk>();
		List<Chunk> oldlyVisibleChunks = new List<Chunk>();
		// The unmarked new slots are exactly as many as the chunks queued above, since both equal
		// the rect area minus the overlap, so each Dequeue finds a chunk. Rows are filled from the
		// top z down.
		for (int localZ = this.map.chunkRectWidthZ - 1; localZ >= 0; localZ--)
		{
			for (int localX = 0; localX < this.map.chunkRectWidthX; localX++)
			{
				if (!this.newGridIntersectionFlags[localX, localZ])
				{
					Chunk chunk = itemChunks.Dequeue();
					needGenDatasChunks.Add(chunk);
					chunk.Unload();
					chunk.Reset();
					chunk.SetPos(localX + this.map.chunkRectMinX, localZ + this.map.chunkRectMinZ);
					this.map.SetRectLocalChunk(chunk, localX, localZ);
					chunk.chunkGameObject.newPos = new Vector3((chunk.chunkX << 4) - this.centerAxis.x, 0f, (chunk.chunkZ << 4) - this.centerAxis.z);
					// A recycled chunk on the outer ring of the rect gets block data but no mesh.
					if (localX == 0 || localZ == 0 || localX == this.map.chunkRectWidthX - 1 || localZ == this.map.chunkRectWidthZ - 1)
					{
						chunk.needGenMesh = false;
					}
				}
				else if (localX == 0 || localZ == 0 || localX == this.map.chunkRectWidthX - 1 || localZ == this.map.chunkRectWidthZ - 1)
				{
					Chunk rectLocalChunk = this.map.GetRectLocalChunk(localX, localZ);
					if (rectLocalChunk.isBlockDirty && !this.isTutorial && !this.isInBossStage)
					{
						MonoInstance<ChunkProvider>.instance.SaveChunk(rectLocalChunk, false);
					}
				}
				else
				{
					Chunk rectLocalChunk2 = this.map.GetRectLocalChunk(localX, localZ);
					if (rectLocalChunk2.isBlockDirty && !this.isTutorial && !this.isInBossStage)
					{
						MonoInstance<ChunkProvider>.instance.SaveChunk(rectLocalChunk2, false);
					}
					// The interior column or row that used to be the outer ring had no mesh, so it
					// is reset, relit and meshed as newly visible; with width 8 and deltaX +1, old
					// slot 7 is now slot 6. With a pending light update, interior chunks not
					// marked for update are rebuilt the same way.
					if ((deltaData.deltaX > 0 && localX == this.map.chunkRectWidthX - 1 - deltaData.deltaX) || (deltaData.deltaX < 0 && localX == -deltaData.deltaX) || (deltaData.deltaZ > 0 && localZ == this.map.chunkRectWidthZ - 1 - deltaData.deltaZ) || (deltaData.deltaZ < 0 && localZ == -deltaData.deltaZ))
					{
						rectLocalChunk2.chunkGameObject.Reset();
						newlyVisibleChunks.Add(rectLocalChunk2);
						rectLocalChunk2.needGenMesh = true;
					}
					else if (deltaData.needUpdateLight && !rectLocalChunk2.markedUpdate)
					{
						rectLocalChunk2.chunkGameObject.Reset();
						newlyVisibleChunks.Add(rectLocalChunk2);
						rectLocalChunk2.needGenMesh = true;
					}
					// The next column or row inward, slot 5 in that example, borders the newly
					// visible chunks and gets its boundary skylight spread again.
					if ((deltaData.deltaX > 0 && localX == this.map.chunkRectWidthX - 1 - deltaData.deltaX - 1) || (deltaData.deltaX < 0 && localX == -deltaData.deltaX + 1) || (deltaData.deltaZ > 0 && localZ == this.map.chunkRectWidthZ - 1 - deltaData.deltaZ - 1) || (deltaData.deltaZ < 0 && localZ == -deltaData.deltaZ + 1 && !deltaData.needUpdateLight))
					{
						oldlyVisibleChunks.Add(rectLocalChunk2);
					}
				}
			}
		}
		// Fresh chunks get terrain and decoration, fresh and newly visible chunks are lit,
		// boundary skylight spreads over all three lists, and meshes go through
		// asyncMeshGenerator.
		this.terrainGenerator.GenerateChunkTerrain(needGenDatasChunks);
		this.terrainGenerator.Populate(needGenDatasChunks);
		this.lightProcessor.LightChunks(needGenDatasChunks);
		this.lightProcessor.LightChunks(newlyVisibleChunks);
		this.lightProcessor.SpreadExtBoundarySkyLight(needGenDatasChunks);
		this.lightProcessor.SpreadExtBoundarySkyLight(newlyVisibleChunks);
		this.lightProcessor.SpreadExtBoundarySkyLight(oldlyVisibleChunks);
		this.asyncMeshGenerator.GenerateMeshes(needGenDatasChunks);
		this.asyncMeshGenerator.GenerateMeshes(newlyVisibleChunks);
	}

	/// <summary>
	/// Main-thread coroutine doing the same rect shift as TestDynamicCreateTearrain2, with yields
	/// between stages so the loading bar goes from 0.2 to 1. Here recycled chunks on the outer ring
	/// have their objects deactivated, a light update rebuilds every kept interior chunk regardless
	/// of markedUpdate, meshes use meshGenerator, and the whole mesh queue is converted before
	/// isLoaded is set again.
	/// </summary>
	private IEnumerator AsyncGenereteTerrain(object o)
	{
		World.DeltaData deltaData = (World.DeltaData)o;
		int minChunkX = this.map.chunkRectMinX + deltaData.deltaX;
		int minChunkZ = this.map.chunkRectMinZ + deltaData.deltaZ;
		for (int i = 0; i < this.map.chunkRectWidthX; i++)
		{
			for (int j = 0; j < this.map.chunkRectWidthZ; j++)
			{
				this.oldGridIntersectionFlags[i, j] = false;
				this.newGridIntersectionFlags[i, j] = false;
			}
		}
		int oldIntersectMinX = minChunkX;
		int oldIntersectMaxX = this.map.chunkRectMaxX;
		if (minChunkX < this.map.chunkRectMinX)
		{
			oldIntersectMinX = this.map.chunkRectMinX;
			oldIntersectMaxX = minChunkX + this.map.chunkRectWidthX;
		}
		int oldIntersectMinZ = minChunkZ;
		int oldIntersectMaxZ = this.map.chunkRectMaxZ;
		if (minChunkZ < this.map.chunkRectMinZ)
		{
			oldIntersectMinZ = this.map.chunkRectMinZ;
			oldIntersectMaxZ = minChunkZ + this.map.chunkRectWidthZ;
		}
		for (int i = oldIntersectMinX; i < oldIntersectMaxX; i++)
		{
			for (int j = oldIntersectMinZ; j < oldIntersectMaxZ; j++)
			{
				this.oldGridIntersectionFlags[i - this.map.chunkRectMinX, j - this.map.chunkRectMinZ] = true;
				this.newGridIntersectionFlags[i - minChunkX, j - minChunkZ] = true;
			}
		}
		Queue<Chunk> itemChunks = new Queue<Chunk>();
		List<Chunk> remainChunks = new List<Chunk>();
		for (int i = 0; i < this.map.chunkRectWidthX; i++)
		{
			for (int j = 0; j < this.map.chunkRectWidthZ; j++)
			{
				if (!this.oldGridIntersectionFlags[i, j])
				{
					itemChunks.Enqueue(this.map.GetRectLocalChunk(i, j));
				}
				else
				{
					remainChunks.Add(this.map.GetRectLocalChunk(i, j));
				}
			}
		}
		for (int k = 0; k < remainChunks.Count; k++)
		{
			Chunk chunk = remainChunks[k];
			this.map.SetRectLocalChunk(chunk, chunk.chunkX - minChunkX, chunk.chunkZ - minChunkZ);
		}
		this.loadedProgress = 0.2f;
		// This frame falls between moving the kept chunks and updating the rect bounds; Update
		// returns early meanwhile because isLoaded is false.
		yield return new WaitForEndOfFrame();
		this.map.chunkRectMinX = minChunkX;
		this.map.chunkRectMinZ = minChunkZ;
		this.map.chunkRectMaxX = this.map.chunkRectMinX + this.map.chunkRectWidthX;
		this.map.chunkRectMaxZ = this.map.chunkRectMinZ + this.map.chunkRectWidthZ;
		this.map.chunkRectMinBlockX = this.map.chunkRectMinX << 4;
		this.map.chunkRectMaxBlockX = this.map.chunkRectMaxX << 4;
		this.map.chunkRectMinBlockZ = this.map.chunkRectMinZ << 4;
		this.map.chunkRectMaxBlockZ = this.map.chunkRectMaxZ << 4;
		List<Chunk> needGenDatasChunks = new List<Chunk>();
		List<Chunk> newlyVisibleChunks = new List<Chunk>();
		List<Chunk> oldlyVisibleChunks = new List<Chunk>();
		for (int j = this.map.chunkRectWidthZ - 1; j >= 0; j--)
		{
			for (int i = 0; i < this.map.chunkRectWidthX; i++)
			{
				if (!this.newGridIntersectionFlags[i, j])
				{
					Chunk chunk = itemChunks.Dequeue();
					needGenDatasChunks.Add(chunk);
					chunk.Unload();
					chunk.Reset();
					chunk.SetPos(i + this.map.chunkRectMinX, j + this.map.chunkRectMinZ);
					this.map.SetRectLocalChunk(chunk, i, j);
					chunk.chunkGameObject.newPos = new Vector3((chunk.chunkX << 4) - this.centerAxis.x, 0f, (chunk.chunkZ << 4) - this.centerAxis.z);
					if (i == 0 || j == 0 || i == this.map.chunkRectWidthX - 1 || j == this.map.chunkRectWidthZ - 1)
					{
						chunk.chunkGameObject.gameObject.SetActiveRecursively(false);
						chunk.needGenMesh = false;
					}
				}
				else
				{
					if (i == 0 || j == 0 || i == this.map.chunkRectWidthX - 1 || j == this.map.chunkRectWidthZ - 1)
					{
						Chunk rectLocalChunk = this.map.GetRectLocalChunk(i, j);
						if (rectLocalChunk.isBlockDirty && !this.isTutorial && !this.isInBossStage)
						{
							MonoInstance<ChunkProvider>.instance.SaveChunk(rectLocalChunk, false);
						}
					}
					else
					{
						Chunk rectLocalChunk2 = this.map.GetRectLocalChunk(i, j);
						if (rectLocalChunk2.isBlockDirty && !this.isTutorial && !this.isInBossStage)
						{
							MonoInstance<ChunkProvider>.instance.SaveChunk(rectLocalChunk2, false);
						}
						if ((deltaData.deltaX > 0 && i == this.map.chunkRectWidthX - 1 - deltaData.deltaX) || (deltaData.deltaX < 0 && i == -deltaData.deltaX) || (deltaData.deltaZ > 0 && j == this.map.chunkRectWidthZ - 1 - deltaData.deltaZ) || (deltaData.deltaZ < 0 && j == -deltaData.deltaZ))
						{
							rectLocalChunk2.chunkGameObject.Reset();
							newlyVisibleChunks.Add(rectLocalChunk2);
							rectLocalChunk2.needGenMesh = true;
						}
						else if (deltaData.needUpdateLight)
						{
							rectLocalChunk2.chunkGameObject.Reset();
							newlyVisibleChunks.Add(rectLocalChunk2);
							rectLocalChunk2.needGenMesh = true;
						}
						if ((deltaData.deltaX > 0 && i == this.map.chunkRectWidthX - 1 - deltaData.deltaX - 1) || (deltaData.deltaX < 0 && i == -deltaData.deltaX + 1) || (deltaData.deltaZ > 0 && j == this.map.chunkRectWidthZ - 1 - deltaData.deltaZ - 1) || (deltaData.deltaZ < 0 && j == -deltaData.deltaZ + 1 && !deltaData.needUpdateLight))
						{
							oldlyVisibleChunks.Add(rectLocalChunk2);
						}
					}
				}
			}
		}
		this.loadedProgress = 0.4f;
		yield return new WaitForEndOfFrame();
		this.terrainGenerator.GenerateChunkTerrain(needGenDatasChunks);
		this.terrainGenerator.Populate(needGenDatasChunks);
		this.loadedProgress = 0.6f;
		yield return new WaitForEndOfFrame();
		this.lightProcessor.LightChunks(needGenDatasChunks);
		this.lightProcessor.LightChunks(newlyVisibleChunks);
		this.lightProcessor.SpreadExtBoundarySkyLight(needGenDatasChunks);
		this.lightProcessor.SpreadExtBoundarySkyLight(newlyVisibleChunks);
		this.lightProcessor.SpreadExtBoundarySkyLight(oldlyVisibleChunks);
		this.loadedProgress = 0.8f;
		yield return new WaitForEndOfFrame();
		this.meshGenerator.GenerateMeshes(needGenDatasChunks);
		this.meshGenerator.GenerateMeshes(newlyVisibleChunks);
		this.loadedProgress = 1f;
		yield return new WaitForSeconds(0.5f);
		Chunk meshedChunk = null;
		while (this.map.chunksNeedToMesh.Count > 0)
		{
			meshedChunk = this.map.chunksNeedToMesh.Dequeue();
			meshedChunk.chunkGameObject.newPos = new Vector3((meshedChunk.chunkX << 4) - this.centerAxis.x, 0f, (meshedChunk.chunkZ << 4) - this.centerAxis.z);
			meshedChunk.chunkGameObject.CreateFromChunk(meshedChunk);
			meshedChunk.chunkGameObject.transform.position = meshedChunk.chunkGameObject.newPos;
		}
		this.isLoaded = true;
		MonoInstance<GameSceneController>.instance.HideProgress();
		this.oldCenterAxis = this.centerAxis;
		yield break;
	}

	/// <summary>
	/// Builds the dungeon around map center 0, 0: all chunk objects are hidden and the mesh queue
	/// emptied, then only boss-stage chunks get terrain and light, and the visible ones get
	/// decorations and meshes. The player is placed two blocks above the height returned by
	/// CreateBossPortal. The loading bar steps through 0.25, 0.5, 0.75 and 1, and dungeon music
	/// starts once loaded.
	/// </summary>
	private IEnumerator GenerateBossStageWorld()
	{
		this.map.ResetMapCenter(0, 0);
		List<Chunk> allChunks = this.map.GetAllChunks();
		List<Chunk> chunksInBossStage = this.map.GetAllChunksInBossStage();
		List<Chunk> visibleChunksInBossStage = this.map.GetAllVisibleChunksInBossStage();
		for (int j = 0; j < allChunks.Count; j++)
		{
			allChunks[j].chunkGameObject.gameObject.SetActiveRecursively(false);
		}
		this.map.chunksNeedToMesh.Clear();
		this.GenerateTerrain(chunksInBossStage);
		this.loadedProgress = 0.25f;
		yield return new WaitForEndOfFrame();
		this.GenerateWorldDecorations(visibleChunksInBossStage);
		Vector3 spawnPos = this.playerSpawnPositionInBossStage;
		spawnPos.y = this.portalController.CreateBossPortal() + 2;
		this.player.Transport(spawnPos);
		this.GenerateLighting(chunksInBossStage);
		this.loadedProgress = 0.5f;
		yield return new WaitForEndOfFrame();
		chunksInBossStage.Sort(new Comparison<Chunk>(this.ChunksComparedByDistanceFromMapCenter));
		for (int j = 0; j < chunksInBossStage.Count; j++)
		{
			chunksInBossStage[j].needGenMesh = false;
		}
		for (int j = 0; j < visibleChunksInBossStage.Count; j++)
		{
			visibleChunksInBossStage[j].needGenMesh = true;
		}
		this.meshGenerator.GenerateMeshes(chunksInBossStage);
		this.loadedProgress = 0.75f;
		yield return new WaitForEndOfFrame();
		Chunk chunk = null;
		while (this.map.chunksNeedToMesh.Count > 0)
		{
			chunk = this.map.chunksNeedToMesh.Dequeue();
			chunk.chunkGameObject.newPos = new Vector3((chunk.chunkX << 4) - this.centerAxis.x, 0f, (chunk.chunkZ << 4) - this.centerAxis.z);
			chunk.chunkGameObject.CreateFromChunk(chunk);
			chunk.chunkGameObject.transform.position = chunk.chunkGameObject.newPos;
		}
		this.loadedProgress = 0.9f;
		this.loadedProgress = 1f;
		yield return new WaitForSeconds(0.5f);
		this.isLoaded = true;
		MonoInstance<GameSceneController>.instance.HideProgress();
		MonoInstance<AudioManager>.instance.PlayDungeonMusic();
		this.oldCenterAxis = this.centerAxis;
		yield break;
	}

	/// <summary>
	/// Switches to a dungeon, returning early when portal or dungeon data is missing. Otherwise it
	/// spends the dungeon's consumable items, waits for any background build, dismounts, saves the
	/// overworld with recycling, clears pools and enters boss-stage mode with render level 3, no
	/// sun and time 900. StartCoroutine runs GenerateBossStageWorld up to its first yield, so
	/// boss-stage terrain exists before SpawnBoss runs at the end.
	/// </summary>
	public void EnterBossStage(DungeonPortalInfo dungeonPortalInfo, int portalIndex)
	{
		if (dungeonPortalInfo == null)
		{
			return;
		}
		DungeonInfo dungeonInfo = dungeonPortalInfo.dungeonInfo;
		if (dungeonInfo == null)
		{
			return;
		}
		Platform.FlurryDungeonEnter(portalIndex);
		this.bossDungeonInfo = dungeonInfo;
		this.dungeonIndex = portalIndex;
		for (int i = 0; i < dungeonInfo.consumableItems.Count; i++)
		{
			this.itemPackage.RemoveItem(dungeonInfo.consumableItems[i].id, dungeonInfo.consumableItems[i].count);
		}
		if (this.IsBackgroundThreadWorking)
		{
			this.thread.Join();
		}
		this.needRespawn = true;
		this.player.Dismount();
		if (!this.isInBossStage)
		{
			this.SaveWorldData(true);
		}
		this.RecycleAllUnusedInPool();
		MonoInstance<IndicatorManager>.instance.HideIndicator();
		this.player.SetRotation(Quaternion.identity);
		// UnityEngine.Random.Range with int arguments excludes the maximum, giving 0 to 1048575.
		this.bossStageSeed = UnityEngine.Random.Range(0, 1048576);
		this.isInBossStage = true;
		this.isLoaded = false;
		this.loadedProgress = 0f;
		MonoInstance<GameSceneController>.instance.SetRenderLevel(3);
		MonoInstance<GameSceneController>.instance.uiPlaying.SetBossHealthVisibility(true);
		MonoInstance<GameSceneController>.instance.uiPlaying.SetBossHealth(1f);
		MonoInstance<DayNightCycleController>.instance.sun.renderer.enabled = false;
		MonoInstance<DayNightCycleController>.instance.SetTime(900);
		MonoInstance<GameSceneController>.instance.SetLoadedProgress(this.loadedProgress);
		this.player.Transport(this.playerSpawnPositionInBossStage);
		this.ResetCenterAxis(this.playerSpawnPositionInBossStage);
		MonoInstance<GameSceneController>.instance.ShowProgress();
		base.StartCoroutine(this.GenerateBossStageWorld());
		this.boss = MonoInstance<AnimalCreator>.instance.SpawnBoss(dungeonInfo.monsterID, this.bossSpawnPosition, dungeonInfo.dropoutItems, dungeonInfo.healthRadio, dungeonInfo.damageRadio, dungeonInfo.defenseRadio);
	}

	/// <summary>
	/// Returns unused particles, projectiles, falling objects and animals to their pools before the
	/// rect is rebuilt for another stage.
	/// </summary>
	public void RecycleAllUnusedInPool()
	{
		MonoInstance<ParticleController>.instance.RecycleAllUnused();
		MonoInstance<ProjectileFactory>.instance.RecycleAllUnused();
		MonoInstance<FallObjectController>.instance.RecycleAllUnused();
		MonoInstance<AnimalCreator>.instance.RecycleAllUnused();
	}

	/// <summary>
	/// Uses the world spawn, not the boss-stage spawn, so respawning from a dungeon also takes the
	/// leave-dungeon path in CreateTerrainAfterTransport.
	/// </summary>
	public void RespawnPlayer()
	{
		this.TransportPlayer(this.isTutorial ? this.worldTutorialPlayerSpawnPosition : this.worldPlayerSpawnPosition);
		this.player.OnRespawn();
	}

	/// <summary>
	/// Does nothing while loading or when the player is dead. On pause it saves global, world,
	/// tile-entity and player data outside the tutorial and boss stage, and saves dirty chunks only
	/// when no background build is running. On resume it opens the pause screen unless the in-app
	/// purchase panel is showing.
	/// </summary>
	private void OnApplicationPause(bool pausing)
	{
		if (!this.isLoaded)
		{
			return;
		}
		if (this.player.IsDead)
		{
			return;
		}
		if (pausing)
		{
			if (this.isTutorial || this.isInBossStage)
			{
				return;
			}
			GlobalDataFile.SaveData();
			SaveHelper.SaveWorldData(this);
			SaveHelper.SaveTileEntities(this.itemConverterCtrl, this.portalController);
			SaveHelper.SavePlayerData(this.player, this.itemPackage);
			if (!this.IsBackgroundThreadWorking)
			{
				this.map.SaveDirtChunks();
			}
		}
		else
		{
			if (MonoInstance<GameSceneController>.instance.uiInAppPurchase.gameObject.active)
			{
				return;
			}
			MonoInstance<GameSceneController>.instance.OnPause();
		}
	}

	/// <summary>
	/// Whole days, rounded down by integer division.
	/// </summary>
	public int GetSurvivedDays()
	{
		return this.timeTicks / MonoInstance<DayNightCycleController>.instance.totalTicksPerDay;
	}

	/// <summary>
	/// True only for a thread that has been started and has not stopped; a null or finished thread
	/// gives false.
	/// </summary>
	public bool IsBackgroundThreadWorking
	{
		get
		{
			return this.thread != null && (this.thread.ThreadState & System.Threading.ThreadState.Stopped) == 0 && (this.thread.ThreadState & System.Threading.ThreadState.Unstarted) == 0;
		}
	}

	/// <summary>
	/// Snaps the spawn position to the AXIS_INTERNAL grid into diffAxis, adds it to centerAxis and
	/// repositions indicators. Integer division rounds toward zero, so x 1300 gives 1024 and x
	/// -1300 gives -1024.
	/// </summary>
	private void ResetCenterAxisOnStart(Vector3 position)
	{
		this.diffAxis = new Vector3i(MathHelper.FastFloor(position.x) / World.AXIS_INTERNAL * World.AXIS_INTERNAL, 0, MathHelper.FastFloor(position.z) / World.AXIS_INTERNAL * World.AXIS_INTERNAL);
		this.centerAxis.x = this.centerAxis.x + this.diffAxis.x;
		this.centerAxis.z = this.centerAxis.z + this.diffAxis.z;
		MonoInstance<IndicatorManager>.instance.ResetPositionByCenterAxis();
	}

	/// <summary>
	/// Keeps the axis when the target is within 512 blocks of the player's world position on both x
	/// and z. Otherwise the axis becomes the target snapped to the grid: target x 5000 gives an
	/// axis of 4608 and a scene x of 392.
	/// </summary>
	private void ResetCenterAxis(Vector3 position)
	{
		Vector3 pos = this.player.pos;
		pos += (Vector3)this.centerAxis;
		if (Mathf.Max(Mathf.Abs(pos.x - position.x), Mathf.Abs(pos.z - position.z)) < World.AXIS_INTERNAL)
		{
			return;
		}
		this.centerAxis = new Vector3i(MathHelper.FastFloor(position.x) / World.AXIS_INTERNAL * World.AXIS_INTERNAL, 0, MathHelper.FastFloor(position.z) / World.AXIS_INTERNAL * World.AXIS_INTERNAL);
		MonoInstance<IndicatorManager>.instance.ResetPositionByCenterAxis();
	}

	/// <summary>
	/// Shift request in chunks plus the light flag, passed boxed as object to the thread start and
	/// to the coroutine.
	/// </summary>
	public struct DeltaData
	{
		public int deltaX;

		public int deltaZ;

		public bool needUpdateLight;

		public DeltaData(int x, int z, bool needUpdateLight)
		{
			this.deltaX = x;
			this.deltaZ = z;
			this.needUpdateLight = needUpdateLight;
		}
	}
}
