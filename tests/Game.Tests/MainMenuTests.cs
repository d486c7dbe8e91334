/*
 * Each fact launches the program from the loading scene on a fresh or reused save folder through
 * Launch, then clicks named UI objects and checks what the main menu controller and the global
 * data show. Platform callbacks are sent as Unity messages to the Platform object, the way the
 * device delivers them. Facts that need a second start call Launch again on the same folder, so
 * what the first start stored in PlayerPrefs and the global data file is read back.
 */
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// From launch to the game: the loading scene, the main menu's tutorial intro, play button, daily
/// bonus, quit dialog and credits, and the interlude.
/// </summary>
public class MainMenuTests
{
    /// <summary>
    /// Starts the program on a save folder (a new one when null), as the start does, and runs the
    /// loading scene into the main menu.
    /// </summary>
    static MainUIController Launch(string path = null, bool firstOpen = true)
    {
        // Resets the host so nothing from an earlier fact survives; a random temp folder keeps
        // each launch's files apart.
        Host.Reset();
        Application.persistentDataPath = path ?? Path.Combine(Path.GetTempPath(), "menu-tests-" + Path.GetRandomFileName());
        if (!firstOpen)
        {
            // FirstOpen 0 marks the intro as seen, so facts not about the intro get the plain
            // menu.
            PlayerPrefs.SetInt("FirstOpen", 0);
        }
        // Offline and with zero coins, so coin checks start from a known value.
        GlobalData.isOnline = false;
        GlobalData.coins = 0;
        Scenes.Register();
        Application.LoadLevel("loading");
        // Two frames take the loading scene into main.
        Host.Run(2);
        return MainUIController.instance;
    }

    static void Click(string name)
    {
        // The click must be handled; a failure names the object.
        Assert.True(UICamera.Click(GameObject.Find(name)), name);
        Host.Step();
    }

    static World RunUntilLoaded()
    {
        // Steps for at most 300 frames until a world exists and is loaded; on timeout it returns
        // the unloaded world or null, so callers assert isLoaded themselves.
        for (int frame = 0; frame < 300 && (World.instance == null || !World.instance.isLoaded); frame++)
        {
            Host.Step();
        }
        return World.instance;
    }

    [Fact]
    public void FirstStartIntroLeadsThroughTheTutorialSelectAndTheInterludeIntoTheTutorialWorld()
    {
        MainUIController main = Launch();
        Assert.Equal("main", Application.loadedLevelName);
        Assert.Equal("hoe", Item.itemList[265].name);
        Assert.Equal("0", main.txtCoins.text);
        Assert.Equal(GlobalStringManager.dict["tutorial_open"], main.uiIntro.messageEntry.description.text);
        // On a first start the intro message sits at the top position, the right arrow tweens to
        // (−220, −120) and the tutorial image is lifted to depth 21.
        Assert.Equal(main.uiIntro.messagePosition[(int)UIMessage.MessagePosition.Top], main.uiIntro.messageEntry.transform.localPosition);
        Assert.True(main.uiIntro.rightArrow.gameObject.activeSelf);
        Assert.Equal(new Vector3(-220f, -120f, 0f), main.uiIntro.rightArrow.GetComponent<TweenPosition>().to);
        Assert.Equal(21, main.uiMain.imgTutotial.depth);

        Click("imgTutotial");
        // One more step lets the tutorial select panel open; the image drops back to depth 0 and
        // the arrow hides.
        Host.Step();
        Assert.True(main.uiTutorialSelect.gameObject.activeSelf);
        Assert.Equal(0, main.uiMain.imgTutotial.depth);
        Assert.False(main.uiIntro.rightArrow.gameObject.activeSelf);
        Assert.Equal(GlobalStringManager.dict["tutorial_select_basic"], main.uiIntro.messageEntry.description.text);
        Assert.Equal(new Vector3(0f, 100f, 0f), main.uiIntro.finger.transform.localPosition);
        Assert.False(main.uiTutorialSelect.tutorialListView.enabled);

        Click("btBasicTutorial");
        InterludeController interlude = Object.FindObjectOfType<InterludeController>();
        // The interlude shows a tip, and its progress bar moves before the game scene takes over.
        Assert.StartsWith("Tip:", interlude.txtTips.text);
        Host.Step();
        Assert.True(interlude.progressBar.value > 0f);
        Assert.Equal("game", Application.loadedLevelName);
        World world = RunUntilLoaded();
        Assert.True(world.isLoaded && world.isTutorial);
        // The tutorial world has mapSize 6, and the start has stored FirstOpen as 0.
        Assert.Equal(6, world.mapSize);
        Assert.Equal(0, PlayerPrefs.GetInt("FirstOpen", 1));
    }

    [Fact]
    public void PlayOpensANewSavedWorldAndALaterStartShowsNoIntro()
    {
        Launch();
        string path = Application.persistentDataPath;
        Click("btPlay");
        World world = RunUntilLoaded();
        Assert.True(world.isLoaded);
        Assert.False(world.isTutorial);

        // A second launch on the same folder shows no intro and lists the world the first one
        // made, named My World.
        MainUIController main = Launch(path);
        Assert.False(main.uiIntro.messageEntry.gameObject.activeSelf);
        Assert.False(main.uiIntro.rightArrow.gameObject.activeSelf);
        Assert.Equal("My World", WorldInfoManager.worldInfoList[0].name.ToString());
    }

    [Fact]
    public void AStartUnderAnotherCultureReadsTheDatesThatTheFirstStored()
    {
        CultureInfo culture = CultureInfo.CurrentCulture;
        try
        {
            CultureInfo.CurrentCulture = new CultureInfo("ko-KR");
            // initLock is cleared before each start so platform setup runs again under the new
            // culture.
            Platform.initLock = false;
            Launch(firstOpen: false);
            // Claiming under Korean culture stores the claim; PlatformInit then reads it back
            // under German culture, and the bonus must not be offered again.
            Click("btClaimBonus");
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            Platform.initLock = false;
            Platform.PlatformInit();
            Assert.False(GlobalData.dailyBonusController.NeedShowDailyBonus());
        }
        finally
        {
            // The culture is restored even on failure, so other facts parse numbers and dates as
            // before.
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void DailyBonusShowsTheDayThatPlatformGivesAndClaimingPaysIt()
    {
        MainUIController main = Launch(firstOpen: false);
        Assert.True(main.uiDailyBonus.activeSelf);
        Assert.Equal("bonus_lit", main.dailyBonusEntrys[0].imgBackground.spriteName);

        // Platform reports three login days: the first three entries are checked and the fourth is
        // lit.
        GameObject.Find("Platform").SendMessage("SetLoginDays", "3");
        Host.Step();
        Assert.True(main.dailyBonusEntrys[2].imgCheck.enabled);
        Assert.False(main.dailyBonusEntrys[3].imgCheck.enabled);
        Assert.Equal("bonus_lit", main.dailyBonusEntrys[3].imgBackground.spriteName);

        Click("btClaimBonus");
        // Claiming pays 400 coins, shown on the menu, stores 4 consecutive login days and disables
        // the claim button.
        Assert.Equal(400, GlobalData.coins);
        Assert.Equal("400", main.txtCoins.text);
        Assert.Equal(4, PlayerPrefs.GetInt(DailyBonusController.CONTINOUS_LOGIN_DAYS_TAG));
        Assert.False(main.btClaimBonus.isEnabled);
        Click("btCloseBonus");
        Assert.False(main.uiDailyBonus.activeSelf);
    }

    [Fact]
    public void QuitDialogSavesTheGlobalDataAndQuits()
    {
        MainUIController main = Launch(firstOpen: false);
        Click("btQuit");
        Assert.True(main.uiQuit.gameObject.activeSelf);
        Assert.Equal(0.5f, main.uiQuit.btContainer.topAnchor.relative);
        Click("btQuitNo");
        Assert.False(main.uiQuit.gameObject.activeSelf);

        // Coins set just before Yes must be written by the quit; zeroing them and reading the
        // global data file again brings back 77.
        GlobalData.coins = 77;
        Click("btQuit");
        Click("btQuitYes");
        Assert.True(Application.quitRequested);
        GlobalData.coins = 0;
        GlobalDataFile.Init();
        Assert.Equal(77, GlobalData.coins);
    }

    [Fact]
    public void CreditsOpenWithTheirZoomAndClose()
    {
        MainUIController main = Launch(firstOpen: false);
        Click("btCredits");
        Assert.True(main.uiCredit.gameObject.activeSelf);
        // The credits open below full scale and reach scale one within 15 frames.
        Assert.True(main.uiCredit.transform.localScale.x < 1f);
        Host.Run(15);
        Assert.Equal(Vector3.one, main.uiCredit.transform.localScale);
        Click("btCloseCredit");
        Assert.False(main.uiCredit.gameObject.activeSelf);
    }

    [Fact]
    public void BillingCallbacksOnTheMenuRefreshItsStoreAndCloseTheLimitedSale()
    {
        MainUIController main = Launch(firstOpen: false);
        GameObject platform = GameObject.Find("Platform");
        // A Coin_0 purchase is started and its success reported, after which the store's label
        // reads 500.
        platform.SendMessage("PurchaseProducts", "Coin_0");
        platform.SendMessage("OnCoinPurchaseSuccess", "0");
        Assert.Equal("500", main.uiInAppPurchase.txtCoins.text);

        // Bundle success marks the limited sale purchased and disables its buy button, while the
        // menu's coin label reads 500.
        platform.SendMessage("OnBundlePurchaseSuccess", "0");
        Assert.Equal("500", main.txtCoins.text);
        Assert.True(GlobalData.limitSalesController.isPurchased);
        Assert.False(main.uiLimitSales.btBuy.isEnabled);
    }
}
