using UnityEngine;

/// <summary>
/// Base of the in-game dialogs: showing one activates its GameObject, hiding deactivates it.
/// </summary>
public class NewUIBase : MonoBehaviour
{
	public virtual void Show()
	{
		NGUITools.SetActive(base.gameObject, true);
	}

	public virtual void Hide()
	{
		NGUITools.SetActive(base.gameObject, false);
	}
}
