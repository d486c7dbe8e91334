/*
 * Each frame, greys the video tab and its child sprites while no video is ready, and hides the tab
 * below Android SDK 9.
 */
using UnityEngine;

public class TabVideo : MonoBehaviour 
{

	public UISprite text;
	public UIButtonColor color;

	// Use this for initialization
	void Start () 
	{
		// Applies the same state at start, so the first frame already shows it.
		Update();
	}

	// Update is called once per frame
	void Update () 
	{
		// The press colour effect runs only when a video is ready.
		color.enabled = Platform.IsVideoReady();
		if (Platform.AndroidSDK >= 9) 
		{
			if (Platform.IsVideoReady())
			{
				GetComponent<UISprite>().color = GetComponent<UIButton>().defaultColor;
				foreach (UISprite child in GetComponentsInChildren<UISprite>())
				{
					child.color = GetComponent<UIButton>().defaultColor;
				}
			}
			else
			{
				GetComponent<UISprite>().color = GetComponent<UIButton>().disabledColor;
				foreach (UISprite child in GetComponentsInChildren<UISprite>())
				{
					child.color = GetComponent<UIButton>().disabledColor;
				}
			}
			NGUITools.SetActive(this.gameObject, true);
			this.text.enabled = true;
			this.GetComponent<UIButton>().enabled = true;
		}
		else 
		{
			NGUITools.SetActive(this.gameObject, false);
			this.text.enabled = false;
			this.text.gameObject.active = false;
		}
	}
}
