using System.Text;

/// <summary>
/// An achievement with three tiers: each tier counts typeParam (an animal, item or block id) up to
/// amountParamArray[Level] and pays bonusAmountArray[Level] in moneyTypeArray[Level]. Level 3 means
/// every tier is claimed.
/// </summary>
public abstract class Achievement
{
	/// <summary>
	/// Shared by all achievements to build the progress text without new strings.
	/// </summary>
	protected static StringBuilder progressString = new StringBuilder();

	public string name;

	/// <summary>
	/// Holds {0} for the tier's target.
	/// </summary>
	public string descriptionFormat;

	public int typeParam;

	public int[] amountParamArray;

	public MoneyType[] moneyTypeArray;

	public int[] bonusAmountArray;

	public int Level { get; set; }

	public Achievement(string name, string descriptionFormat, int typeParam, int[] amountParamArray, MoneyType[] moneyTypeArray, int[] bonusAmountArray)
	{
		this.name = name;
		this.descriptionFormat = descriptionFormat;
		this.typeParam = typeParam;
		this.amountParamArray = amountParamArray;
		this.moneyTypeArray = moneyTypeArray;
		this.bonusAmountArray = bonusAmountArray;
	}

	public abstract bool CheckComplete();

	public abstract float GetProgress();

	public abstract string GetProgressStr();
}
