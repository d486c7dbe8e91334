/*
 * Spaces the tabs evenly along x, starting from the first tab's position.
 */
using UnityEngine;

public class PackageTabBarLayout : MonoBehaviour {

	public UIRoot uiRoot;

	public Transform[] trTab;
	public int initOffset;
	float offset;
	void Start () {

		if(uiRoot.manualHeight == 480)
		{
			// Scales the gap by the screen's aspect against 800x480, so at 800x480 it equals
			// initOffset.
			offset = Screen.width / 800f * 480 / Screen.height * initOffset;
		}else
			offset = initOffset;
		for(int i=1;i<trTab.Length;i++)
		{
			trTab[i].localPosition = new Vector3(trTab[0].localPosition.x + offset * i, 0, 0);
		}
	}
}
