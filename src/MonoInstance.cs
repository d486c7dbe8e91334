using UnityEngine;

/// <summary>
/// Per-type singleton set in Awake; a second instance logs a warning and leaves the first in place.
/// </summary>
public class MonoInstance<T> : MonoBehaviour where T : MonoInstance<T>
{
	public static T instance;

	public void Awake()
	{
		if (instance != null && instance != this)
		{
			Debug.LogWarning(instance.name + " instance should be singleton!");
		}
		else
		{
			instance = (T)this;
		}
	}

	/// <summary>
	/// Clears the static even when a duplicate is destroyed, which leaves the type without an
	/// instance.
	/// </summary>
	public void OnDestroy()
	{
		instance = null;
	}
}
