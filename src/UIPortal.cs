using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The portal window: lists the portals of the PortalController it is given, or the dungeons.
/// Entering a portal moves the player to it; entering a dungeon takes its items and starts the
/// boss stage, unless the player's level or package falls short.
/// </summary>
public class UIPortal : NewUIBase
{
	public PortalController portalController;

	public PortalType currentTab;

	public UIPanel uiPanel;

	public GameObject prefabPortalEntry;

	public GameObject portalListParent;

	public Vector2 entryPosOffset;

	public UISprite imgPortalEnter;

	public UILabel imgPortalEnterTitle;

	public UILabel txtDescription;

	public GameObject btClose;

	private List<UIPortalEntry> portalEntrys = new List<UIPortalEntry>();

	private int selected = -1;

	public void Initialize(PortalController portalController)
	{
		this.portalController = portalController;
		UIEventListener.Get(this.imgPortalEnter.gameObject).onClick = go => this.EnterPortal();
		UIEventListener.Get(this.btClose).onClick = go => this.Hide();
	}

	public override void Show()
	{
		base.Show();
		this.SwitchTab(PortalType.Main);
	}

	/// <summary>
	/// Lists the active portals (Main) or the dungeons, with none selected.
	/// </summary>
	public void SwitchTab(PortalType type)
	{
		this.currentTab = type;
		foreach (UIPortalEntry entry in this.portalEntrys)
		{
			Object.Destroy(entry.gameObject);
		}
		this.portalEntrys.Clear();
		List<PortalInfo> portals = type == PortalType.Main ? this.portalController.portalList.FindAll(portal => portal.isActive)
			: this.portalController.dungeonPortalList.ConvertAll(portal => (PortalInfo)portal);
		for (int i = 0; i < portals.Count; i++)
		{
			UIPortalEntry entry = NGUITools.AddChild(this.portalListParent, this.prefabPortalEntry).GetComponent<UIPortalEntry>();
			entry.name = "portal" + i;
			entry.transform.localPosition = new Vector3(0f, i * this.entryPosOffset.y, 0f);
			entry.SetPortal(portals[i]);
			int index = i;
			UIEventListener.Get(entry.imgBack.gameObject).onClick = go => this.SetSelect(index);
			this.portalEntrys.Add(entry);
		}
		this.SetSelect(-1);
	}

	/// <summary>
	/// Marks the entry at index (-1 for none) and shows the enter button and, for a dungeon, what
	/// it asks of the player.
	/// </summary>
	public void SetSelect(int index)
	{
		this.selected = index;
		for (int i = 0; i < this.portalEntrys.Count; i++)
		{
			this.portalEntrys[i].SetSelected(i == index);
		}
		NGUITools.SetActive(this.imgPortalEnter.gameObject, index >= 0);
		DungeonPortalInfo dungeon = index >= 0 ? this.portalEntrys[index].portalInfo as DungeonPortalInfo : null;
		this.txtDescription.text = dungeon == null ? "" : string.Format(GlobalStringManager.dict["dungeon_requirement"], dungeon.dungeonInfo.levelLimit, ItemsText(dungeon.dungeonInfo));
	}

	public int CurrentSelected()
	{
		return this.selected;
	}

	public UIPortalEntry GetFirstPortalEntry()
	{
		return this.portalEntrys.Count > 0 ? this.portalEntrys[0] : null;
	}

	/// <summary>
	/// The enter button: a portal moves the player onto its base, with the chunks around it; a
	/// dungeon needs the level and the items it takes.
	/// </summary>
	public void EnterPortal()
	{
		if (this.selected < 0)
		{
			return;
		}
		World world = MonoInstance<World>.instance;
		PortalInfo portal = this.portalEntrys[this.selected].portalInfo;
		DungeonPortalInfo dungeon = portal as DungeonPortalInfo;
		if (dungeon == null)
		{
			this.Hide();
			// As EnterDungeon does: the mount stays where it stood.
			world.player.Dismount();
			world.TransportPlayer(new Vector3(portal.key.x + 0.5f, portal.key.y + 1f, portal.key.z + 0.5f));
			return;
		}
		DungeonInfo info = dungeon.dungeonInfo;
		UIMessage message = MonoInstance<GameSceneController>.instance.uiMessage;
		if (world.player.skillManager.Level < info.levelLimit)
		{
			message.ShowErrorMessage(string.Format(GlobalStringManager.dict["error_dungeon_level"], info.levelLimit));
			return;
		}
		if (info.consumableItems.Exists(item => world.itemPackage.GetItemCount(item.id) < item.count))
		{
			message.ShowErrorMessage(string.Format(GlobalStringManager.dict["error_dungeon_items"], ItemsText(info)));
			return;
		}
		this.Hide();
		world.EnterBossStage(dungeon, this.selected);
	}

	private static string ItemsText(DungeonInfo info)
	{
		return string.Join(", ", info.consumableItems.ConvertAll(item => Item.itemList[item.id].name + " x" + item.count));
	}
}
