/*
 * Player actions from Move (0) to Recovery (7), eight values in all.
 */
using UnityEngine;

public enum PlayerAction{
	Move,
	Swing,
	Jump,
	Dig,
	Attack,
	MagicAttack,
	Hurt,
	Recovery
}
