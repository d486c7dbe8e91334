/// <summary>
/// The limited-sale bundle dialog of the main menu.
/// </summary>
public class UILimitSales : NewUIBase
{
	public UIButton btBuy;

	/// <summary>
	/// The bundle was bought: it cannot be bought again.
	/// </summary>
	public void ForbidButtonBuy()
	{
		if (this.btBuy != null)
		{
			this.btBuy.isEnabled = false;
		}
	}
}
