/*
 * Tutorial step in which the player builds portal blocks on a list of positions. Enter puts a
 * HintPortal block on each position and allows moving, rotating and interacting, but not digging.
 * Callers report builds through CheckBuildingComplete and removals through CheckAndRevert. Both
 * keep one done flag per position, and isCompleted is true only while every position holds a
 * portal. CheckComplete just returns that flag, and OnComplete locks all input again.
 */
using System.Collections.Generic;
using UnityEngine;

public class TutorialPortalComplete : Tutorial
{
	private List<Vector3i> portalHintList;

	private UITutorialMessageEntry messageEntry;

	/// <summary>
	/// Indexed like portalHintList: entry i is true once a portal has been built at
	/// portalHintList[i].
	/// </summary>
	private List<bool> portalCompleteList;

	private bool isCompleted;

	public TutorialPortalComplete(List<Vector3i> portalList)
	{
		description = GlobalStringManager.dict["tutorial_portal_complete"];
		// The caller's list is kept by reference, not copied, so changing it later changes which
		// positions count.
		portalHintList = portalList;
		portalCompleteList = new List<bool>();
		// Starts with one false per position so the two lists share indexes.
		for (int i = 0; i < portalList.Count; i++)
		{
			portalCompleteList.Add(item: false);
		}
	}

	public override void Enter()
	{
		messageEntry = MonoInstance<GameSceneController>.instance.uiMessage.ShowMessage(description, UIMessage.MessageSize.Medium, UIMessage.MessagePosition.Top);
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
		for (int i = 0; i < portalHintList.Count; i++)
		{
			map.SetBlockType(portalHintList[i].x, portalHintList[i].y, portalHintList[i].z, BlockType.HintPortal);
			map.MarkBlockUpdate(portalHintList[i].x, portalHintList[i].y, portalHintList[i].z);
		}
	}

	public void CheckAndRevert(Vector3i position)
	{
		Map map = MonoInstance<World>.instance.map;
		for (int i = 0; i < portalHintList.Count; i++)
		{
			// Every matching index is reset, so a position listed twice is reset in both slots,
			// and its hint block comes back.
			if (portalHintList[i] == position)
			{
				map.SetBlockType(portalHintList[i].x, portalHintList[i].y, portalHintList[i].z, BlockType.HintPortal);
				map.MarkBlockUpdate(portalHintList[i].x, portalHintList[i].y, portalHintList[i].z);
				portalCompleteList[i] = false;
			}
		}
	}

	public bool CheckBuildingComplete(BlockType blockType, Vector3i position)
	{
		if (blockType != BlockType.Portal)
		{
			return false;
		}
		bool result = false;
		// The flag is rebuilt from scratch on each portal build: it starts true and any unbuilt
		// slot clears it. Example with two positions where slot 0 is already built: building at
		// position 1 sets slot 1, both are true, and the step completes.
		isCompleted = true;
		for (int i = 0; i < portalHintList.Count; i++)
		{
			if (portalHintList[i] == position)
			{
				portalCompleteList[i] = true;
				result = true;
			}
			if (!portalCompleteList[i])
			{
				isCompleted = false;
			}
		}
		// A portal on an unlisted position shows an error and returns false, but the flag above
		// has still been recomputed. Other block types return false earlier with no message.
		if (!result)
		{
			MonoInstance<GameSceneController>.instance.uiMessage.ShowErrorMessage(GlobalStringManager.dict["error_wrong_place"]);
		}
		return result;
	}
}
