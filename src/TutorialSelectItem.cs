/*
 * Tutorial step that shows the short package bar under the button mask and hides the package
 * button itself. It lifts the entry for itemID, points the finger at it, and finishes once the
 * hand holds itemID. OnComplete removes the mask and resets the entry's depth.
 */
using UnityEngine;

public class TutorialSelectItem : Tutorial
{
	public int itemID;

	private UITutorialMessageEntry messageEntry;

	private NewUIItemPackageEntry itemEntry;

	public TutorialSelectItem(string description, int itemID)
	{
		this.description = description;
		this.itemID = itemID;
	}

	public override void Enter()
	{
		messageEntry = MonoInstance<GameSceneController>.instance.uiMessage.ShowMessage(description, UIMessage.MessageSize.Small, UIMessage.MessagePosition.Center);
		MonoInstance<GameSceneController>.instance.uiPlaying.buttonMask.active = true;
		MonoInstance<GameSceneController>.instance.uiPlaying.ShowShortPackage();
		// OnComplete does not turn this object back on, so the package button stays hidden after
		// the step.
		MonoInstance<GameSceneController>.instance.uiPlaying.imgPackage.gameObject.active = false;
		itemEntry = MonoInstance<GameSceneController>.instance.uiPlaying.GetItemEntry(itemID);
		if (itemEntry != null)
		{
			itemEntry.SetDepthUp();
		}
	}

	public override bool CheckComplete()
	{
		if (itemEntry != null && !MonoInstance<TutorialManager>.instance.imgFinger.gameObject.active)
		{
			MonoInstance<TutorialManager>.instance.ShowPressFinger(MonoInstance<TutorialManager>.instance.trTutorialPanel.InverseTransformPoint(itemEntry.transform.position));
		}
		// Checked on every poll, so holding another item first does not fail the step; it just
		// keeps waiting.
		if (MonoInstance<World>.instance.handHolder.currentHoldItemId == itemID)
		{
			return true;
		}
		return false;
	}

	public override void OnComplete()
	{
		messageEntry.ShowOver();
		MonoInstance<GameSceneController>.instance.uiPlaying.buttonMask.active = false;
		if (itemEntry != null)
		{
			itemEntry.ResetDepth();
		}
		MonoInstance<TutorialManager>.instance.HidePressFinger();
	}
}
