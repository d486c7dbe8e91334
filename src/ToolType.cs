/*
 * Tool and gear kinds, Saw (0) through Wand (13), fourteen values in all.
 */
using UnityEngine;

public enum ToolType {
	Saw,
	Pickaxe,
	Reversed,
	Hoe,
	Sword,
	Bow,
	Helmet,
	Chestplate,
	Leggings,
	Gauntlets,
	Ring,
	Shears,
	Hammer,
	Wand
}
