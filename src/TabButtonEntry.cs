/*
 * Switches one tab button between its selected and unselected looks and toggles its level-limited
 * marker.
 */
using UnityEngine;

public class TabButtonEntry : MonoBehaviour {

	
	public UIButton button;
	
	public UISprite btImg;
	
	public UISprite title;
	
	public UISprite imgLimited;
	
	public string selectedSpriteName;
	public string unselectedSpriteName;
	
	public string titleSelectedSpriteName;
	public string titleUnselectedSpriteName;
	
	public void SetSelected()
	{
		// A selected tab disables its button, and SetUnselected enables it again.
		button.isEnabled = false;
		btImg.spriteName = selectedSpriteName;
		if(title!= null)
			title.spriteName = titleSelectedSpriteName;//setting title select
	}
	public void SetUnselected()
	{
		button.isEnabled = true;
		btImg.spriteName = unselectedSpriteName;
		if(title!= null)
			title.spriteName = titleUnselectedSpriteName;//setting title unselect
	}
	
	public void SetLevelLimited(bool isLimited)
	{
		// Like title, this sprite is optional, so with none assigned the call does nothing.
		if( imgLimited != null)
			imgLimited.enabled = isLimited;
		
	}

}
