/*
 * Opens the chest window, showing the world's player package and a chest's package in two
 * UIChestPackage panels. It keeps the chest's chunk so that a swap can mark it dirty through
 * SetCurrentChunkDirt.
 */
using UnityEngine;

public class UIChest : MonoBehaviour
{
	public void Show(ItemPackage itemPackage, Chunk chunk)
	{
		NGUITools.SetActive(base.gameObject, true);
		this.chunk = chunk;
		// Outside the tutorial the button mask is turned off; inside it, both panels stop
		// scrolling.
		if (!MonoInstance<World>.instance.isTutorial)
		{
			this.buttonMask.active = false;
		}
		else
		{
			this.uiChestPackage.itemScrollView.enabled = false;
			this.uiChestPlayerPackage.itemScrollView.enabled = false;
		}
		// If either package is null, the window still opens but neither panel is filled.
		if (MonoInstance<World>.instance.itemPackage != null && itemPackage != null)
		{
			this.uiChestPlayerPackage.Show(MonoInstance<World>.instance.itemPackage);
			this.uiChestPackage.Show(itemPackage);
		}
	}

	public void Hide()
	{
		NGUITools.SetActive(base.gameObject, false);
	}

	public void SetCurrentChunkDirt()
	{
		if (this.chunk != null)
		{
			this.chunk.isBlockDirty = true;
		}
	}

	public UIChestPackage uiChestPackage;

	public UIChestPackage uiChestPlayerPackage;

	public GameObject buttonMask;

	public UISprite imgClose;

	private Chunk chunk;
}
