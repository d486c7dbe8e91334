/*
 * Tracks a daily login streak in PlayerPrefs. NeedShowDailyBonus compares the current time with
 * the saved last-login date to decide whether the bonus is due and how many consecutive days
 * count. SetContinousLoginDays then saves today's date and that count plus one.
 */
using UnityEngine;
using System;
using System.Globalization;

public class DailyBonusController
{
    public const string LAST_LOGIN_TAG = "LastLogin";
    public const string CONTINOUS_LOGIN_DAYS_TAG = "ContinousLogin";
    public const int MAX_CONTINOUS_LOGIN_DAYS = 7;

    public bool needShowDailyBonus;
    public int continousLoginDays = -1;

    //判断是否需要每日签到，并记录连续签到天数
    public bool NeedShowDailyBonus()
    {
        if (!PlayerPrefs.HasKey(LAST_LOGIN_TAG))
        {
            continousLoginDays = 0;
            return true;
        }
        else
        {
            string lastLogin = PlayerPrefs.GetString(LAST_LOGIN_TAG);
            TimeSpan oneLoginTimeSpan = DateTime.Now - (DateTime.Parse(lastLogin, CultureInfo.InvariantCulture));
            // Only a date is saved, so it parses as midnight of that day: logging in at 10:00 the
            // day after a save gives 34 hours, which continues the streak.
            if (oneLoginTimeSpan.TotalHours >= 24 && oneLoginTimeSpan.TotalHours < 48)
            {
                continousLoginDays = PlayerPrefs.GetInt(CONTINOUS_LOGIN_DAYS_TAG, 0);
                // Once 7 days are stored, the streak starts again at 0.
                if (continousLoginDays >= MAX_CONTINOUS_LOGIN_DAYS)
                {
                    continousLoginDays = 0;
                }
                return true;
            }
            else if (oneLoginTimeSpan.TotalHours >= 48)
            {
                continousLoginDays = 0;
                return true;
            }

            // Under 24 hours the bonus is not due, but the stored count is still loaded.
            continousLoginDays = PlayerPrefs.GetInt(CONTINOUS_LOGIN_DAYS_TAG, 0);
            return false;
        }
    }

    public void SetContinousLoginDays()
    {
        PlayerPrefs.SetString(LAST_LOGIN_TAG, DateTime.Now.ToString("d", CultureInfo.InvariantCulture));
        // Saves one more than the count NeedShowDailyBonus chose; with the initial -1 this saves
        // 0.
        PlayerPrefs.SetInt(CONTINOUS_LOGIN_DAYS_TAG, continousLoginDays + 1);
    }
}
