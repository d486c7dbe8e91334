/*
 * Achievement measured by how many blocks of type typeParam have been broken, as counted by the
 * global achievement manager. The target for the current Level is read from amountParamArray. A
 * Level above 2 or a missing manager gives not complete, zero progress and an empty string.
 * Progress is the count over the target, capped at 1: 30 of 50 gives 0.6 and "30/50".
 */
using UnityEngine;

public class AchievementBlockBreak : Achievement
{
	public AchievementBlockBreak(string name, string descriptionFormat, int typeParam, int[] amountParamArray, MoneyType[] moneyTypeArray, int[] bonusAmountArray)
		: base(name, descriptionFormat, typeParam, amountParamArray, moneyTypeArray, bonusAmountArray)
	{

	}
	
	public override bool CheckComplete()
	{
		if (Level > 2 || GlobalData.achievementManager == null)
			return false;

		return GlobalData.achievementManager.GetBreakedBlockCount(typeParam) >= amountParamArray[Level];
	}

    public override float GetProgress()
    {
        if (Level > 2 || GlobalData.achievementManager == null)
            return 0;

        return Mathf.Min(1, (float)GlobalData.achievementManager.GetBreakedBlockCount(typeParam) / amountParamArray[Level]);
    }

    public override string GetProgressStr()
    {
        if (Level > 2 || GlobalData.achievementManager == null)
            return string.Empty;

        progressString.Length = 0;
        progressString.Append(GlobalData.achievementManager.GetBreakedBlockCount(typeParam).ToString());
        progressString.Append("/");
        progressString.Append(amountParamArray[Level]);

        return progressString.ToString();
    }
}
