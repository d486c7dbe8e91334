/*
 * Guides the player to open the mount tab from the package UI. Enter shows the hint, activates the
 * package's button mask, raises the depth of the mount image and its title, and prepares one
 * tameable entity. CheckComplete keeps a pointing finger on the mount image and reports done once
 * the mount tab is active. OnComplete hides the hint and finger and undoes the depth change. Enter
 * must run before OnComplete, because messageEntry is only assigned there.
 */
using UnityEngine;

public class TutorialOpenMount : Tutorial
{
    /// <summary>
    /// Position in the tamed entity manager's entitiesCanBeTamed list; it must be a valid index
    /// there.
    /// </summary>
    int index;
    UITutorialMessageEntry messageEntry;
    public TutorialOpenMount(string description,int index)
    {
        this.description = description;
        this.index = index;
    }

    public override void Enter()
    {
        messageEntry = MonoInstance<GameSceneController>.instance.uiMessage.ShowMessage(description,UIMessage.MessageSize.Small, UIMessage.MessagePosition.Center);
        MonoInstance<GameSceneController>.instance.uiPackage.buttonMask.active = true;
        // OnComplete lowers the depth by the same 25, which restores the original value: 10
        // becomes 35, then 10 again.
        MonoInstance<GameSceneController>.instance.uiPackage.imgMount.depth += 25;
        MonoInstance<GameSceneController>.instance.uiPackage.imgMountTitle.depth += 25;
        MonoInstance<GameSceneController>.instance.uiPackage.uiPanelPackage.RebuildAllDrawCalls();
        var item = MonoInstance<World>.instance.tamedEntityManager.entitiesCanBeTamed[index];
        // Leaves the entity's favorability one short of its success value: 99 when
        // summoningSucceedFavorability is 100.
        item.summoningFavorability = item.summoningSucceedFavorability - 1;
        MonoInstance<World>.instance.tamedEntityManager.UnlockTamedEntity(index);
    }

    public override bool CheckComplete()
    {
        if (!MonoInstance<TutorialManager>.instance.imgFinger.gameObject.active)
        {
            // The finger is placed only while hidden, so polling does not reposition it on every
            // call. The image's world position is converted into the tutorial panel's local space.
            MonoInstance<TutorialManager>.instance.ShowPressFinger(MonoInstance<TutorialManager>.instance.trTutorialPanel.InverseTransformPoint(MonoInstance<GameSceneController>.instance.uiPackage.imgMount.transform.position));
        }

        if (MonoInstance<GameSceneController>.instance.uiPackage.uiTabMount.gameObject.active)
        {
            return true;
        }

        return false;
    }

    public override void OnComplete()
    {
        messageEntry.ShowOver();
        MonoInstance<TutorialManager>.instance.HidePressFinger();
        MonoInstance<GameSceneController>.instance.uiPackage.uiTabMount.forbidFeed = true;
        MonoInstance<GameSceneController>.instance.uiPackage.imgMount.depth -= 25;
        MonoInstance<GameSceneController>.instance.uiPackage.imgMountTitle.depth -= 25;
    }
}
