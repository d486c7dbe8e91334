/*
 * Shows a centred hint and completes when TutorialManager reports IsConverterFinished. No input
 * flags are changed, so the input handler stays as it was on entry.
 */
using UnityEngine;

public class TutorialOvenWait : Tutorial
{
    UITutorialMessageEntry messageEntry;

    public TutorialOvenWait(string description)
    {
        this.description = description;
    }

    public override void Enter()
    {
        messageEntry = MonoInstance<GameSceneController>.instance.uiMessage.ShowMessage(description,UIMessage.MessageSize.Medium,UIMessage.MessagePosition.Center);
    }

    public override bool CheckComplete()
    {
        return MonoInstance<TutorialManager>.instance.IsConverterFinished;
    }

    public override void OnComplete()
    {
        messageEntry.ShowOver();
    }
}
