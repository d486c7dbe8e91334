/// <summary>
/// Tutorial step that shows a centred message and points the finger at the first entry of the
/// converter queue. It finishes once the item package holds at least itemCount of itemID. Because
/// this is a plain count check, items already held count too, and an itemCount of zero or less
/// finishes on the first check.
/// </summary>
public class TutorialSelectConverterProduct : Tutorial
{
	private int itemID;

	private int itemCount;

	private UITutorialMessageEntry messageEntry;

	public TutorialSelectConverterProduct(string description, int itemID, int amount)
	{
		this.description = description;
		this.itemID = itemID;
		itemCount = amount;
	}

	public override void Enter()
	{
		messageEntry = MonoInstance<GameSceneController>.instance.uiMessage.ShowMessage(description, UIMessage.MessageSize.Small, UIMessage.MessagePosition.Center);
	}

	public override bool CheckComplete()
	{
		if (!MonoInstance<TutorialManager>.instance.imgFinger.gameObject.active)
		{
			MonoInstance<TutorialManager>.instance.ShowPressFinger(MonoInstance<TutorialManager>.instance.trTutorialPanel.InverseTransformPoint(MonoInstance<GameSceneController>.instance.uiConverter.uiQueueEntrys[0].transform.position));
		}
		if (MonoInstance<World>.instance.itemPackage.GetItemCount(itemID) >= itemCount)
		{
			return true;
		}
		return false;
	}

	public override void OnComplete()
	{
		messageEntry.ShowOver();
		MonoInstance<TutorialManager>.instance.HidePressFinger();
	}
}
