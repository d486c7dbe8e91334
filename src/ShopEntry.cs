/// <summary>
/// Holds one catalog offer: item id and amount, a price in coins or gems, a sold-out flag that Shop
/// toggles, and a precondition Shop checks before listing it.
/// </summary>
public class ShopEntry
{
	public int id;

	public int itemID;

	public int amount;

	public MoneyType moneyType;

	public int price;

	public bool isSoldOut;

	public IShopPrecondition precondition;

	public ShopEntry(int id, int itemID, int amount, MoneyType moneyType, int price, IShopPrecondition precondition)
	{
		this.id = id;
		this.itemID = itemID;
		this.amount = amount;
		this.moneyType = moneyType;
		this.price = price;
		this.precondition = precondition;
		isSoldOut = false;
	}
}
