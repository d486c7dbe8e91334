/*
 * Item materials from None (0), tool grades first, then four armor grades.
 */
using UnityEngine;

public enum ItemMaterial{
	None,
	Wood,
	Stone,
	DarkIron,
	Golden,
	Amethyst,
	Leather_Armor,
	DarkIron_Armor,
	Golden_Armor,
	Amethyst_Armor
}
