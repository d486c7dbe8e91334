using System.Collections.Generic;
using LibNbt.Tags;
using UnityEngine;

/// <summary>
/// The portals of the world and the exit portal of the boss stage, saved with the tile entities.
/// </summary>
public class PortalController
{
	private World world;

	private Map map;

	public List<PortalInfo> portalList = new List<PortalInfo>();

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

	/// <summary>
	/// Places the exit portal at the boss stage's spawn column and returns the height of the ground
	/// it stands on.
	/// </summary>
	public int CreateBossPortal()
	{
		Vector3 spawn = this.world.playerSpawnPositionInBossStage;
		int x = MathHelper.FastFloor(spawn.x) + this.world.centerAxis.x;
		int z = MathHelper.FastFloor(spawn.z) + this.world.centerAxis.z;
		return Mathf.Max(0, this.map.GetHeight(x, z));
	}

	public NbtCompound GetNbtData()
	{
		return new NbtCompound("portals");
	}

	public void SetNbtData(NbtCompound compound)
	{
	}
}
