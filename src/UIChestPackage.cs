/*
 * Shows one item package as a grid of entries and swaps items with the paired panel in
 * otherPackage. Show stores the package, grows the grid to currentCapacity, resets scrolling and
 * selection, and redraws it. A click reaches SetSelect, and when both panels hold a selection on
 * non-null slots the two slots are exchanged. Item counts are then adjusted through the player
 * package, both panels are redrawn and the chest's chunk is marked dirty. itemEntrys is indexed in
 * step with the package's slots.
 */
using UnityEngine;

public class UIChestPackage : MonoBehaviour
{
	public void InstanceItems()
	{
		if (this.itemPackage == null)
		{
			return;
		}
		// The grid only grows: existing entries are kept, only missing ones are created, and a
		// smaller capacity leaves the larger grid in place.
		if (this.hasInstanceItem && this.itemEntrys.Length >= this.itemPackage.currentCapacity)
		{
			return;
		}
		this.hasInstanceItem = true;
		int oldCount = 0;
		if (this.itemEntrys != null)
		{
			oldCount = this.itemEntrys.Length;
		}
		NewUIItemPackageEntry[] newEntries = new NewUIItemPackageEntry[this.itemPackage.currentCapacity];
		for (int i = 0; i < oldCount; i++)
		{
			newEntries[i] = this.itemEntrys[i];
		}
		for (int j = oldCount; j < this.itemPackage.currentCapacity; j++)
		{
			// Each new entry is parented to the scroll view and given a select event pointing back
			// at this panel. It is then placed by index and named after that index.
			GameObject entryObject = NGUITools.AddChild(this.itemScrollView.gameObject, this.prefabItem);
			newEntries[j] = entryObject.GetComponent<NewUIItemPackageEntry>();
			(newEntries[j].imgBt.gameObject.AddComponent("UIChestPackageItemSelectEvent") as UIChestPackageItemSelectEvent).uiChestPackage = this;
			this.SetItemPos(entryObject.transform, j);
			entryObject.name = "item" + j;
		}
		this.itemEntrys = newEntries;
	}

	private void SetItemPos(Transform trans, int index)
	{
		// Lays entries out row by row. With itemCountX 10, index 23 is row 2, column 3, offset by
		// (3 * itemPosOffset.x, 2 * itemPosOffset.y) from the first position.
		int row = index / this.itemCountX;
		int column = index % this.itemCountX;
		trans.localPosition = this.firstItemPos.localPosition + new Vector3(column * this.itemPosOffset.x, row * this.itemPosOffset.y, trans.localPosition.z);
	}

	public void Show(ItemPackage itemPackage)
	{
		if (!MonoInstance<World>.instance.isTutorial)
		{
			this.buttonMask.active = false;
		}
		this.itemPackage = itemPackage;
		this.InstanceItems();
		this.itemScrollView.ResetPosition();
		this.ClearSelect();
		this.RefreshPackage();
	}

	private void ClearSelect()
	{
		// Reverts the selected entry's look and marks nothing as selected.
		if (this.currentSelect >= 0)
		{
			this.itemEntrys[this.currentSelect].SetUnselected();
		}
		this.currentSelect = -1;
	}

	public void SetSelect(NewUIItemPackageEntry itemEntry)
	{
		MonoInstance<AudioManager>.instance.PlayButtonSound();
		// Finds the clicked entry by reference; an entry not in the list only plays the sound.
		for (int i = 0; i < this.itemEntrys.Length; i++)
		{
			if (this.itemEntrys[i] == itemEntry)
			{
				this.SetSelect(i);
				break;
			}
		}
	}

	private void SetSelect(int i)
	{
		if (i < 0)
		{
			this.ClearSelect();
			return;
		}
		int previousSelect = this.currentSelect;
		this.currentSelect = i;
		// Clicking the selected slot again deselects it.
		if (previousSelect == this.currentSelect)
		{
			this.ClearSelect();
			return;
		}
		if (previousSelect >= 0)
		{
			this.itemEntrys[previousSelect].SetUnselected();
		}
		this.itemEntrys[this.currentSelect].SetSelected();
		if (this.currentSelect < -1)
		{
			return;
		}
		if (this.itemPackage.GetItemPackageEntry(this.currentSelect) == null)
		{
			return;
		}
		// The swap waits until the other panel also has a selection.
		if (this.otherPackage.currentSelect < 0)
		{
			return;
		}
		ItemPackage otherItemPackage = this.otherPackage.GetItemPackage();
		if (otherItemPackage.GetItemPackageEntry(this.otherPackage.currentSelect) == null)
		{
			return;
		}
		// Exchanges the slot objects themselves between the two packages.
		ItemPackageEntry movedOut = this.itemPackage.itemEntrys[this.currentSelect];
		this.itemPackage.itemEntrys[this.currentSelect] = otherItemPackage.itemEntrys[this.otherPackage.currentSelect];
		otherItemPackage.itemEntrys[this.otherPackage.currentSelect] = movedOut;
		ItemPackageEntry movedIn = this.itemPackage.itemEntrys[this.currentSelect];
		// Count bookkeeping always goes through the player package. The player panel adds what
		// came in and removes what went out. From the chest side the player package loses what
		// entered the chest and gains what left it.
		if (this == this.uiChest.uiChestPlayerPackage)
		{
			if (movedIn != null && movedIn.id >= 0)
			{
				this.itemPackage.AddItemCount(movedIn.id, movedIn.count);
			}
			if (movedOut != null && movedOut.id >= 0)
			{
				this.itemPackage.RemoveItemCount(movedOut.id, movedOut.count);
			}
		}
		else
		{
			if (movedIn != null && movedIn.id >= 0)
			{
				otherItemPackage.RemoveItemCount(movedIn.id, movedIn.count);
			}
			if (movedOut != null && movedOut.id >= 0)
			{
				otherItemPackage.AddItemCount(movedOut.id, movedOut.count);
			}
		}
		// Both panels are cleared and redrawn, and the chest's chunk is flagged as changed.
		this.ClearSelect();
		this.RefreshPackage();
		this.otherPackage.ClearSelect();
		this.otherPackage.RefreshPackage();
		this.uiChest.SetCurrentChunkDirt();
	}

	public ItemPackage GetItemPackage()
	{
		return this.itemPackage;
	}

	public void RefreshPackage()
	{
		for (int i = 0; i < this.itemPackage.currentCapacity; i++)
		{
			ItemPackageEntry itemPackageEntry = this.itemPackage.GetItemPackageEntry(i);
			// A slot is hidden when it is empty (null or id below 0) or its id has no sprite name.
			// A hidden slot that was selected loses the selection.
			if (itemPackageEntry == null || itemPackageEntry.id < 0)
			{
				this.itemEntrys[i].Hide();
				if (i == this.currentSelect)
				{
					this.ClearSelect();
				}
			}
			else if (string.IsNullOrEmpty(MonoInstance<UIItemIconFactory>.instance.spriteNames[itemPackageEntry.id]))
			{
				this.itemEntrys[i].Hide();
				if (i == this.currentSelect)
				{
					this.ClearSelect();
				}
			}
			else
			{
				this.itemEntrys[i].Show();
				this.itemEntrys[i].txtNum.text = itemPackageEntry.count.ToString();
				this.itemEntrys[i].imgBt.spriteName = MonoInstance<UIItemIconFactory>.instance.spriteNames[itemPackageEntry.id];
				if (this.itemEntrys[i].durabilityBar != null)
				{
					// The bar shows only for items with durability that are not at full. For
					// example, 30 of 120 gives 0.25.
					if (itemPackageEntry.maxDurability > 0 && itemPackageEntry.maxDurability != itemPackageEntry.durability)
					{
						this.itemEntrys[i].durabilityBar.Show();
						this.itemEntrys[i].durabilityBar.SetDurability((float)itemPackageEntry.durability / itemPackageEntry.maxDurability);
					}
					else
					{
						this.itemEntrys[i].durabilityBar.Hide();
					}
				}
			}
		}
	}

	/// <summary>
	/// Returns the entry of the first slot holding itemID, or null when none does.
	/// </summary>
	public NewUIItemPackageEntry GetItemEntry(int itemID)
	{
		for (int i = 0; i < this.itemPackage.currentCapacity; i++)
		{
			ItemPackageEntry itemPackageEntry = this.itemPackage.GetItemPackageEntry(i);
			if (itemPackageEntry != null)
			{
				if (itemPackageEntry.id >= 0)
				{
					if (itemPackageEntry.id == itemID)
					{
						return this.itemEntrys[i];
					}
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Returns the entry of the first empty slot, or null when the package is full.
	/// </summary>
	public NewUIItemPackageEntry GetEmptyEntry()
	{
		for (int i = 0; i < this.itemPackage.currentCapacity; i++)
		{
			ItemPackageEntry itemPackageEntry = this.itemPackage.GetItemPackageEntry(i);
			if (itemPackageEntry == null || itemPackageEntry.id < 0)
			{
				return this.itemEntrys[i];
			}
		}
		return null;
	}

	public UIChest uiChest;

	public UIChestPackage otherPackage;

	public Transform firstItemPos;

	public Vector2 itemPosOffset;

	public GameObject prefabItem;

	public UIScrollView itemScrollView;

	public NewUIItemPackageEntry[] itemEntrys;

	private ItemPackage itemPackage;

	private bool hasInstanceItem;

	/// <summary>
	/// -1 means no slot is selected.
	/// </summary>
	public int currentSelect = -1;

	/// <summary>
	/// Columns per row; used as a divisor, so it must not be 0.
	/// </summary>
	public int itemCountX = 10;

	public GameObject buttonMask;
}
