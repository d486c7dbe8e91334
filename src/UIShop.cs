/// <summary>
/// The shop page; shows the player's coins and gems.
/// </summary>
public class UIShop : NewUIBase
{
	public UILabel txtCoins;

	public UILabel txtGems;

	public void RefreshMoney()
	{
		UIInAppPurchase.ShowMoney(this.txtCoins, this.txtGems);
	}
}
