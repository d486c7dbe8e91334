using System.Collections.Generic;
using System.Text;
using LibNbt.Tags;
using UnityEngine;

/// <summary>
/// The portals of the world and the exit portal of the boss stage, saved with the tile entities.
/// A portal is a PortalBase under a frame of Portal blocks: pillars three high on both sides of
/// the cell above the base and a lintel over it, along x or along z. It is registered by the
/// base's position when the base is placed and is active while its frame is whole.
/// </summary>
public class PortalController
{
	private World world;

	private Map map;

	public List<PortalInfo> portalList = new List<PortalInfo>();

	/// <summary>
	/// One portal for each row of the dungeon table.
	/// </summary>
	public List<DungeonPortalInfo> dungeonPortalList = new List<DungeonPortalInfo>();

	/// <summary>
	/// The arena's exit portal; it is never saved.
	/// </summary>
	public PortalInfo bossPortal;

	/// <summary>
	/// The frame's cells from the base, along x; along z the x and z offsets swap.
	/// </summary>
	private static readonly Vector3i[] frame = new Vector3i[]
	{
		new Vector3i(-1, 1, 0), new Vector3i(-1, 2, 0), new Vector3i(-1, 3, 0), new Vector3i(0, 3, 0),
		new Vector3i(1, 3, 0), new Vector3i(1, 2, 0), new Vector3i(1, 1, 0)
	};

	public int ActivedPortalCount
	{
		get
		{
			int count = 0;
			for (int i = 0; i < this.portalList.Count; i++)
			{
				if (this.portalList[i].isActive)
				{
					count++;
				}
			}
			return count;
		}
	}

	public PortalController(World world, Map map)
	{
		this.world = world;
		this.map = map;
	}

	public void SetDungeonInfos(List<DungeonInfo> dungeonInfos)
	{
		this.dungeonPortalList.Clear();
		foreach (DungeonInfo dungeonInfo in dungeonInfos)
		{
			this.dungeonPortalList.Add(new DungeonPortalInfo(new StringBuilder(dungeonInfo.description), dungeonInfo));
		}
	}

	/// <summary>
	/// A Portal or PortalBase block was placed at the world position pos: a base is registered,
	/// and the portals whose frame it may finish are checked. The arena's blocks are not the
	/// world's.
	/// </summary>
	public void OnPortalBlockAdd(Vector3i pos)
	{
		if (this.world.isInBossStage)
		{
			return;
		}
		if (this.map.GetBlock(pos.x, pos.y, pos.z).type == BlockType.PortalBase && this.GetPortal(pos) == null)
		{
			this.portalList.Add(new PortalInfo(new StringBuilder(string.Format(GlobalStringManager.dict["portal_name"], pos.x, pos.y, pos.z)), pos));
		}
		foreach (PortalInfo portal in this.GetPortalsAround(pos))
		{
			bool wasActive = portal.isActive;
			portal.isActive = this.IsFrameComplete(portal.key);
			if (portal.isActive && !wasActive)
			{
				Platform.FlurryPortalCreate();
			}
		}
	}

	/// <summary>
	/// A Portal or PortalBase block at pos was broken: a base is dropped, a frame block deactivates
	/// its portals.
	/// </summary>
	public void OnPortalBlockRemove(Vector3i pos)
	{
		if (this.world.isInBossStage)
		{
			return;
		}
		this.portalList.Remove(this.GetPortal(pos));
		foreach (PortalInfo portal in this.GetPortalsAround(pos))
		{
			portal.isActive = this.IsFrameComplete(portal.key);
		}
	}

	public PortalInfo GetPortal(Vector3i key)
	{
		return this.portalList.Find((PortalInfo portal) => portal.key == key);
	}

	/// <summary>
	/// The active portal that the block at pos belongs to (the exit portal in the boss stage), or
	/// null.
	/// </summary>
	public PortalInfo GetActivePortalByBlock(Vector3i pos)
	{
		List<PortalInfo> candidates = this.world.isInBossStage ? new List<PortalInfo> { this.bossPortal } : this.portalList;
		return this.GetPortalsAround(pos, candidates).Find((PortalInfo portal) => portal.isActive);
	}

	/// <summary>
	/// The portals among candidates (the registered ones by default) whose base or frame holds pos.
	/// </summary>
	private List<PortalInfo> GetPortalsAround(Vector3i pos, List<PortalInfo> candidates = null)
	{
		return (candidates ?? this.portalList).FindAll((PortalInfo portal) => portal.key == pos || this.FrameCell(portal.key, pos, false) || this.FrameCell(portal.key, pos, true));
	}

	private bool FrameCell(Vector3i key, Vector3i pos, bool alongZ)
	{
		for (int i = 0; i < frame.Length; i++)
		{
			if (key + Turn(frame[i], alongZ) == pos)
			{
				return true;
			}
		}
		return false;
	}

	private static Vector3i Turn(Vector3i offset, bool alongZ)
	{
		return alongZ ? new Vector3i(offset.z, offset.y, offset.x) : offset;
	}

	private bool IsFrameComplete(Vector3i key)
	{
		for (int turn = 0; turn < 2; turn++)
		{
			int i = 0;
			for (; i < frame.Length; i++)
			{
				Vector3i cell = key + Turn(frame[i], turn == 1);
				Block block = this.map.GetBlock(cell.x, cell.y, cell.z);
				if (block == null || block.type != BlockType.Portal)
				{
					break;
				}
			}
			if (i == frame.Length)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Places the exit portal at the boss stage's spawn column, its base in the ground, and returns
	/// the height of the ground it stands on.
	/// </summary>
	public int CreateBossPortal()
	{
		Vector3 spawn = this.world.playerSpawnPositionInBossStage;
		int x = MathHelper.FastFloor(spawn.x) + this.world.centerAxis.x;
		int z = MathHelper.FastFloor(spawn.z) + this.world.centerAxis.z;
		int y = Mathf.Max(0, this.map.GetHeight(x, z));
		this.bossPortal = new PortalInfo(new StringBuilder(GlobalStringManager.dict["portal_exit"]), new Vector3i(x, y, z), true);
		this.map.SetBlockType(x, y, z, BlockType.PortalBase);
		for (int i = 0; i < frame.Length; i++)
		{
			this.map.SetBlockType(x + frame[i].x, y + frame[i].y, z + frame[i].z, BlockType.Portal);
		}
		return y;
	}

	public NbtCompound GetNbtData()
	{
		NbtCompound compound = new NbtCompound("portals");
		NbtList list = new NbtList("list", NbtTagType.TAG_Compound);
		foreach (PortalInfo portal in this.portalList)
		{
			NbtCompound item = new NbtCompound();
			item.Tags.Add(new NbtString("name", portal.name.ToString()));
			item.Tags.Add(new NbtIntArray("key", new int[] { portal.key.x, portal.key.y, portal.key.z, portal.isActive ? 1 : 0 }));
			list.Tags.Add(item);
		}
		compound.Tags.Add(list);
		return compound;
	}

	public void SetNbtData(NbtCompound compound)
	{
		this.portalList.Clear();
		NbtList list = compound == null ? null : compound.Get<NbtList>("list");
		if (list == null)
		{
			return;
		}
		foreach (NbtTag tag in list.Tags)
		{
			NbtCompound item = (NbtCompound)tag;
			int[] key = item.Get<NbtIntArray>("key").Value;
			this.portalList.Add(new PortalInfo(new StringBuilder(item.Get<NbtString>("name").Value), new Vector3i(key[0], key[1], key[2]), key[3] != 0));
		}
	}
}
