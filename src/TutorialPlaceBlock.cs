/*
 * Asks the player to place a block of a given type. Enter hides the short package, cancels any
 * held drop item, and enables rotating, moving and interacting. CheckComplete asks TutorialManager
 * whether a block of that type has been placed. OnComplete turns only interaction off, so rotating
 * and moving stay enabled.
 */
using UnityEngine;

public class TutorialPlaceBlock : Tutorial
{
    BlockType blockType;
    UITutorialMessageEntry messageEntry;
    public TutorialPlaceBlock(string description, BlockType type)
    {
        this.description = description;
        this.blockType = type;
    }

    public override void Enter()
    {
        messageEntry = MonoInstance<GameSceneController>.instance.uiMessage.ShowMessage(description,UIMessage.MessageSize.Medium,UIMessage.MessagePosition.Top);
        MonoInstance<GameSceneController>.instance.uiPlaying.HideShortPackage();
        MonoInstance<World>.instance.handHolder.CancelDropItem();
        // Done before polling starts, so the check begins from an empty list of placed blocks.
        MonoInstance<TutorialManager>.instance.ClearPlacedBlockList();
        MonoInstance<TutorialManager>.instance.inputHandler.isRotatable = true;
        MonoInstance<TutorialManager>.instance.inputHandler.isMovable = true;
        MonoInstance<TutorialManager>.instance.inputHandler.isInteractable = true;
    }

    public override bool CheckComplete()
    {
        if (MonoInstance<TutorialManager>.instance.CheckPlacedBlock(blockType))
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
