using UnityEngine;

/// <summary>
/// The backpack window and its tabs.
/// </summary>
public class NewUIPackage : NewUIBase
{
	public NewUITabMount uiTabMount;

	public NewUITabHolder uiTabHolder;

	public NewUITabCrafting uiTabCrafting;

	public NewUITabEquip uiTabEquip;

	/// <summary>
	/// Blocks the window's buttons while the tutorial points at one; off outside the tutorial.
	/// </summary>
	public GameObject buttonMask;

	public UIPanel uiPanelPackage;

	/// <summary>
	/// The mount tab's button and its title, raised by the tutorial while it points at them.
	/// </summary>
	public UISprite imgMount;

	public UISprite imgMountTitle;

	public GameObject btClose;

	private void Start()
	{
		UIEventListener.Get(this.btClose).onClick = delegate(GameObject go)
		{
			this.Hide();
		};
	}

	/// <summary>
	/// Opens on the tab that was shown last.
	/// </summary>
	public override void Show()
	{
		base.Show();
		if (!MonoInstance<World>.instance.isTutorial)
		{
			this.buttonMask.active = false;
		}
		this.uiTabHolder.SetSelect(this.uiTabHolder.currentSelect);
	}
}
