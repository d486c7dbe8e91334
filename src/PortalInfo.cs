/*
 * Holds a portal's name, its position key and whether it is active. DungeonPortalInfo adds the
 * dungeon's data and always starts active.
 */
using System.Text;
using UnityEngine;

public class PortalInfo
{
	public StringBuilder name;
	public Vector3i key;
	public bool isActive;

	public PortalInfo (StringBuilder name, Vector3i key)
	{
		this.name = name;
		this.key = key;
		isActive = false;
	}

	public PortalInfo (StringBuilder name, Vector3i key, bool isActive)
	{
		this.name = name;
		this.key = key;
		this.isActive = isActive;
	}
}

public class DungeonPortalInfo : PortalInfo
{
	public DungeonInfo dungeonInfo;

	/// <summary>
	/// Dungeon portals get the key (-1, -1, -1), not a position read from the world.
	/// </summary>
	public DungeonPortalInfo (StringBuilder name, DungeonInfo dungeonInfo) : base (name, new Vector3i(-1, -1 ,-1), true)
	{
		this.dungeonInfo = dungeonInfo;
	}
}
