/*
 * One parameterless check returning whether a shop precondition holds.
 */
using UnityEngine;

public interface IShopPrecondition {
	bool CheckPrecondition();
}
