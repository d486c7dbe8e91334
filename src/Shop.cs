/*
 * Runs a shop with a daily rotation. Init stores the catalog, draws up to ten offers and stamps
 * today's midnight, and GetLeftTime counts down a day from that stamp. foregroundSaleEntrys holds
 * the current offers and lastSaleEntrys holds the previous draw, which RefreshSales skips.
 * BuyFromShop checks the sold-out flag, funds and bag room before it charges and adds the item.
 */
using System;
using UnityEngine;

public class Shop
{
	public const int GROUP_CAPACITY = 10;

	private const int REFRESH_DURATION = 86400;

	public ShopEntry[] foregroundSaleEntrys = new ShopEntry[GROUP_CAPACITY];

	public ShopEntry[] lastSaleEntrys = new ShopEntry[GROUP_CAPACITY];

	private ShopEntry[] shopEntrys;

	private System.Random random;

	private DateTime lastRefreshTime;

	public DateTime LastRefreshTime
	{
		get
		{
			return lastRefreshTime;
		}
		set
		{
			lastRefreshTime = value;
		}
	}

	public void Init(ShopEntry[] shopEntryList)
	{
		// Seeded with the millisecond part of the clock, a value from 0 to 999.
		random = new System.Random(DateTime.Now.Millisecond);
		shopEntrys = shopEntryList;
		RefreshSales();
		// Parsing the short date string drops the time of day, so the stamp is local midnight; at
		// 18:00 GetLeftTime returns 86400 - 64800 = 21600 seconds.
		lastRefreshTime = DateTime.Parse(DateTime.Now.ToShortDateString());
	}

	public void ResetSalesByID(int index, int id, bool isSoldOut)
	{
		// id indexes the catalog and index the slot; the slot holds the catalog object itself, so
		// isSoldOut is set on the shared entry, and copying it into lastSaleEntrys keeps it out of
		// the next draw.
		foregroundSaleEntrys[index] = shopEntrys[id];
		foregroundSaleEntrys[index].isSoldOut = isSoldOut;
		lastSaleEntrys[index] = foregroundSaleEntrys[index];
	}

	public int GetLeftTime()
	{
		return Mathf.Max(0, REFRESH_DURATION - (int)(DateTime.Now - lastRefreshTime).TotalSeconds);
	}

	public void ResetLastRefreshTime()
	{
		lastRefreshTime = DateTime.Parse(DateTime.Now.ToShortDateString());
	}

	private bool IsIDValid(int id)
	{
		if (id < 0)
		{
			return false;
		}
		// Negative ids fail; ids below 256 must also have a Block.blocks entry, and every id needs
		// an Item.itemList entry.
		if (id < 256 && Block.blocks[id] == null)
		{
			return false;
		}
		if (Item.itemList[id] == null)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Reservoir sampling: each eligible entry ends up with a 10-in-n chance of a slot. Entries
	/// shown last time are skipped, so the catalog needs at least ten other eligible entries or
	/// stale slots stay filled, and slots never filled stay null.
	/// </summary>
	public void RefreshSales()
	{
		int eligibleCount = 0;
		for (int i = 0; i < shopEntrys.Length; i++)
		{
			if (Array.IndexOf(lastSaleEntrys, shopEntrys[i]) < 0 && shopEntrys[i].precondition.CheckPrecondition())
			{
				if (eligibleCount < GROUP_CAPACITY)
				{
					foregroundSaleEntrys[eligibleCount] = shopEntrys[i];
				}
				else if (random.Next(eligibleCount + 1) < GROUP_CAPACITY)
				{
					// For an entry past the first ten with eligibleCount = k, random.Next(k + 1) <
					// 10 passes with chance 10/(k+1), e.g. 10/12 for the twelfth, and then it
					// overwrites a random slot.
					foregroundSaleEntrys[random.Next(GROUP_CAPACITY)] = shopEntrys[i];
				}
				eligibleCount++;
			}
		}
		for (int j = 0; j < GROUP_CAPACITY; j++)
		{
			if (foregroundSaleEntrys[j] != null)
			{
				foregroundSaleEntrys[j].isSoldOut = false;
			}
			lastSaleEntrys[j] = foregroundSaleEntrys[j];
		}
	}

	public ShopEntry GetSaleEntry(int entryIndex)
	{
		if (entryIndex < 0 || entryIndex >= GROUP_CAPACITY)
		{
			return null;
		}
		return foregroundSaleEntrys[entryIndex];
	}

	public bool BuyFromShop(EntityPlayer player, int entryIndex)
	{
		if (entryIndex < 0 || entryIndex >= 10)
		{
			return false;
		}
		ShopEntry shopEntry = foregroundSaleEntrys[entryIndex];
		if (shopEntry.isSoldOut)
		{
			return false;
		}
		if ((shopEntry.moneyType == MoneyType.Coin && GlobalData.coins < shopEntry.price) || (shopEntry.moneyType == MoneyType.Gem && GlobalData.gems < shopEntry.price))
		{
			MonoInstance<GameSceneController>.instance.uiInAppPurchase.Show(shopEntry.moneyType, MonoInstance<GameSceneController>.instance.uiShop.RefreshMoney);
			return false;
		}
		// A positive result is taken as not enough room; nothing has been charged yet.
		if (MonoInstance<World>.instance.itemPackage.CheckPackageCapacityForAddItem(shopEntry.itemID, shopEntry.amount) > 0)
		{
			MonoInstance<GameSceneController>.instance.uiMessage.ShowErrorMessage(GlobalStringManager.dict["error_package_full"]);
			return false;
		}
		if (shopEntry.moneyType == MoneyType.Coin)
		{
			GlobalData.coins -= shopEntry.price;
		}
		else
		{
			GlobalData.gems -= shopEntry.price;
		}
		// Set on the shared catalog object, so the entry stays sold out until RefreshSales or
		// ResetSalesByID clears it.
		shopEntry.isSoldOut = true;
		MonoInstance<World>.instance.itemPackage.AddItem(shopEntry.itemID, shopEntry.amount, -1);
		return true;
	}

	public void SellToShop(EntityPlayer player, ItemPackageEntry itemEntry, int amount)
	{
		GlobalData.coins += Item.GetItemPrice(itemEntry.id) * amount;
		MonoInstance<World>.instance.itemPackage.RemoveItem(itemEntry, amount);
	}
}
