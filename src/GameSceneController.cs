using UnityEngine;

/// <summary>
/// The game scene's UI hub: the panels other code reaches, the loading progress screen, the revive
/// dialog, the black mask of sleeping, and the view distance.
/// </summary>
public class GameSceneController : MonoInstance<GameSceneController>
{
	public Color corrodedGrassColor;

	public Color corrodedWoodColor;

	public UIMessage uiMessage;

	public NewUIPlaying uiPlaying;

	public UIPortal uiPortal;

	public NewUIPackage uiPackage;

	public UIChest uiChest;

	public NewUIConverter uiConverter;

	public UIInAppPurchase uiInAppPurchase;

	public UIShop uiShop;

	public UIPause uiPause;

	public AdDisplayManager adDisplayManager;

	public UIGainMagic uiGainMagic;

	public DiggingProgress diggingProgress;

	public GameObject uiProgress;

	public UISlider progressBar;

	public GameObject uiRevive;

	public TweenAlpha blackMask;

	/// <summary>
	/// Far clip plane fitting the meshed chunks: levels 0 to 2 are GlobalData.mapSizeLevel, a map
	/// of (level + 2) * 4 chunks with the outer ring unmeshed; level 3 is the boss arena, six
	/// meshed chunks across. The view reaches the last meshed chunk from the centre one.
	/// </summary>
	public void SetRenderLevel(int level)
	{
		int meshedWidth = level >= 3 ? 6 : (level + 2) * 4 - 2;
		if (Camera.main != null)
		{
			Camera.main.farClipPlane = (float)((meshedWidth >> 1) * 16);
		}
	}

	public void SetLoadedProgress(float progress)
	{
		if (this.progressBar != null)
		{
			this.progressBar.value = progress;
		}
	}

	public void ShowProgress()
	{
		this.SetLoadedProgress(0f);
		this.SetActive(this.uiProgress, true);
		this.SetActive(this.uiPlaying, false);
	}

	public void HideProgress()
	{
		this.SetLoadedProgress(1f);
		this.SetActive(this.uiProgress, false);
		this.SetActive(this.uiPlaying, true);
	}

	public void ShowRevive()
	{
		this.SetActive(this.uiRevive, true);
	}

	/// <summary>
	/// The revive screen's button: the player comes back at the spawn point with full health.
	/// </summary>
	public void Revive()
	{
		this.SetActive(this.uiRevive, false);
		MonoInstance<World>.instance.RespawnPlayer();
	}

	/// <summary>
	/// The screen goes black and clears again (after sleeping): blackMask fades alpha 1 to 0.
	/// </summary>
	public void TweenBlackMask()
	{
		if (this.blackMask != null)
		{
			NGUITools.SetActive(this.blackMask.gameObject, true);
			this.blackMask.ResetToBeginning();
			this.blackMask.PlayForward();
		}
	}

	public void ShowMissionCompleted(Mission mission)
	{
		this.uiMessage.ShowMessage(string.Format(GlobalStringManager.dict["mission_completed"], mission.GetDescription()), true);
	}

	public void ShowMissionDescription(Mission mission)
	{
		this.uiMessage.ShowMessage(string.Format(GlobalStringManager.dict["mission_new"], mission.GetDescription()), false);
	}

	public void OnPause()
	{
		if (this.uiPause != null)
		{
			this.uiPause.Show();
		}
	}

	private void SetActive(Component component, bool state)
	{
		if (component != null)
		{
			NGUITools.SetActive(component.gameObject, state);
		}
	}

	private void SetActive(GameObject go, bool state)
	{
		if (go != null)
		{
			NGUITools.SetActive(go, state);
		}
	}
}
