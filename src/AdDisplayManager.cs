using UnityEngine;

/// <summary>
/// The in-game overlay shown behind a full-screen ad.
/// </summary>
public class AdDisplayManager : MonoBehaviour
{
	public GameObject fullScreenAdMask;

	public void HideFullScreenAd()
	{
		if (this.fullScreenAdMask != null)
		{
			NGUITools.SetActive(this.fullScreenAdMask, false);
		}
	}
}
