/*
 * At start, stretches local Y scale by manualHeight over 480. At 480 or below, it also scales X by
 * the screen aspect relative to 800x480.
 */
using UnityEngine;

public class AutoSize : MonoBehaviour {
	
	public UIRoot uiRoot;
	
	void Start () {

		if(uiRoot.manualHeight > 480)
		{
			transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y * uiRoot.manualHeight / 480.0f, 1);
		}
		else
		{
			transform.localScale = new Vector3(transform.localScale.x * Screen.width / 800.0f * 480 / Screen.height, transform.localScale.y * uiRoot.manualHeight / 480.0f, 1);
		}

	}
	
}
