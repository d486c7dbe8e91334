/*
 * Calls Platform.FlurrySetting with 6, shows the panel, then replays its scale tween from the
 * start.
 */
using UnityEngine;

public class UICredit : NewUIBase
{
    public TweenScale scaleTweener;

    public override void Show()
    {
        Platform.FlurrySetting(6);
        base.Show();
        scaleTweener.ResetToBeginning();
        scaleTweener.PlayForward();
    }
}
