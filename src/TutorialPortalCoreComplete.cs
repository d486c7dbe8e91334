/*
 * Single-position counterpart of the portal step, for the portal core. Enter puts a HintPortalBase
 * block at hintPosition and allows moving, rotating and interacting, but not digging.
 * CheckBuildingComplete sets isCompleted when a PortalBase is built exactly there, and
 * CheckAndRevert clears it. CheckComplete returns the flag, and OnComplete locks all input again.
 */
using UnityEngine;

public class TutorialPortalCoreComplete : Tutorial
{
	private Vector3i hintPosition;

	private UITutorialMessageEntry messageEntry;

	private bool isCompleted;

	public TutorialPortalCoreComplete(Vector3i position)
	{
		hintPosition = position;
		description = GlobalStringManager.dict["tutorial_portal_core_complete"];
	}

	public override void Enter()
	{
		messageEntry = MonoInstance<GameSceneController>.instance.uiMessage.ShowMessage(description, UIMessage.MessageSize.Small, UIMessage.MessagePosition.Top);
		MonoInstance<GameSceneController>.instance.uiPlaying.HideShortPackage();
		MonoInstance<World>.instance.handHolder.CancelDropItem();
		FillWithShadowBlock();
		MonoInstance<TutorialManager>.instance.inputHandler.isRotatable = true;
		MonoInstance<TutorialManager>.instance.inputHandler.isMovable = true;
		MonoInstance<TutorialManager>.instance.inputHandler.isInteractable = true;
		MonoInstance<TutorialManager>.instance.inputHandler.isDiggable = false;
		isCompleted = false;
	}

	public override bool CheckComplete()
	{
		return isCompleted;
	}

	public override void OnComplete()
	{
		MonoInstance<TutorialManager>.instance.inputHandler.isRotatable = false;
		MonoInstance<TutorialManager>.instance.inputHandler.isMovable = false;
		MonoInstance<TutorialManager>.instance.inputHandler.isInteractable = false;
		MonoInstance<TutorialManager>.instance.inputHandler.isDiggable = false;
		messageEntry.ShowOver();
	}

	private void FillWithShadowBlock()
	{
		Map map = MonoInstance<World>.instance.map;
		// Each block write in this class is followed by MarkBlockUpdate on the same cell, as in
		// the portal list step.
		map.SetBlockType(hintPosition.x, hintPosition.y, hintPosition.z, BlockType.HintPortalBase);
		map.MarkBlockUpdate(hintPosition.x, hintPosition.y, hintPosition.z);
	}

	/// <summary>
	/// Other positions are ignored. At hintPosition the hint block comes back and the core counts
	/// as not placed.
	/// </summary>
	public void CheckAndRevert(Vector3i position)
	{
		if (position != hintPosition)
		{
			return;
		}
		isCompleted = false;
		Map map = MonoInstance<World>.instance.map;
		map.SetBlockType(hintPosition.x, hintPosition.y, hintPosition.z, BlockType.HintPortalBase);
		map.MarkBlockUpdate(hintPosition.x, hintPosition.y, hintPosition.z);
	}

	public bool CheckBuildingComplete(BlockType blockType, Vector3i position)
	{
		// Other block types return false without an error message.
		if (blockType != BlockType.PortalBase)
		{
			return false;
		}
		// A PortalBase in the wrong place shows an error and leaves isCompleted as it was, unlike
		// the list version, which recomputes its flag.
		if (position != hintPosition)
		{
			MonoInstance<GameSceneController>.instance.uiMessage.ShowErrorMessage(GlobalStringManager.dict["error_wrong_place"]);
			return false;
		}
		// Only CheckAndRevert at this position or a new Enter clears the flag again.
		isCompleted = true;
		return true;
	}
}
