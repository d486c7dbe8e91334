/*
 * Tutorial step that finds the crafting-tab entry for craftID, lifts its depth and points the
 * finger at it. It finishes when TutorialManager.CheckCompound reports craftID. If no entry is
 * found, the message still shows and completion still rests only on CheckCompound.
 */
using UnityEngine;

public class TutorialSelectCraft : Tutorial
{
	public int craftID;

	private UITutorialMessageEntry messageEntry;

	private NewUIItemCraftEntry craftEntry;

	public TutorialSelectCraft(string description, int craftID)
	{
		this.description = description;
		this.craftID = craftID;
	}

	public override void Enter()
	{
		messageEntry = MonoInstance<GameSceneController>.instance.uiMessage.ShowMessage(description, UIMessage.MessageSize.Small, UIMessage.MessagePosition.Center);
		// Looked up only once, at Enter; a null entry skips the depth raise, the finger and the
		// depth reset.
		craftEntry = MonoInstance<GameSceneController>.instance.uiPackage.uiTabCrafting.GetCraftEntry(craftID);
		if (craftEntry != null)
		{
			craftEntry.SetDepthUp();
		}
	}

	public override bool CheckComplete()
	{
		if (craftEntry != null && !MonoInstance<TutorialManager>.instance.imgFinger.gameObject.active)
		{
			MonoInstance<TutorialManager>.instance.ShowPressFinger(MonoInstance<TutorialManager>.instance.trTutorialPanel.InverseTransformPoint(craftEntry.transform.position));
		}
		if (MonoInstance<TutorialManager>.instance.CheckCompound(craftID))
		{
			return true;
		}
		return false;
	}

	public override void OnComplete()
	{
		messageEntry.ShowOver();
		if (craftEntry != null)
		{
			// Undoes the SetDepthUp from Enter.
			craftEntry.ResetDepth();
		}
		MonoInstance<TutorialManager>.instance.HidePressFinger();
	}
}
