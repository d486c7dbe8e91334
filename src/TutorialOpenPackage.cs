/// <summary>
/// Tutorial step that shows a small centred message, locks rotation, movement and interaction,
/// stops the player and opens the short package bar. It also enables the button mask and lifts the
/// package button's depth to 21 so that it sits above the mask. Enter saves the button's old depth
/// in originPackageDepth, and OnComplete writes it back, so the two calls must pair. CheckComplete
/// is polled: it puts the pointing finger back over the button whenever the finger is hidden, and
/// reports done once the full package panel's object is active. OnComplete does not restore the
/// input flags.
/// </summary>
public class TutorialOpenPackage : Tutorial
{
	private int originPackageDepth;

	private UITutorialMessageEntry messageEntry;

	public TutorialOpenPackage(string description)
	{
		this.description = description;
	}

	public override void Enter()
	{
		messageEntry = MonoInstance<GameSceneController>.instance.uiMessage.ShowMessage(description, UIMessage.MessageSize.Small, UIMessage.MessagePosition.Center);
		MonoInstance<TutorialManager>.instance.inputHandler.isRotatable = false;
		MonoInstance<TutorialManager>.instance.inputHandler.isMovable = false;
		MonoInstance<TutorialManager>.instance.inputHandler.isInteractable = false;
		MonoInstance<World>.instance.player.StopMove();
		MonoInstance<GameSceneController>.instance.uiPlaying.ShowShortPackage();
		MonoInstance<GameSceneController>.instance.uiPlaying.buttonMask.active = true;
		originPackageDepth = MonoInstance<GameSceneController>.instance.uiPlaying.imgPackage.depth;
		MonoInstance<GameSceneController>.instance.uiPlaying.imgPackage.depth = 21;
		MonoInstance<GameSceneController>.instance.uiPlaying.GetComponent<UIPanel>().RebuildAllDrawCalls();
	}

	public override bool CheckComplete()
	{
		if (!MonoInstance<TutorialManager>.instance.imgFinger.gameObject.active)
		{
			MonoInstance<TutorialManager>.instance.ShowPressFinger(MonoInstance<TutorialManager>.instance.trTutorialPanel.InverseTransformPoint(MonoInstance<GameSceneController>.instance.uiPlaying.imgPackage.transform.position));
		}
		if (MonoInstance<GameSceneController>.instance.uiPackage.gameObject.active) {
            return true;
        }
        return false;
	}

	public override void OnComplete()
	{
		messageEntry.ShowOver();
		MonoInstance<GameSceneController>.instance.uiPlaying.imgPackage.depth = originPackageDepth;
		MonoInstance<GameSceneController>.instance.uiPlaying.buttonMask.active = false;
		MonoInstance<TutorialManager>.instance.HidePressFinger();
	}
}
