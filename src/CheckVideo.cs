using UnityEngine;

/// <summary>
/// Shows this object when video readiness matches flag, otherwise hides it; it checks every frame.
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
			NGUITools.SetActive(base.gameObject, Platform.IsVideoReady());
		}
		else
		{
			NGUITools.SetActive(base.gameObject, !Platform.IsVideoReady());
		}
	}
}
