/*
 * Teaches rotating the view. Enter masks the screen except for a cutout around the arrow, shows
 * the arrow, circle and a swiping finger, and allows only rotation input. CheckComplete adds up
 * how far the player has turned between calls, removes the masks at the first movement, and
 * completes once the total passes the required angle. OnComplete hides every hint and restores the
 * cutout's scale.
 */
using UnityEngine;

public class TutorialRotateCamera : Tutorial
{
    float angleNeedRotate;
    /// <summary>
    /// Running total in degrees, since Quaternion.Angle returns degrees. Turning back and forth
    /// also adds: 30 degrees one way and then 30 back gives 60.
    /// </summary>
    float angleRotated;
    /// <summary>
    /// Rotation seen at the previous call, so each call measures only the turn made since then.
    /// </summary>
    Quaternion lastRotation;
    string animSwipe = "tutorialSwipe";

    UITutorialMessageEntry messageEntry;
    public TutorialRotateCamera(float rotateAngle)
    {
        this.angleNeedRotate = rotateAngle;
        description = GlobalStringManager.dict["tutorial_change_view"];
    }

    public override void Enter()
    {
        messageEntry = MonoInstance<GameSceneController>.instance.uiMessage.ShowMessage(description,UIMessage.MessageSize.Small,UIMessage.MessagePosition.Top);
        lastRotation = MonoInstance<World>.instance.player.GetRotation();
        MonoInstance<TutorialManager>.instance.objBlackMask.active = true;
        MonoInstance<TutorialManager>.instance.objCutoutMask.active = true;
        MonoInstance<TutorialManager>.instance.trCutoutMask.localPosition = MonoInstance<TutorialManager>.instance.imgArrow.transform.localPosition;
        // Stretches the cutout to 2.5 by 1.5 times its size; OnComplete sets the scale back to
        // one.
        MonoInstance<TutorialManager>.instance.trCutoutMask.localScale = new Vector3(2.5f,1.5f,1);
         MonoInstance<TutorialManager>.instance.imgArrow.active = true;
        MonoInstance<TutorialManager>.instance.imgCircle.active = true;
        MonoInstance<TutorialManager>.instance.imgFinger.active = true;
        MonoInstance<TutorialManager>.instance.PlayAnimation(animSwipe);
        MonoInstance<TutorialManager>.instance.inputHandler.isRotatable = true;
        MonoInstance<TutorialManager>.instance.inputHandler.isMovable = false;
        MonoInstance<TutorialManager>.instance.inputHandler.isInteractable = false;
    }

    public override bool CheckComplete()
    {
        angleRotated += Mathf.Abs(Quaternion.Angle(MonoInstance<World>.instance.player.GetRotation(),lastRotation));
        lastRotation = MonoInstance<World>.instance.player.GetRotation();
        if (angleRotated > 0)
        {
            MonoInstance<TutorialManager>.instance.objBlackMask.active = false;
            MonoInstance<TutorialManager>.instance.objCutoutMask.active = false;
        }
        // The comparison is strict: with angleNeedRotate at 90, a total of exactly 90 keeps the
        // step running until any further turn.
        if (angleRotated > angleNeedRotate)
        {
            return true;
        }
        return false;
    }

    public override void OnComplete()
    {
        MonoInstance<TutorialManager>.instance.objBlackMask.active = false;
        MonoInstance<TutorialManager>.instance.objCutoutMask.active = false;
        MonoInstance<TutorialManager>.instance.trCutoutMask.localScale = Vector3.one;
        MonoInstance<TutorialManager>.instance.imgArrow.active = false;
        MonoInstance<TutorialManager>.instance.imgCircle.active = false;
        MonoInstance<TutorialManager>.instance.imgFinger.active = false;
        MonoInstance<TutorialManager>.instance.StopAnimation();
        messageEntry.ShowOver();
    }
}
