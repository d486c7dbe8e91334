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

	private PurchaseCallBack purchaseCallBack;

	private void Awake()
	{
		UIInAppPurchase._Instance = this;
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
