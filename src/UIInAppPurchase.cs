using UnityEngine;

/// <summary>
/// The coin and gem store. Buying goes through Platform.Purchase (the phone's billing); without a
/// device nothing is bought. Closing the page calls back whoever opened it.
/// </summary>
public class UIInAppPurchase : NewUIBase
{
	public static UIInAppPurchase _Instance;

	public UILabel txtCoins;

	public UILabel txtGems;

	public MoneyType moneyType;

	/// <summary>
	/// The six packs of the shown currency, cheapest first.
	/// </summary>
	public GameObject[] btPacks;

	public GameObject btClose;

	private PurchaseCallBack purchaseCallBack;

	private void Awake()
	{
		UIInAppPurchase._Instance = this;
	}

	private void Start()
	{
		foreach (GameObject button in this.btPacks)
		{
			UIEventListener.Get(button).onClick = this.OnPackClick;
		}
		UIEventListener.Get(this.btClose).onClick = go => this.Hide();
	}

	/// <summary>
	/// Asks billing for the pack: coin packs are purchases 0 to 5, gem packs 6 to 11. A completed
	/// purchase comes back through Platform's callbacks.
	/// </summary>
	private void OnPackClick(GameObject go)
	{
		int index = System.Array.IndexOf(this.btPacks, go);
		Platform.Purchase(this.moneyType == MoneyType.Coin ? index : this.btPacks.Length + index);
	}

	public void Show(MoneyType moneyType, PurchaseCallBack callBack)
	{
		this.moneyType = moneyType;
		this.purchaseCallBack = callBack;
		base.Show();
		this.RefreshMoney();
	}

	public override void Hide()
	{
		base.Hide();
		if (this.purchaseCallBack != null)
		{
			this.purchaseCallBack();
		}
	}

	/// <summary>
	/// Billing reported purchase index of moneyType as paid; Platform.PurchaseProducts credits it.
	/// </summary>
	public void OnPurchaseConfirm(int index, MoneyType moneyType)
	{
		this.RefreshMoney();
		if (this.purchaseCallBack != null)
		{
			this.purchaseCallBack();
		}
	}

	public void RefreshMoney()
	{
		UIInAppPurchase.ShowMoney(this.txtCoins, this.txtGems);
	}

	public static void ShowMoney(UILabel txtCoins, UILabel txtGems)
	{
		if (txtCoins != null)
		{
			txtCoins.text = GlobalData.coins.ToString();
		}
		if (txtGems != null)
		{
			txtGems.text = GlobalData.gems.ToString();
		}
	}
}
