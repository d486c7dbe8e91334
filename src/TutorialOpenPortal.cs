/*
 * Follows the oven step's pattern for the portal UI, with a medium-sized hint. Enter enables
 * interaction and starts the finger press animation at the origin of the finger's parent.
 * CheckComplete reports done when the portal UI's object becomes active. OnComplete hides the hint
 * and finger, stops the animation and turns interaction back off.
 */
using UnityEngine;

public class TutorialOpenPortal : Tutorial
{
    UITutorialMessageEntry messageEntry;

    public TutorialOpenPortal(string description)
    {
        this.description = description;
    }

    public override void Enter()
    {
        MonoInstance<TutorialManager>.instance.inputHandler.isInteractable = true;
        messageEntry = MonoInstance<GameSceneController>.instance.uiMessage.ShowMessage(description,UIMessage.MessageSize.Medium,UIMessage.MessagePosition.Top);
        MonoInstance<TutorialManager>.instance.imgFinger.active = true;
        MonoInstance<TutorialManager>.instance.imgFinger.transform.localPosition = Vector3.zero;
        MonoInstance<TutorialManager>.instance.PlayAnimation("fingerPress");
    }

    public override bool CheckComplete()
    {
        if (MonoInstance<GameSceneController>.instance.uiPortal.gameObject.active)
        {
            return true;
        }
        return false;
    }

    public override void OnComplete()
    {
        messageEntry.ShowOver();
        MonoInstance<TutorialManager>.instance.imgFinger.active = false;
        MonoInstance<TutorialManager>.instance.inputHandler.isInteractable = false;
        MonoInstance<TutorialManager>.instance.StopAnimation();
    }
}
