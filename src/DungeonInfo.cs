/*
 * Plain data record for one dungeon: biome, monster and level limit, description and color,
 * consumed items as id and count pairs, drop lists, a coin reward, and the three float values
 * healthRadio, damageRadio and defenseRadio.
 */
using UnityEngine;
using System.Collections.Generic;

public class DungeonInfo
{
	/// <summary>
	/// Pairs an item id with a quantity, as used for the consumable items a dungeon needs.
	/// </summary>
	public struct ItemUnion
	{
		public int id;
		public int count;
		
		public ItemUnion (int id, int count)
		{
			this.id = id;
			this.count = count;
		}
	}

	public int biomeID;
	
	public int monsterID;
	public int levelLimit;

	public string description;
	public Color color;

	public List<ItemUnion> consumableItems;
	public List<DropoutUnion> dropoutItems;
	public List<int> uniqueDropoutItemIDs;
	public int coinRewards;

	public float healthRadio;
	public float damageRadio;
	public float defenseRadio;
}
