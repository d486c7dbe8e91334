using UnityEngine;

/// <summary>
/// The main-menu UI hub: the front page, the tutorial intro of a first start, the tutorial select,
/// quit dialog, credits, daily bonus, store, limited sale and the money labels. The play button
/// and the basic tutorial go through the interlude into the game scene.
/// </summary>
public class MainUIController : MonoInstance<MainUIController>
{
	public UIQuit uiQuit;

	public UIInAppPurchase uiInAppPurchase;

	public UILimitSales uiLimitSales;

	public UILabel txtCoins;

	public UILabel txtGems;

	public UIIntro uiIntro;

	public UIMain uiMain;

	public UITutorialSelect uiTutorialSelect;

	public UICredit uiCredit;

	public GameObject uiDailyBonus;

	/// <summary>
	/// One entry a day of the streak, DailyBonusController.MAX_CONTINOUS_LOGIN_DAYS of them.
	/// </summary>
	public UIDailyBonusEntry[] dailyBonusEntrys;

	public UIButton btClaimBonus;

	private Tutorial[] tutorials;

	private int tutorialIndex;

	private int bonusDay;

	private void Start()
	{
		this.RefreshMoney();
		// A phone answers through Platform.SetLoginDays; without one the stored login dates decide.
		Platform.GetServerTimeForDailyBonus();
		DailyBonusController bonus = GlobalData.dailyBonusController;
		if (!GlobalData.isOnline)
		{
			bonus.needShowDailyBonus = bonus.NeedShowDailyBonus();
		}
		if (GlobalData.firstOpenGame)
		{
			this.tutorials = new Tutorial[]
			{
				new OpenTutorial(GlobalStringManager.dict["tutorial_open"]),
				new SelectBasicTutorial(GlobalStringManager.dict["tutorial_select_basic"])
			};
			this.tutorials[0].Enter();
		}
	}

	private void Update()
	{
		if (this.tutorials != null && this.tutorialIndex < this.tutorials.Length && this.tutorials[this.tutorialIndex].CheckComplete())
		{
			this.tutorials[this.tutorialIndex].OnComplete();
			this.tutorialIndex++;
			if (this.tutorialIndex < this.tutorials.Length)
			{
				this.tutorials[this.tutorialIndex].Enter();
			}
		}
		// The first start is the intro's; the bonus waits for a later one.
		if (!GlobalData.firstOpenGame && GlobalData.dailyBonusController.needShowDailyBonus)
		{
			this.ShowDailyBonus();
		}
	}

	public void RefreshMoney()
	{
		UIInAppPurchase.ShowMoney(this.txtCoins, this.txtGems);
	}

	private void ShowDailyBonus()
	{
		GlobalData.dailyBonusController.needShowDailyBonus = false;
		this.bonusDay = GlobalData.dailyBonusController.continousLoginDays % DailyBonusController.MAX_CONTINOUS_LOGIN_DAYS;
		for (int i = 0; i < this.dailyBonusEntrys.Length; i++)
		{
			if (i < this.bonusDay)
			{
				this.dailyBonusEntrys[i].SetClaimed();
			}
			else if (i == this.bonusDay)
			{
				this.dailyBonusEntrys[i].SetNeedClaim();
			}
			else
			{
				this.dailyBonusEntrys[i].SetUnclaimed();
			}
		}
		this.btClaimBonus.isEnabled = true;
		NGUITools.SetActive(this.uiDailyBonus, true);
	}

	/// <summary>
	/// The claim button: today's entry pays out and the streak moves on by a day.
	/// </summary>
	public void ClaimDailyBonus()
	{
		UIDailyBonusEntry entry = this.dailyBonusEntrys[this.bonusDay];
		entry.Check();
		if (entry.bonusType == UIDailyBonusEntry.BonusType.Coin)
		{
			GlobalData.coins += entry.bonusAmount;
		}
		else if (entry.bonusType == UIDailyBonusEntry.BonusType.Gem)
		{
			GlobalData.gems += entry.bonusAmount;
		}
		GlobalData.coins += entry.extraCoinAmount;
		GlobalData.gems += entry.extraGemAmount;
		this.btClaimBonus.isEnabled = false;
		GlobalData.dailyBonusController.SetContinousLoginDays();
		Platform.OnDailyBonusGain();
		Platform.FlurryDailyBonus(this.bonusDay);
		GlobalDataFile.SaveData();
		this.RefreshMoney();
	}

	/// <summary>
	/// The play button: the first saved world, or a new one.
	/// </summary>
	public void PlayGame()
	{
		if (WorldInfoManager.worldInfoList.Count == 0)
		{
			WorldInfoManager.AddWorld(GlobalStringManager.dict["world_default_name"]);
		}
		GlobalData.worldID = WorldInfoManager.worldInfoList[0].id;
		GlobalData.isTutorial = false;
		this.LoadGame();
	}

	/// <summary>
	/// The basic tutorial's entry in the tutorial select; it ends the intro's last step.
	/// </summary>
	public void StartBasicTutorial()
	{
		if (this.tutorials != null && this.tutorialIndex < this.tutorials.Length)
		{
			this.tutorials[this.tutorialIndex].OnComplete();
			this.tutorialIndex = this.tutorials.Length;
		}
		GlobalData.isTutorial = true;
		this.LoadGame();
	}

	private void LoadGame()
	{
		GlobalData.interludeType = InterludeType.loadingGame;
		Application.LoadLevel("interlude");
	}
}
