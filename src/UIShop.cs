/*
 * Show lets the shop roll new offers once its time has run out, then redraws the offer slots,
 * clears the sell choice, the money labels and the package grid. Clicking an offer stores its slot
 * in buyIndex and hands its price and currency to the purchase confirmation, which calls Buy back
 * only when the balance covers the price. SetSellItem stores the chosen stack that Sell later
 * sells whole. After either trade, the page and the in-game money label are redrawn.
 */
using System;
using UnityEngine;

/// <summary>
/// The shop page, opened from the base camp's shop block: the day's ten offers, each bought through
/// the purchase confirmation, and the package grid, whose selected stack sells for coins. Opening
/// it once the day has passed rolls new offers.
/// </summary>
public class UIShop : NewUIBase
{
	public UILabel txtCoins;

	public UILabel txtGems;

	public UIShopSaleItemEntry[] saleItemEntrys;

	public UIShopPackage uiShopPackage;

	public UIPurchaseComfirmation uiPurchaseComfirmation;

	public UILabel txtLeftTime;

	public UILabel txtSellPrice;

	public UIButton btSell;

	public GameObject btClose;

	/// <summary>
	/// Set by SetSellItem and null after ClearSellItem; Sell reads its id and count.
	/// </summary>
	private ItemPackageEntry sellEntry;

	/// <summary>
	/// Written on each offer click and read by Buy when the confirmation calls back, so it names
	/// the last offer clicked.
	/// </summary>
	private int buyIndex;

	private void Start()
	{
		foreach (UIShopSaleItemEntry entry in this.saleItemEntrys)
		{
			UIEventListener.Get(entry.btIcon.gameObject).onClick = this.OnSaleItemClick;
		}
		UIEventListener.Get(this.btSell.gameObject).onClick = this.Sell;
		UIEventListener.Get(this.btClose).onClick = go => this.Hide();
	}

	public override void Show()
	{
		Shop shop = MonoInstance<World>.instance.shop;
		// The offers are rolled again and the timer restarted before anything is drawn, so the
		// page never shows an expired day.
		if (shop.GetLeftTime() <= 0)
		{
			shop.RefreshSales();
			shop.ResetLastRefreshTime();
		}
		base.Show();
		this.RefreshSales();
		this.ClearSellItem();
		this.RefreshMoney();
		this.uiShopPackage.Show();
	}

	public void RefreshMoney()
	{
		UIInAppPurchase.ShowMoney(this.txtCoins, this.txtGems);
	}

	/// <summary>
	/// A slot without an offer (a catalog short of ten) is hidden.
	/// </summary>
	public void RefreshSales()
	{
		Shop shop = MonoInstance<World>.instance.shop;
		for (int i = 0; i < this.saleItemEntrys.Length; i++)
		{
			ShopEntry shopEntry = shop.GetSaleEntry(i);
			UIShopSaleItemEntry entry = this.saleItemEntrys[i];
			NGUITools.SetActive(entry.gameObject, shopEntry != null);
			if (shopEntry == null)
			{
				continue;
			}
			entry.imgBt.spriteName = MonoInstance<UIItemIconFactory>.instance.spriteNames[shopEntry.itemID];
			entry.txtNum.text = shopEntry.amount.ToString();
			entry.txtPrice.text = shopEntry.price + " " + shopEntry.moneyType;
			if (shopEntry.isSoldOut)
			{
				entry.ShowSoldOut();
			}
			else
			{
				entry.HideSoldOut();
			}
		}
		// The time left is shown as hours, minutes and seconds, e.g. 3725 seconds shows as
		// 01:02:05.
		this.txtLeftTime.text = TimeSpan.FromSeconds(shop.GetLeftTime()).ToString();
	}

	private void OnSaleItemClick(GameObject go)
	{
		// The slot is found by its icon button, so its index matches GetSaleEntry's.
		this.buyIndex = Array.FindIndex(this.saleItemEntrys, e => e.btIcon.gameObject == go);
		ShopEntry shopEntry = MonoInstance<World>.instance.shop.GetSaleEntry(this.buyIndex);
		this.uiPurchaseComfirmation.moneyType = shopEntry.moneyType;
		this.uiPurchaseComfirmation.price = shopEntry.price;
		this.uiPurchaseComfirmation.jumpType = UIPurchaseComfirmation.JumpType.Shop;
		this.uiPurchaseComfirmation.purchaseCallBack = this.Buy;
		this.uiPurchaseComfirmation.Show();
	}

	private void Buy()
	{
		World world = MonoInstance<World>.instance;
		// Nothing is redrawn when the shop refuses the purchase.
		if (world.shop.BuyFromShop(world.player, this.buyIndex))
		{
			this.RefreshSales();
			this.RefreshMoney();
			this.uiShopPackage.RefreshPackage();
			// The in-game money label is separate from this page's and must be refreshed too.
			MonoInstance<GameSceneController>.instance.uiPlaying.RefreshMoney();
		}
	}

	/// <summary>
	/// An item the shop pays nothing for cannot be sold.
	/// </summary>
	public void SetSellItem(ItemPackageEntry entry)
	{
		this.sellEntry = entry;
		// The label shows the price of the whole stack, e.g. 5 each times 12 items gives 60.
		this.txtSellPrice.text = (Item.GetItemPrice(entry.id) * entry.count).ToString();
		this.btSell.isEnabled = Item.GetItemPrice(entry.id) > 0;
	}

	public void ClearSellItem()
	{
		this.sellEntry = null;
		this.txtSellPrice.text = string.Empty;
		this.btSell.isEnabled = false;
	}

	private void Sell(GameObject go)
	{
		World world = MonoInstance<World>.instance;
		// The whole stack is sold, not a part of it.
		world.shop.SellToShop(world.player, this.sellEntry, this.sellEntry.count);
		this.uiShopPackage.Show();
		this.ClearSellItem();
		this.RefreshMoney();
		MonoInstance<GameSceneController>.instance.uiPlaying.RefreshMoney();
	}
}
