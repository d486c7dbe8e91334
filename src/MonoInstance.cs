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
	/// Clears the static when the instance itself is destroyed; a destroyed duplicate leaves it.
	/// </summary>
	public void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}
}
