/*
 * Tutorial step that waits for the player to travel through a portal. Enter raises the
 * portal-enter button and its title by 24 depth units and resets the player's portal state.
 * CheckComplete keeps the finger on that button and finishes once the player is near
 * targetPosition. OnComplete lowers both depths by the same 24.
 */
using UnityEngine;

public class TutorialPortalTransport : Tutorial
{
	private Vector3 targetPosition;

	private UITutorialMessageEntry messageEntry;

	public TutorialPortalTransport(string description, Vector3 position)
	{
		targetPosition = position;
		this.description = description;
	}

	public override void Enter()
	{
		messageEntry = MonoInstance<GameSceneController>.instance.uiMessage.ShowMessage(description, UIMessage.MessageSize.Medium, UIMessage.MessagePosition.Top);
		MonoInstance<GameSceneController>.instance.uiPortal.imgPortalEnter.depth += 24;
		MonoInstance<GameSceneController>.instance.uiPortal.imgPortalEnterTitle.depth += 24;
		MonoInstance<World>.instance.player.ResetOnPortalState();
	}

	public override bool CheckComplete()
	{
		if (!MonoInstance<TutorialManager>.instance.imgFinger.gameObject.active)
		{
			MonoInstance<TutorialManager>.instance.ShowPressFinger(MonoInstance<TutorialManager>.instance.trTutorialPanel.InverseTransformPoint(MonoInstance<GameSceneController>.instance.uiPortal.imgPortalEnter.transform.position));
		}
		// The squared distance must be under 5, so the real distance must be under about 2.24. An
		// offset of (2,0,1) gives 5 and does not finish; an offset of (2,0,0) gives 4 and does.
		if ((MonoInstance<World>.instance.player.pos - targetPosition).sqrMagnitude < 5f)
		{
			return true;
		}
		return false;
	}

	public override void OnComplete()
	{
		messageEntry.ShowOver();
		MonoInstance<GameSceneController>.instance.uiPortal.imgPortalEnter.depth -= 24;
		MonoInstance<GameSceneController>.instance.uiPortal.imgPortalEnterTitle.depth -= 24;
		MonoInstance<TutorialManager>.instance.HidePressFinger();
	}
}
