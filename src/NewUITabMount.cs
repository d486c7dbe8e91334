using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The mount tab of the backpack: one page a mount slot, with its preview (shadowed while locked),
/// the page buttons and arrows, the favour bar, the buy button of a locked mount and the feed
/// dialog of an unlocked one. Paging onto an unlocked mount selects it for summoning.
/// </summary>
public class NewUITabMount : MonoBehaviour
{
	public UISlider favorBar;

	public GameObject dialogFeed;

	/// <summary>
	/// Set by the tutorial: a touch beside the feed dialog does not close it.
	/// </summary>
	public bool forbidFeed;

	/// <summary>
	/// One page button and one preview a slot.
	/// </summary>
	public UIMountPageButtonEvent[] pageButtons;

	public TamedEntityModel[] models;

	public GameObject btFeed;

	/// <summary>
	/// Shown on a locked page, with the price in txtPrice.
	/// </summary>
	public GameObject btBuy;

	public UILabel txtPrice;

	/// <summary>
	/// The feed dialog's list of feedEntrys; the tutorial switches it off.
	/// </summary>
	public UIScrollView feedItemList;

	public NewUIItemPackageEntry[] feedEntrys;

	/// <summary>
	/// The slot shown.
	/// </summary>
	public int currentPage;

	/// <summary>
	/// The bag's stacks that the shown mount eats, in the order of feedEntrys.
	/// </summary>
	private List<ItemPackageEntry> feeds = new List<ItemPackageEntry>();

	private void Start()
	{
		UIEventListener.Get(this.btFeed).onClick = delegate(GameObject go)
		{
			this.ShowDialogFeed();
		};
		UIEventListener.Get(this.btBuy).onClick = delegate(GameObject go)
		{
			this.ShowPurchase();
		};
	}

	/// <summary>
	/// Opens on the selected mount, or the first slot.
	/// </summary>
	private void OnEnable()
	{
		this.SetSelect(Mathf.Max(0, MonoInstance<World>.instance.tamedEntityManager.selectedEntity));
	}

	/// <summary>
	/// Redraws the favour of the mount shown; called every world tick.
	/// </summary>
	public void RefreshFeed()
	{
		if (this.favorBar == null || !base.gameObject.active || MonoInstance<World>.instance == null)
		{
			return;
		}
		this.favorBar.value = MonoInstance<World>.instance.tamedEntityManager.GetSummoningFavorabilityRatio(this.currentPage);
	}

	/// <summary>
	/// Pages to the slot (past either end to the other); an unlocked mount becomes the selection.
	/// </summary>
	public void SetSelect(int index)
	{
		TamedEntityManager manager = MonoInstance<World>.instance.tamedEntityManager;
		this.currentPage = (index + this.models.Length) % this.models.Length;
		manager.SetSelect(this.currentPage);
		this.HideDialogFeed();
		for (int i = 0; i < this.models.Length; i++)
		{
			bool unlocked = manager.entitiesCanBeTamed[i].isUnlocked;
			if (unlocked)
			{
				this.pageButtons[i].SetUnlock();
			}
			else
			{
				this.pageButtons[i].SetLock();
			}
			if (i == manager.selectedEntity)
			{
				this.pageButtons[i].SetChecked();
			}
			else
			{
				this.pageButtons[i].SetUnchecked();
			}
			if (i != this.currentPage)
			{
				this.pageButtons[i].SetUnselected();
				this.models[i].Hide();
				continue;
			}
			this.pageButtons[i].SetSelected();
			this.models[i].Show();
			if (unlocked)
			{
				this.models[i].SetNormal();
			}
			else
			{
				this.models[i].SetShadowed();
			}
			NGUITools.SetActive(this.btBuy, !unlocked);
			NGUITools.SetActive(this.btFeed, unlocked);
			this.txtPrice.text = manager.entitiesCanBeTamed[i].price + " " + manager.entitiesCanBeTamed[i].moneyType;
		}
		this.RefreshFeed();
	}

	public void SetSelectPrev()
	{
		this.SetSelect(this.currentPage - 1);
	}

	public void SetSelectNext()
	{
		this.SetSelect(this.currentPage + 1);
	}

	public void ShowDialogFeed()
	{
		NGUITools.SetActive(this.dialogFeed, true);
		this.RefreshFeedItems();
	}

	public void HideDialogFeed()
	{
		if (this.dialogFeed != null)
		{
			NGUITools.SetActive(this.dialogFeed, false);
		}
	}

	private void RefreshFeedItems()
	{
		FeedController controller = MonoInstance<World>.instance.tamedEntityManager.GetFeedController(this.currentPage);
		this.feeds.Clear();
		foreach (ItemPackageEntry entry in MonoInstance<World>.instance.itemPackage.itemEntrys)
		{
			if (controller != null && controller.feedItemList.Contains(entry.id))
			{
				this.feeds.Add(entry);
			}
		}
		for (int i = 0; i < this.feedEntrys.Length; i++)
		{
			this.feedEntrys[i].SetItem(i < this.feeds.Count ? this.feeds[i] : null);
		}
	}

	/// <summary>
	/// One of the chosen food goes to the mount shown, which digests one kind at a time.
	/// </summary>
	public void HandleAddFeedEvent(NewUIItemPackageEntry itemEntry)
	{
		int i = System.Array.IndexOf(this.feedEntrys, itemEntry);
		FeedController controller = MonoInstance<World>.instance.tamedEntityManager.GetFeedController(this.currentPage);
		if (i < 0 || i >= this.feeds.Count || controller == null || (controller.currentFeedItem >= 0 && controller.currentFeedItem != this.feeds[i].id))
		{
			return;
		}
		MonoInstance<AudioManager>.instance.PlayButtonSound();
		controller.currentFeedItem = this.feeds[i].id;
		controller.currentFeedCount++;
		MonoInstance<World>.instance.itemPackage.RemoveItem(this.feeds[i], 1);
		if (MonoInstance<World>.instance.isTutorial)
		{
			MonoInstance<TutorialManager>.instance.IsFeedOK = true;
		}
		this.RefreshFeedItems();
	}

	/// <summary>
	/// The feed dialog's slot of that item, or null.
	/// </summary>
	public NewUIItemPackageEntry GetFeedEntry(int feedID)
	{
		this.RefreshFeedItems();
		int i = this.feeds.FindIndex(entry => entry.id == feedID);
		return i >= 0 && i < this.feedEntrys.Length ? this.feedEntrys[i] : null;
	}

	/// <summary>
	/// The shop's purchase confirmation asks for the locked mount's price.
	/// </summary>
	private void ShowPurchase()
	{
		TamedEntity entity = MonoInstance<World>.instance.tamedEntityManager.entitiesCanBeTamed[this.currentPage];
		UIPurchaseComfirmation confirmation = MonoInstance<GameSceneController>.instance.uiShop.uiPurchaseComfirmation;
		confirmation.moneyType = entity.moneyType;
		confirmation.price = entity.price;
		confirmation.jumpType = UIPurchaseComfirmation.JumpType.Mount;
		confirmation.purchaseCallBack = this.Buy;
		confirmation.Show();
	}

	/// <summary>
	/// The confirmation found the money: the price is paid and the slot unlocks.
	/// </summary>
	private void Buy()
	{
		TamedEntity entity = MonoInstance<World>.instance.tamedEntityManager.entitiesCanBeTamed[this.currentPage];
		if (entity.moneyType == MoneyType.Coin)
		{
			GlobalData.coins -= entity.price;
		}
		else
		{
			GlobalData.gems -= entity.price;
		}
		MonoInstance<World>.instance.tamedEntityManager.UnlockTamedEntity(this.currentPage);
		MonoInstance<GameSceneController>.instance.uiPlaying.RefreshMoney();
		this.SetSelect(this.currentPage);
	}
}
