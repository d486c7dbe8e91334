/*
 * One parameterless check returning whether a mission precondition holds.
 */
using UnityEngine;

public interface IMissionPrecondition {
	bool CheckPrecondition();
}
