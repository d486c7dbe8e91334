/// <summary>
/// Two currencies: Coin (0) and Gem (1).
/// </summary>
public enum MoneyType{
	Coin,
	Gem
}
