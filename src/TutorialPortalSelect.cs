/*
 * Has the player select an entry in the portal UI. Enter raises the first portal entry's depth and
 * rebuilds the panel's draw calls so the change takes effect. CheckComplete keeps a pointing
 * finger on that entry and finishes once CurrentSelected returns 0. OnComplete resets the entry's
 * depth, rebuilds again and hides the finger.
 */
using UnityEngine;

public class TutorialPortalSelect : Tutorial
{
    UITutorialMessageEntry messageEntry;
    /// <summary>
    /// Kept from Enter so that OnComplete resets the same entry it raised.
    /// </summary>
    UIPortalEntry portalEntry;

    public TutorialPortalSelect(string description)
    {
        this.description = description;
    }

    public override void Enter()
    {
        messageEntry = MonoInstance<GameSceneController>.instance.uiMessage.ShowMessage(description,UIMessage.MessageSize.Medium,UIMessage.MessagePosition.Top);
        portalEntry = MonoInstance<GameSceneController>.instance.uiPortal.GetFirstPortalEntry();
        portalEntry.SetDepthUp();
        MonoInstance<GameSceneController>.instance.uiPortal.uiPanel.RebuildAllDrawCalls();
    }

    public override bool CheckComplete()
    {
        if (!MonoInstance<TutorialManager>.instance.imgFinger.gameObject.active)
        {
            MonoInstance<TutorialManager>.instance.ShowPressFinger(MonoInstance<TutorialManager>.instance.trTutorialPanel.InverseTransformPoint(portalEntry.transform.position));
        }

        if (MonoInstance<GameSceneController>.instance.uiPortal.CurrentSelected() == 0)
        {
            return true;
        }
        return false;
    }

    public override void OnComplete()
    {
        messageEntry.ShowOver();
        portalEntry.ResetDepth();
        MonoInstance<GameSceneController>.instance.uiPortal.uiPanel.RebuildAllDrawCalls();
        MonoInstance<TutorialManager>.instance.HidePressFinger();
    }
}
