using UnityEngine;

/// <summary>
/// Shows this object's children when video readiness matches flag, otherwise hides them; it checks
/// every frame, so the object itself stays active.
/// </summary>
public class CheckVideo : MonoBehaviour
{
	public bool flag;

	private void Start()
	{
		// Runs the check once at start so the first frame already has the right state.
		Update();
	}

	private void Update()
	{
		if (flag)
		{
			NGUITools.SetActiveChildren(base.gameObject, Platform.IsVideoReady());
		}
		else
		{
			NGUITools.SetActiveChildren(base.gameObject, !Platform.IsVideoReady());
		}
	}
}
