/// <summary>
/// Lets an offer be listed only once the world player's skill level reaches the given level.
/// </summary>
public class ShopLevelPrecondition : IShopPrecondition
{
	private int level;

	public ShopLevelPrecondition(int level)
	{
		this.level = level;
	}

	public bool CheckPrecondition()
	{
		return MonoInstance<World>.instance.player.skillManager.Level >= level;
	}
}
