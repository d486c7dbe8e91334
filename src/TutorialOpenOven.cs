/*
 * Asks the player to open the converter UI. Enter enables interaction, shows the hint, starts a
 * finger press animation at the origin of the finger's parent, and sets forbidFuel on the
 * converter UI. The step is done once the converter UI's object is active. OnComplete then hides
 * the hint and finger, stops the animation and turns interaction off.
 */
using UnityEngine;

public class TutorialOpenOven : Tutorial
{
    UITutorialMessageEntry messageEntry;

    public TutorialOpenOven(string description)
    {
        this.description = description;
    }

    public override void Enter()
    {
        MonoInstance<TutorialManager>.instance.inputHandler.isInteractable = true;
        messageEntry = MonoInstance<GameSceneController>.instance.uiMessage.ShowMessage(description,UIMessage.MessageSize.Small,UIMessage.MessagePosition.Top);
        MonoInstance<TutorialManager>.instance.imgFinger.active = true;
        MonoInstance<TutorialManager>.instance.imgFinger.transform.localPosition = Vector3.zero;
        MonoInstance<TutorialManager>.instance.PlayAnimation("fingerPress");
        MonoInstance<GameSceneController>.instance.uiConverter.forbidFuel = true;
    }

    public override bool CheckComplete()
    {
        if (MonoInstance<GameSceneController>.instance.uiConverter.gameObject.active)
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
