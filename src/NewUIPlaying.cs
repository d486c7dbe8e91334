using UnityEngine;

/// <summary>
/// The in-game HUD: the quick slots (the first slots of the bag) with the selected one in the hand,
/// the backpack button, the money, the boss health bar and the mount button.
/// </summary>
public class NewUIPlaying : MonoBehaviour
{
	/// <summary>
	/// Selected quick-slot index, -1 for none.
	/// </summary>
	public int currentSelect;

	public GameObject shortPackage;

	public NewUIItemPackageEntry[] shortEntrys;

	/// <summary>
	/// The backpack button.
	/// </summary>
	public UISprite imgPackage;

	/// <summary>
	/// Blocks the HUD's buttons while the tutorial points at one.
	/// </summary>
	public GameObject buttonMask;

	public UISlider bossHealthBar;

	public GameObject btMount;

	public UILabel txtCoins;

	public UILabel txtGems;

	private void Start()
	{
		for (int i = 0; i < this.shortEntrys.Length; i++)
		{
			UIEventListener.Get(this.shortEntrys[i].imgBt.gameObject).onClick = this.OnShortEntryClick;
		}
		this.RefreshMoney();
	}

	private void OnShortEntryClick(GameObject bt)
	{
		this.SetSelect(NewUIItemPackageEntry.IndexOf(this.shortEntrys, bt));
	}

	/// <summary>
	/// Takes the quick slot into the hand.
	/// </summary>
	public void SetSelect(int index)
	{
		MonoInstance<AudioManager>.instance.PlayButtonSound();
		this.currentSelect = index;
		MonoInstance<World>.instance.OnSetItemSelect(index);
	}

	/// <summary>
	/// Redraws the quick slots; a selected slot whose item changed (used up, crafted into, swapped
	/// with a chest) is taken into the hand again.
	/// </summary>
	private void Update()
	{
		World world = MonoInstance<World>.instance;
		if (!world.isLoaded)
		{
			return;
		}
		for (int i = 0; i < this.shortEntrys.Length; i++)
		{
			this.shortEntrys[i].SetItem(world.itemPackage.GetItemPackageEntry(i));
			if (i == this.currentSelect)
			{
				this.shortEntrys[i].SetSelected();
			}
			else
			{
				this.shortEntrys[i].SetUnselected();
			}
		}
		ItemPackageEntry entry = world.itemPackage.GetItemPackageEntry(this.currentSelect);
		if ((entry == null ? -1 : entry.id) != world.handHolder.currentHoldItemId)
		{
			world.OnSetItemSelect(this.currentSelect);
		}
	}

	public void ShowShortPackage()
	{
		NGUITools.SetActive(this.shortPackage, true);
	}

	public void HideShortPackage()
	{
		NGUITools.SetActive(this.shortPackage, false);
	}

	/// <summary>
	/// The quick slot holding the item, or null.
	/// </summary>
	public NewUIItemPackageEntry GetItemEntry(int itemID)
	{
		for (int i = 0; i < this.shortEntrys.Length; i++)
		{
			ItemPackageEntry entry = MonoInstance<World>.instance.itemPackage.GetItemPackageEntry(i);
			if (entry != null && entry.id == itemID)
			{
				return this.shortEntrys[i];
			}
		}
		return null;
	}

	public void SetBossHealthVisibility(bool visible)
	{
		if (this.bossHealthBar != null)
		{
			NGUITools.SetActive(this.bossHealthBar.gameObject, visible);
		}
	}

	/// <summary>
	/// ratio is the boss's health, 0 to 1.
	/// </summary>
	public void SetBossHealth(float ratio)
	{
		if (this.bossHealthBar != null)
		{
			this.bossHealthBar.value = ratio;
		}
	}

	public void ShowMountButton()
	{
		if (this.btMount != null)
		{
			NGUITools.SetActive(this.btMount, true);
		}
	}

	public void RefreshMoney()
	{
		UIInAppPurchase.ShowMoney(this.txtCoins, this.txtGems);
	}

	public void ShowUIPackage()
	{
		MonoInstance<GameSceneController>.instance.uiPackage.Show();
	}
}
