/*
 * Contract for a UI animation stepped by Update, which returns a bool.
 */
using UnityEngine;

public interface IUIAnimation {

	bool Update();
}
