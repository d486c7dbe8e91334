/// <summary>
/// State of the limited-sale bundle (GlobalData.limitSalesController).
/// </summary>
public class LimitSalesController
{
	public bool isPurchased;

	/// <summary>
	/// Billing reported the bundle as paid.
	/// </summary>
	public void OnPurchaseSuccess()
	{
		this.isPurchased = true;
	}
}
