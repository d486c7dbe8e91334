/*
 * Shows a video-ad button that switches from gem and x3 icons to a coin icon once five ads are
 * counted, is greyed while no video is ready, and is hidden below Android SDK 9.
 */
using UnityEngine;

public class ShowAdBtn : MonoBehaviour 
{

	public UISprite gem;
	public UISprite x3;
	public UISprite coin;
	private bool isGem = false;

	// Use this for initialization
	void Start () 
	{
		// Gem icons show while the stored VideoAdCount is 0 to 4, and from 5 on the coin icon
		// shows instead.
		isGem = PlayerPrefs.GetInt ("VideoAdCount", 0) < 5;
		gem.enabled = isGem;
		x3.enabled = isGem;
		coin.enabled = !isGem;
	}

	void ChangeState()
	{
		if (Platform.AndroidSDK >= 9) 
		{
			NGUITools.SetActive(this.gameObject, true);
			gem.enabled = isGem;
			x3.enabled = isGem;
			coin.enabled = !isGem;
			
			foreach(UIButtonColor buttonColour in GetComponents<UIButtonColor>()) 
			{
				buttonColour.enabled = Platform.IsVideoReady();
			}
			// Tints the button and every child sprite with the button's default colour when a
			// video is ready, and with its disabled colour otherwise.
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
		}         
		else 
		{
			NGUITools.SetActive(this.gameObject, false);
		}
		this.GetComponent<UIButton>().enabled = true;
	}

	// Update is called once per frame
	void Update () 
	{
		isGem = PlayerPrefs.GetInt ("VideoAdCount", 0) < 5;
		ChangeState();
	}
}
