using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Drives the tutorial world: once it is loaded it fills the bag, builds the steps in the order
/// the game teaches them and runs them (Enter, CheckComplete each frame, OnComplete, the next).
/// It holds the overlay the steps point with, the input gate, the flags the game's hooks set, the
/// skip button, whether world ticks run, and what the player has placed and summoned so far.
/// </summary>
public class TutorialManager : MonoInstance<TutorialManager>
{
	public GameObject btSkip;

	/// <summary>
	/// The overlay's root; its Animation holds the clips fingerPress and tutorialSwipe.
	/// </summary>
	public Transform trTutorialPanel;

	public GameObject imgFinger;

	public GameObject objBlackMask;

	public GameObject objCutoutMask;

	public Transform trCutoutMask;

	public GameObject imgArrow;

	public GameObject imgCircle;

	public InputHandler inputHandler;

	/// <summary>
	/// Lets world ticks (water, the oven) run in the tutorial.
	/// </summary>
	public bool EnableUpdate;

	public Vector3i WheatPos;

	public Vector3i OvenPos;

	public EntityLiving entitySummoned;

	public bool IsSummoned;

	/// <summary>
	/// Set when a hoe makes farmland in the tutorial.
	/// </summary>
	public bool IsPloughed;

	/// <summary>
	/// Set when fuel goes into the oven.
	/// </summary>
	public bool IsFuelOK;

	/// <summary>
	/// Set when the mount tab's feed dialog gives the mount food.
	/// </summary>
	public bool IsFeedOK;

	/// <summary>
	/// Set when an oven finishes a product.
	/// </summary>
	public bool IsConverterFinished;

	/// <summary>
	/// Ids of the Items table: the hoe and the bread.
	/// </summary>
	private const int HOE = 265;

	private const int BREAD = 273;

	/// <summary>
	/// Ids of the Recipes table: planks from wood, bread from wheat in the oven.
	/// </summary>
	private const int CRAFT_PLANKS = 0;

	private const int OVEN_BREAD = 2;

	/// <summary>
	/// Where the portal is built on hint blocks, four blocks ahead of the spawn point: its core in
	/// the island's ground (y 32), its frame around the cell above, where the portal puts whoever
	/// travels to it.
	/// </summary>
	private static readonly Vector3i PORTAL_BASE = new Vector3i(62, 32, 66);

	private List<BlockType> placedBlockList = new List<BlockType>();

	private List<int> compoundList = new List<int>();

	private Tutorial[] tutorials;

	private int tutorialIndex;

	private void Start()
	{
		UIEventListener.Get(this.btSkip).onClick = delegate(GameObject go)
		{
			this.Skip();
		};
	}

	private void Update()
	{
		World world = MonoInstance<World>.instance;
		if (world == null || !world.isTutorial || !world.isLoaded)
		{
			return;
		}
		if (this.tutorials == null)
		{
			this.StartTutorial(world);
			return;
		}
		if (this.tutorialIndex >= this.tutorials.Length || !this.tutorials[this.tutorialIndex].CheckComplete())
		{
			return;
		}
		this.tutorials[this.tutorialIndex].OnComplete();
		Platform.FlurryTutorialNext(this.tutorialIndex);
		this.tutorialIndex++;
		if (this.tutorialIndex < this.tutorials.Length)
		{
			this.tutorials[this.tutorialIndex].Enter();
		}
		else
		{
			this.Quit();
		}
	}

	/// <summary>
	/// The bag gets what the steps use (the wood first, in the hand, to be crafted away), and the
	/// first step begins. Inside the backpack come the
	/// steps that the open backpack shows (crafting, the mount tab); picking a quick slot then
	/// hides the backpack button for the rest of the tutorial.
	/// </summary>
	private void StartTutorial(World world)
	{
		ItemToolProperty hoe = Item.GetItemProperty(HOE) as ItemToolProperty;
		world.itemPackage.AddItem((int)BlockType.Wood, 1, -1);
		world.itemPackage.AddItem((int)BlockType.Oven, 1, -1);
		world.itemPackage.AddItem(HOE, 1, hoe.durability);
		world.itemPackage.AddItem((int)BlockType.Wheat, 5, -1);
		world.itemPackage.AddItem((int)BlockType.Portal, 7, -1);
		world.itemPackage.AddItem((int)BlockType.PortalBase, 1, -1);
		Dictionary<string, string> dict = GlobalStringManager.dict;
		Vector3i b = PORTAL_BASE;
		this.tutorials = new Tutorial[]
		{
			new TutorialRotateCamera(90f),
			new TutorialOpenPackage(dict["tutorial_open_package"]),
			new TutorialSelectCraft(dict["tutorial_select_craft"], CRAFT_PLANKS),
			new TutorialOpenMount(dict["tutorial_open_mount"], 0),
			new TutorialSelectFeed(dict["tutorial_select_feed"], (int)BlockType.Wheat),
			new TutorialSelectItem(dict["tutorial_select_oven"], (int)BlockType.Oven),
			new TutorialPlaceBlock(dict["tutorial_place_oven"], BlockType.Oven),
			new TutorialSelectItem(dict["tutorial_select_hoe"], HOE),
			new TutorialPlough(dict["tutorial_plough"]),
			new TutorialSelectItem(dict["tutorial_select_wheat"], (int)BlockType.Wheat),
			new TutorialPlaceBlock(dict["tutorial_place_wheat"], BlockType.Wheat),
			new TutorialOpenOven(dict["tutorial_open_oven"]),
			new TutorialSelectFuel(dict["tutorial_select_fuel"], (int)BlockType.Planks),
			new TutorialSelectInOven(dict["tutorial_select_in_oven"], OVEN_BREAD),
			new TutorialOvenWait(dict["tutorial_oven_wait"]),
			new TutorialSelectConverterProduct(dict["tutorial_select_product"], BREAD, 1),
			new TutorialSelectItem(dict["tutorial_select_portal"], (int)BlockType.Portal),
			new TutorialPortalComplete(new List<Vector3i>
			{
				new Vector3i(b.x - 1, b.y + 1, b.z), new Vector3i(b.x - 1, b.y + 2, b.z), new Vector3i(b.x - 1, b.y + 3, b.z),
				new Vector3i(b.x, b.y + 3, b.z), new Vector3i(b.x + 1, b.y + 3, b.z), new Vector3i(b.x + 1, b.y + 2, b.z),
				new Vector3i(b.x + 1, b.y + 1, b.z)
			}),
			new TutorialSelectItem(dict["tutorial_select_portal_base"], (int)BlockType.PortalBase),
			new TutorialPortalCoreComplete(b),
			new TutorialOpenPortal(dict["tutorial_open_portal"]),
			new TutorialPortalSelect(dict["tutorial_portal_select"]),
			new TutorialPortalTransport(dict["tutorial_portal_transport"], new Vector3(b.x + 0.5f, b.y + 1f, b.z + 0.5f))
		};
		Platform.FlurryTutorialEnter(0);
		this.tutorials[0].Enter();
	}

	/// <summary>
	/// The skip button: the tutorial ends where it is.
	/// </summary>
	public void Skip()
	{
		this.Quit();
	}

	/// <summary>
	/// Leaves the tutorial world for the main menu, through the interlude.
	/// </summary>
	private void Quit()
	{
		Platform.FlurryTutorialQuit(this.tutorialIndex);
		GlobalData.isTutorial = false;
		GlobalData.interludeType = InterludeType.loadingMain;
		Application.LoadLevel("interlude");
	}

	/// <summary>
	/// The player leaves the game at the current step.
	/// </summary>
	private void OnApplicationPause(bool pausing)
	{
		if (pausing && this.tutorials != null && this.tutorialIndex < this.tutorials.Length)
		{
			Platform.FlurryTutorialStay(this.tutorialIndex);
		}
	}

	/// <summary>
	/// The step being run, or null before the first and after the last.
	/// </summary>
	public Tutorial CurrentTutorial()
	{
		return this.tutorials != null && this.tutorialIndex < this.tutorials.Length ? this.tutorials[this.tutorialIndex] : null;
	}

	public void ShowPressFinger(Vector3 localPosition)
	{
		this.imgFinger.active = true;
		this.imgFinger.transform.localPosition = localPosition;
		this.PlayAnimation("fingerPress");
	}

	public void HidePressFinger()
	{
		this.imgFinger.active = false;
		this.StopAnimation();
	}

	public void PlayAnimation(string name)
	{
		this.trTutorialPanel.animation.Play(name);
	}

	public void StopAnimation()
	{
		this.trTutorialPanel.animation.Stop();
	}

	/// <summary>
	/// Whether placing type at the world position is allowed by the current step: a portal step
	/// takes its blocks only on its hint blocks.
	/// </summary>
	public bool CheckBuildingComplete(BlockType type, Vector3i position)
	{
		TutorialPortalComplete frame = this.CurrentTutorial() as TutorialPortalComplete;
		if (frame != null)
		{
			return frame.CheckBuildingComplete(type, position);
		}
		TutorialPortalCoreComplete core = this.CurrentTutorial() as TutorialPortalCoreComplete;
		if (core != null)
		{
			return core.CheckBuildingComplete(type, position);
		}
		return true;
	}

	/// <summary>
	/// A block at the world position was dug: a portal step puts its hint block back there.
	/// </summary>
	public void CheckAndRevert(Vector3i position)
	{
		TutorialPortalComplete frame = this.CurrentTutorial() as TutorialPortalComplete;
		if (frame != null)
		{
			frame.CheckAndRevert(position);
		}
		TutorialPortalCoreComplete core = this.CurrentTutorial() as TutorialPortalCoreComplete;
		if (core != null)
		{
			core.CheckAndRevert(position);
		}
	}

	public void InsertPlacedBlock(BlockType type)
	{
		this.placedBlockList.Add(type);
	}

	public bool CheckPlacedBlock(BlockType type)
	{
		return this.placedBlockList.Contains(type);
	}

	public void ClearPlacedBlockList()
	{
		this.placedBlockList.Clear();
	}

	/// <summary>
	/// A recipe was made in the crafting tab or queued in the oven.
	/// </summary>
	public void InsertCompound(int craftID)
	{
		this.compoundList.Add(craftID);
	}

	public bool CheckCompound(int craftID)
	{
		return this.compoundList.Contains(craftID);
	}
}
