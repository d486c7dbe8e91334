/*
 * Shows the player's item package as a grid of entries in a shop scroll view and lets one slot be
 * picked for sale. InstanceItems creates entry objects lazily, growing the array as package
 * capacity rises while keeping existing entries. Show resets scrolling and selection, then
 * RefreshPackage copies counts, icons and durability into the entries. currentSelect holds the
 * chosen slot index, with -1 meaning none, and changes are reported to uiShop.
 */
using UnityEngine;

public class UIShopPackage : MonoBehaviour
{
	public UIShop uiShop;
	public Transform firstItemPos;
	public Vector2 itemPosOffset;
	public GameObject prefabItem;
	public UIScrollView itemScrollView;
	public NewUIItemPackageEntry[] itemEntrys;
	private ItemPackage itemPackage;
	private bool hasInstanceItem;
	public int currentSelect = -1;
	public int itemCountX = 10;

	private void Start()
	{
		InstanceItems();
	}

	public void InstanceItems()
	{
		if (MonoInstance<World>.instance.itemPackage == null)
		{
			return;
		}
		// hasInstanceItem means itemPackage was assigned on an earlier call. If capacity has grown
		// since, the new slots are appended below.
		if (hasInstanceItem && itemEntrys.Length >= itemPackage.currentCapacity)
		{
			return;
		}
		itemPackage = MonoInstance<World>.instance.itemPackage;
		hasInstanceItem = true;
		int oldCount = 0;
		if (itemEntrys != null)
		{
			oldCount = itemEntrys.Length;
		}
		NewUIItemPackageEntry[] newEntries = new NewUIItemPackageEntry[itemPackage.currentCapacity];
		for (int i = 0; i < oldCount; i++)
		{
			newEntries[i] = itemEntrys[i];
		}
		for (int j = oldCount; j < itemPackage.currentCapacity; j++)
		{
			GameObject entryObject = NGUITools.AddChild(itemScrollView.gameObject, prefabItem);
			newEntries[j] = entryObject.GetComponent<NewUIItemPackageEntry>();
			// The select event points back here so clicks reach SetSelect(NewUIItemPackageEntry).
			newEntries[j].imgBt.GetComponent<UIShopPackageItemSelectEvent>().uiShopPackage = this;
			SetItemPos(entryObject.transform, j);
			entryObject.name = "item" + j;
		}
		itemEntrys = newEntries;
	}

	private void SetItemPos(Transform trans, int index)
	{
		// Row-major layout: index 23 with itemCountX 10 is row 2, column 3, placed 3*offset.x and
		// 2*offset.y from firstItemPos.
		int row = index / itemCountX;
		int column = index % itemCountX;
		trans.localPosition = firstItemPos.localPosition + new Vector3(column * itemPosOffset.x, row * itemPosOffset.y, trans.localPosition.z);
	}

	public void Show()
	{
		InstanceItems();
		itemScrollView.ResetPosition();
		ClearSelect();
		RefreshPackage();
	}

	private void ClearSelect()
	{
		if (currentSelect >= 0)
		{
			itemEntrys[currentSelect].SetUnselected();
		}
		currentSelect = -1;
	}

	public void SetSelect(NewUIItemPackageEntry itemEntry)
	{
		MonoInstance<AudioManager>.instance.PlayButtonSound();
		for (int i = 0; i < itemEntrys.Length; i++)
		{
			// An entry not found in the array leaves selection unchanged.
			if (itemEntrys[i] == itemEntry)
			{
				SetSelect(i);
				break;
			}
		}
	}

	private void SetSelect(int i)
	{
		if (i < 0)
		{
			ClearSelect();
			return;
		}
		int previousSelect = currentSelect;
		currentSelect = i;
		// Clicking the selected slot again toggles it off and clears the sale item in uiShop.
		if (previousSelect == currentSelect)
		{
			ClearSelect();
			uiShop.ClearSellItem();
		}
		else
		{
			if (previousSelect >= 0)
			{
				itemEntrys[previousSelect].SetUnselected();
			}
			itemEntrys[currentSelect].SetSelected();
			uiShop.SetSellItem(itemPackage.GetItemPackageEntry(i));
		}
	}

	public void RefreshPackage()
	{
		for (int i = 0; i < itemPackage.currentCapacity; i++)
		{
			ItemPackageEntry itemPackageEntry = itemPackage.GetItemPackageEntry(i);
			// Empty slots (null or negative id) and ids with no sprite name are hidden, and lose
			// selection if they held it.
			if (itemPackageEntry == null || itemPackageEntry.id < 0)
			{
				itemEntrys[i].Hide();
				if (i == currentSelect)
				{
					ClearSelect();
				}
				continue;
			}
			if (string.IsNullOrEmpty(MonoInstance<UIItemIconFactory>.instance.spriteNames[itemPackageEntry.id]))
			{
				itemEntrys[i].Hide();
				if (i == currentSelect)
				{
					ClearSelect();
				}
				continue;
			}
			itemEntrys[i].Show();
			itemEntrys[i].txtNum.text = itemPackageEntry.count.ToString();
			itemEntrys[i].imgBt.spriteName = MonoInstance<UIItemIconFactory>.instance.spriteNames[itemPackageEntry.id];
			if (itemEntrys[i].durabilityBar == null)
			{
				continue;
			}
			// The bar shows only for worn durable items; for example, 30 of 120 gives 0.25.
			if (itemPackageEntry.maxDurability > 0 && itemPackageEntry.maxDurability != itemPackageEntry.durability)
			{
				itemEntrys[i].durabilityBar.Show();
				itemEntrys[i].durabilityBar.SetDurability((float)itemPackageEntry.durability / itemPackageEntry.maxDurability);
			}
			else
			{
				itemEntrys[i].durabilityBar.Hide();
			}
		}
	}
}
