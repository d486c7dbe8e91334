/*
 * Tutorial step for feeding a mount. Enter finds the mount tab's entry for feedID, disables the
 * feed item list and clears TutorialManager.IsFeedOK. CheckComplete keeps the finger on the entry
 * and waits for IsFeedOK to turn true. OnComplete closes the feed dialog.
 */
using UnityEngine;

public class TutorialSelectFeed : Tutorial
{
	public int feedID;

	private UITutorialMessageEntry messageEntry;

	private NewUIItemPackageEntry feedEntry;

	public TutorialSelectFeed(string description, int feedID)
	{
		this.description = description;
		this.feedID = feedID;
	}

	public override void Enter()
	{
		messageEntry = MonoInstance<GameSceneController>.instance.uiMessage.ShowMessage(description, UIMessage.MessageSize.Small, UIMessage.MessagePosition.Top);
		feedEntry = MonoInstance<GameSceneController>.instance.uiPackage.uiTabMount.GetFeedEntry(feedID);
		MonoInstance<GameSceneController>.instance.uiPackage.uiTabMount.feedItemList.enabled = false;
		// Cleared here so that a true value left over from earlier cannot finish the step at once.
		MonoInstance<TutorialManager>.instance.IsFeedOK = false;
	}

	public override bool CheckComplete()
	{
		// With no entry found, no finger is shown, but the step can still finish through IsFeedOK.
		if (feedEntry != null && !MonoInstance<TutorialManager>.instance.imgFinger.gameObject.active)
		{
			MonoInstance<TutorialManager>.instance.ShowPressFinger(MonoInstance<TutorialManager>.instance.trTutorialPanel.InverseTransformPoint(feedEntry.transform.position));
		}
		return MonoInstance<TutorialManager>.instance.IsFeedOK;
	}

	public override void OnComplete()
	{
		messageEntry.ShowOver();
		MonoInstance<TutorialManager>.instance.HidePressFinger();
		MonoInstance<GameSceneController>.instance.uiPackage.uiTabMount.HideDialogFeed();
	}
}
