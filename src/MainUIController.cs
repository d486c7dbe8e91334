/// <summary>
/// The main-menu UI hub: quit dialog, store, limited sale and the money labels.
/// </summary>
public class MainUIController : MonoInstance<MainUIController>
{
	public UIQuit uiQuit;

	public UIInAppPurchase uiInAppPurchase;

	public UILimitSales uiLimitSales;

	public UILabel txtCoins;

	public UILabel txtGems;

	public void RefreshMoney()
	{
		UIInAppPurchase.ShowMoney(this.txtCoins, this.txtGems);
	}
}
