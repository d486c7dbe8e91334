/// <summary>
/// A precondition that always passes, so the offer is always eligible.
/// </summary>
public class ShopPrecondition : IShopPrecondition
{
	public bool CheckPrecondition()
	{
		return true;
	}
}
