/*
 * At start, scales the local Y offset by uiRoot.manualHeight divided by 480 and puts X at zero.
 */
using UnityEngine;

public class AutoPosition : MonoBehaviour {

	public UIRoot uiRoot;
	
	void Start () {
		float factor = uiRoot.manualHeight / 480.0f;
		transform.localPosition = new Vector3(0, transform.localPosition.y * factor, transform.localPosition.z);
	}

}
