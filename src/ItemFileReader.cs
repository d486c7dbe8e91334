/*
 * SetItemDrawing builds a new item table from the reader's lines. Each line is split into fields,
 * and the fields after the third become a key/value map. The third field picks which property
 * class is filled, and the item is stored at the index given by the first field. Number turns
 * optional numeric keys into values, with 0 as the default.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Reads the Items table into Item.itemList: "id name ItemType key=value ...", the keys being tool
/// (ToolType), material (ItemMaterial), damage, durability, hunger, digest, favor and burn.
/// </summary>
public static class ItemFileReader
{
	/// <summary>
	/// False when the table is missing.
	/// </summary>
	public static bool SetItemDrawing()
	{
		List<string> lines = DataReader.ReadLines("Items");
		if (lines == null)
		{
			return false;
		}
		// Replaces any earlier table. Ids must lie in 0..1023, and ids no line lists stay null.
		Item.itemList = new Item[1024];
		foreach (string line in lines)
		{
			string[] f = DataReader.Split(line);
			Dictionary<string, string> values = new Dictionary<string, string>();
			// The first three fields are id, name and type, and the rest are key=value pairs. A
			// repeated key keeps its last value.
			for (int i = 3; i < f.Length; i++)
			{
				string[] pair = f[i].Split('=');
				values[pair[0]] = pair[1];
			}
			// This Enum.Parse overload is case-sensitive, so the type text must match an ItemType
			// name exactly.
			ItemType type = (ItemType)Enum.Parse(typeof(ItemType), f[2]);
			ItemCommonProperty property;
			if (type == ItemType.Tool)
			{
				ItemToolProperty tool = new ItemToolProperty();
				// Tool items must carry a tool key, since this lookup has no default.
				tool.toolType = (ToolType)Enum.Parse(typeof(ToolType), values["tool"]);
				tool.material = values.ContainsKey("material") ? (ItemMaterial)Enum.Parse(typeof(ItemMaterial), values["material"]) : ItemMaterial.None;
				tool.damage = Number(values, "damage");
				// The cast truncates: a durability of 12.7 becomes 12.
				tool.durability = (int)Number(values, "durability");
				property = tool;
			}
			else if (type == ItemType.Food)
			{
				ItemFoodProperty food = new ItemFoodProperty();
				food.hunger = (int)Number(values, "hunger");
				property = food;
			}
			else
			{
				property = new ItemCommonProperty();
			}
			// Set after the branch so all three property kinds share these fields.
			property.itemType = type;
			property.digestSpeed = (int)Number(values, "digest");
			property.summoningFavorInc = (int)Number(values, "favor");
			property.burnTime = (int)Number(values, "burn");
			int id = int.Parse(f[0]);
			Item.itemList[id] = new Item(id, f[1], property);
		}
		return true;
	}

	private static float Number(Dictionary<string, string> values, string key)
	{
		string value;
		// InvariantCulture keeps "." as the decimal point on devices whose locale uses a comma. A
		// missing key gives 0.
		return values.TryGetValue(key, out value) ? float.Parse(value, System.Globalization.CultureInfo.InvariantCulture) : 0f;
	}
}
