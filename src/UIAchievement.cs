using System;
using UnityEngine;

/// <summary>
/// The achievement screen, opened from the pause screen: each achievement's current tier with its
/// progress, and a claim button that pays the tier's reward once and moves on to the next tier.
/// </summary>
public class UIAchievement : NewUIBase
{
    /// <summary>
    /// One of each per achievement, in the table's order.
    /// </summary>
    public UILabel[] txtNames;

    public UILabel[] txtProgress;

    public UIButton[] btClaims;

    private void Start()
    {
        foreach (UIButton button in btClaims)
        {
            UIEventListener.Get(button.gameObject).onClick = Claim;
        }
    }

    public override void Show()
    {
        base.Show();
        Refresh();
    }

    public void Refresh()
    {
        Achievement[] achievements = GlobalData.achievementManager.achievementArray;
        for (int i = 0; i < achievements.Length && i < btClaims.Length; i++)
        {
            Achievement achievement = achievements[i];
            txtNames[i].text = achievement.Level > 2 ? achievement.name : achievement.name + ": " + string.Format(achievement.descriptionFormat, achievement.amountParamArray[achievement.Level]);
            txtProgress[i].text = achievement.GetProgressStr();
            btClaims[i].isEnabled = achievement.CheckComplete();
        }
    }

    /// <summary>
    /// The button is enabled only while the current tier's target is met.
    /// </summary>
    private void Claim(GameObject go)
    {
        int index = Array.IndexOf(btClaims, go.GetComponent<UIButton>());
        Achievement achievement = GlobalData.achievementManager.achievementArray[index];
        if (achievement.moneyTypeArray[achievement.Level] == MoneyType.Coin)
        {
            GlobalData.coins += achievement.bonusAmountArray[achievement.Level];
        }
        else
        {
            GlobalData.gems += achievement.bonusAmountArray[achievement.Level];
        }
        Platform.FlurryAchievement(index, achievement.Level);
        achievement.Level++;
        GlobalDataFile.SaveData();
        MonoInstance<GameSceneController>.instance.uiPlaying.RefreshMoney();
        Refresh();
    }
}
