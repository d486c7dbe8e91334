/*
 * Tutorial step for choosing a converter fuel. Enter finds the fuel entry for fuelID, clears
 * TutorialManager.IsFuelOK and turns on its EnableUpdate. CheckComplete keeps the finger on the
 * entry and waits for IsFuelOK. OnComplete hides the fuel dialog.
 */
using UnityEngine;

public class TutorialSelectFuel : Tutorial
{
	public int fuelID;

	private UITutorialMessageEntry messageEntry;

	private NewUIItemPackageEntry fuelEntry;

	public TutorialSelectFuel(string description, int fuelID)
	{
		this.description = description;
		this.fuelID = fuelID;
	}

	public override void Enter()
	{
		messageEntry = MonoInstance<GameSceneController>.instance.uiMessage.ShowMessage(description, UIMessage.MessageSize.Medium, UIMessage.MessagePosition.Center);
		fuelEntry = MonoInstance<GameSceneController>.instance.uiConverter.GetFuelEntry(fuelID);
		// Cleared so that an earlier true value cannot finish the step on the first check.
		MonoInstance<TutorialManager>.instance.IsFuelOK = false;
		MonoInstance<TutorialManager>.instance.EnableUpdate = true;
	}

	public override bool CheckComplete()
	{
		if (fuelEntry != null && !MonoInstance<TutorialManager>.instance.imgFinger.gameObject.active)
		{
			MonoInstance<TutorialManager>.instance.ShowPressFinger(MonoInstance<TutorialManager>.instance.trTutorialPanel.InverseTransformPoint(fuelEntry.transform.position));
		}
		return MonoInstance<TutorialManager>.instance.IsFuelOK;
	}

	public override void OnComplete()
	{
		messageEntry.ShowOver();
		MonoInstance<TutorialManager>.instance.HidePressFinger();
		// EnableUpdate, set in Enter, is left as it is here.
		MonoInstance<GameSceneController>.instance.uiConverter.HideDialogFuel();
	}
}
