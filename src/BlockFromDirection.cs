using UnityEngine;

/// <summary>
/// The order fixes the numbers 0 to 5 used by the note below, so entries must not be reordered.
/// </summary>
public enum BlockFromDirection{
	Up,
	Down,
	Left,
	Forward,
	Right,
	Back
}

// Up:0 Down:1 Left:2 Forwad:3 Right:4  Back:5
