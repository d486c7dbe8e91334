/*
 * Sets the look of one skill entry: a white or grey tint on its buttons for selectable or not, a
 * highlight sprite for selection, and the level label.
 */
using UnityEngine;

public class UISkillEntry : MonoBehaviour
{
	public UISkillButtonEvent buttonEvent;

	public UILabel skillLevel;

	public UISprite imgBack;

	public string normalSpriteName;

	public string selectSpriteName;

	private UIButton[] skillButtons;

	public void Awake()
	{
		// Caches every UIButton on this object, so Awake must run before either tint method.
		skillButtons = GetComponents<UIButton>();
	}

	public void SetSelectable()
	{
		foreach (UIButton button in skillButtons)
		{
			button.defaultColor = Color.white;
			button.hover = Color.white;
			button.pressed = Color.grey;
			button.UpdateColor(true, true);
		}
	}

	public void SetUnselectable()
	{
		foreach (UIButton button in skillButtons)
		{
			button.defaultColor = Color.grey;
			button.hover = Color.grey;
			// Pressed is darker than the grey idle tint, so a press still shows.
			button.pressed = new Color(0.25f, 0.25f, 0.25f, 1f);
			button.UpdateColor(true, true);
		}
	}

	public void SetLevel(int level)
	{
		skillLevel.text = level.ToString();
	}

	public void SetSelected()
	{
		imgBack.spriteName = selectSpriteName;
	}

	public void SetUnselected()
	{
		imgBack.spriteName = normalSpriteName;
	}
}
