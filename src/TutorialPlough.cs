/*
 * Asks the player to plough. Enter hides the short package, cancels any dropped item, and enables
 * rotating, moving and interacting but not digging. The step completes once TutorialManager's
 * IsPloughed flag is set, and OnComplete hides the hint and turns interaction off.
 */
using UnityEngine;

public class TutorialPlough : Tutorial
{
    UITutorialMessageEntry messageEntry;
    public TutorialPlough(string description)
    {
        this.description = description;
    }

    public override void Enter()
    {
        messageEntry = MonoInstance<GameSceneController>.instance.uiMessage.ShowMessage(description,UIMessage.MessageSize.Small,UIMessage.MessagePosition.Top);
        MonoInstance<GameSceneController>.instance.uiPlaying.HideShortPackage();
        MonoInstance<World>.instance.handHolder.CancelDropItem();
        // Resetting the flag on entry keeps a value left from earlier play from completing the
        // step at once.
        MonoInstance<TutorialManager>.instance.IsPloughed = false;
        MonoInstance<TutorialManager>.instance.inputHandler.isRotatable = true;
        MonoInstance<TutorialManager>.instance.inputHandler.isMovable = true;
        MonoInstance<TutorialManager>.instance.inputHandler.isInteractable = true;
        MonoInstance<TutorialManager>.instance.inputHandler.isDiggable = false;
    }

    public override bool CheckComplete()
    {
        if (MonoInstance<TutorialManager>.instance.IsPloughed)
        {
            return true;
        }
        return false;
    }

    public override void OnComplete()
    {
        messageEntry.ShowOver();
        MonoInstance<TutorialManager>.instance.inputHandler.isInteractable = false;
    }
}
