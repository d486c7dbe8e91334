/*
 * Two tutorial steps drive the main UI singleton. Each Enter shows the step's description and
 * points an indicator at a target. CheckComplete reports when the step is done, and OnComplete
 * hides the message again. The open step raises the tutorial image above its neighbours and aims a
 * tweened arrow at it, then restores both when it completes. The select step disables the list
 * view and every entry except the first.
 */
using UnityEngine;

public class OpenTutorial : Tutorial
{
    public OpenTutorial(string description)
    {
        this.description = description;
    }

    public override void Enter()
    {
        MonoInstance<MainUIController>.instance.uiIntro.ShowMessage(this.description, UIMessage.MessagePosition.Top);

        // Raises the image's draw depth by 21; OnComplete subtracts the same amount, so the two
        // values must match or the depth drifts after each run.
        MonoInstance<MainUIController>.instance.uiMain.imgTutotial.depth += 21;

        // Converts the image's world position into the intro panel's local space so the arrow
        // lands on the image.
        MonoInstance<MainUIController>.instance.uiIntro.rightArrow.transform.localPosition =
            MonoInstance<MainUIController>.instance.uiIntro.transform.InverseTransformPoint
            (MonoInstance<MainUIController>.instance.uiMain.imgTutotial.transform.position);


        // This must run after the arrow is placed: the tween moves from that spot to 20 units left
        // at the same height, e.g. from x 100 to x 80.
        TweenPosition twPos = MonoInstance<MainUIController>.instance.uiIntro.rightArrow.GetComponent<TweenPosition>();
        twPos.from.x = MonoInstance<MainUIController>.instance.uiIntro.rightArrow.transform.localPosition.x;
        twPos.from.y = MonoInstance<MainUIController>.instance.uiIntro.rightArrow.transform.localPosition.y;
        twPos.to.x = MonoInstance<MainUIController>.instance.uiIntro.rightArrow.transform.localPosition.x - 20;
        twPos.to.y = MonoInstance<MainUIController>.instance.uiIntro.rightArrow.transform.localPosition.y;
        MonoInstance<MainUIController>.instance.uiIntro.rightArrow.gameObject.active = true;

        // Rebuilds the panel's draw calls so the raised depth shows.
        MonoInstance<MainUIController>.instance.uiMain.GetComponent<UIPanel>().RebuildAllDrawCalls();
    }

    public override bool CheckComplete()
    {
        // The step ends once the tutorial selection screen is active.
        return MonoInstance<MainUIController>.instance.uiTutorialSelect.gameObject.active;
    }

    public override void OnComplete()
    {
        MonoInstance<MainUIController>.instance.uiMain.imgTutotial.depth -= 21;
        MonoInstance<MainUIController>.instance.uiIntro.rightArrow.gameObject.active = false;
        MonoInstance<MainUIController>.instance.uiIntro.HideMessage();

    }
}
public class SelectBasicTutorial : Tutorial
{
    public SelectBasicTutorial(string description)
    {
        this.description = description;
    }

    public override void Enter()
    {
        MonoInstance<MainUIController>.instance.uiIntro.ShowMessage(this.description, UIMessage.MessagePosition.Center);
        // Turns off the list view component while this step runs.
        MonoInstance<MainUIController>.instance.uiTutorialSelect.tutorialListView.enabled = false;

        // This reads entry [0], so the list must hold at least one entry.
        MonoInstance<MainUIController>.instance.uiIntro.finger.transform.localPosition =
            MonoInstance<MainUIController>.instance.uiIntro.transform.InverseTransformPoint
            (MonoInstance<MainUIController>.instance.uiTutorialSelect.uiTutorialEntrys[0].transform.position);
        MonoInstance<MainUIController>.instance.uiIntro.finger.gameObject.active = true;

        // Starts at 1, so only the first entry stays clickable.
        for (int i = 1; i < MonoInstance<MainUIController>.instance.uiTutorialSelect.uiTutorialEntrys.Count; i++)
        {
            MonoInstance<MainUIController>.instance.uiTutorialSelect.uiTutorialEntrys[i].GetComponent<UIButton>().isEnabled = false;
        }
    }

    public override bool CheckComplete()
    {
        // Always reports incomplete.
        return false;
    }

    public override void OnComplete()
    {
        MonoInstance<MainUIController>.instance.uiIntro.HideMessage();
    }
}
