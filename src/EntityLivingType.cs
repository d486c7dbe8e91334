/*
 * Splits living entities into two kinds: Animal (0) and Monster (1).
 */
using UnityEngine;

public enum EntityLivingType{
	Animal,
	Monster
}
