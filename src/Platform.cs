/*
 * Bridges the game to an Android activity through Unity's Java interop. Static methods forward
 * game events and ad, store and purchase requests to the cached currentActivity, and each becomes
 * a no-op while that field is null. Private instance methods that take a string are not called
 * from this class. They parse their input and push the results into GlobalData and into whichever
 * UI controllers currently exist. PlatformInit fills the shared static fields and, once per
 * process, renews a daily video-ad counter in PlayerPrefs. Start keeps a single Platform object
 * alive across scene loads.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// All outbound calls are static and read only static fields, so they work from any scene before
/// Start has run; only the private handlers need a live instance.
/// </summary>
public class Platform : MonoBehaviour
{
  private const float FAKE_LOADING_TIME = 5f;
  public static AndroidJavaClass jc;
  /// <summary>
  /// Shared by every forwarding method below; each one checks it first and silently drops its call
  /// while it is null, so callers never get an error for a missing activity.
  /// </summary>
  public static AndroidJavaObject currentActivity;
  public static float fakeLoadingTimeLeft;
  /// <summary>
  /// Set only by HideFakeLoading; OnAndroidCreate does nothing until this is true.
  /// </summary>
  public static bool isFakeLoadingHidden;
  /// <summary>
  /// Cache for IsFullScreenReady: once a query returns true it stays true and the activity is not
  /// asked again.
  /// </summary>
  public static bool isFullScreenReady;
  public static string dataPath;
  public static Platform instance;
  /// <summary>
  /// Holds 9 until PlatformInit reads an SDK level from the activity.
  /// </summary>
  public static int AndroidSDK = 9;
  /// <summary>
  /// Static, so after the first complete PlatformInit the PlayerPrefs block is skipped for the rest
  /// of the process; the field resets above the check still run on every call.
  /// </summary>
  public static bool initLock = false;

  /// <summary>
  /// Keeps one instance: a later copy destroys its whole GameObject, not just this component, while
  /// the first registers itself and survives scene loads.
  /// </summary>
  private void Start()
  {
    if (Platform.instance != null)
    {
      UnityEngine.Object.Destroy(this.gameObject);
    }
    else
    {
      Platform.instance = this;
      UnityEngine.Object.DontDestroyOnLoad(this);
    }
  }

  /// <summary>
  /// Fetches the activity from jc only once the fake loading screen has been hidden and jc is set;
  /// otherwise currentActivity is left as it was.
  /// </summary>
  private void OnAndroidCreate()
  {
    if (!Platform.isFakeLoadingHidden || Platform.jc == null)
      return;
    Platform.currentActivity = Platform.jc.GetStatic<AndroidJavaObject>("currentActivity");
  }

  public static void PlatformInit()
  {
    Platform.fakeLoadingTimeLeft = 0.0f;
    Platform.jc = null;
    Platform.currentActivity = null;
    if (Platform.currentActivity == null && Platform.jc != null)
      Platform.currentActivity = Platform.jc.GetStatic<AndroidJavaObject>("currentActivity");
    if (Platform.currentActivity != null)
      Platform.dataPath = Platform.currentActivity.Call<string>("getInternalDataPath");
    if (Platform.currentActivity != null)
      Platform.AndroidSDK = Platform.currentActivity.Call<int>("getSDK");
    // Everything below this check runs at most once per process.
    if (Platform.initLock)
      return;
    // First launch: start the counter at zero and stamp the current time.
    if (!PlayerPrefs.HasKey("VideoAdLoginTime"))
    {
      PlayerPrefs.SetInt("VideoAdCount", 0);
      // Invariant culture is used here and in Parse below so the stored text reads back the same
      // on any device locale; a stored value that fails to parse makes DateTime.Parse throw out of
      // this method.
      PlayerPrefs.SetString("VideoAdLoginTime", System.DateTime.Now.ToString(CultureInfo.InvariantCulture));
    }
    else
    {
      string s = PlayerPrefs.GetString("VideoAdLoginTime");
      // Renews once 24 hours have passed since the stamp, e.g. stamped 10:00, now 09:00 the next
      // day gives 23 hours and no reset, while 10:00 gives 24.0 and renews both keys; the stamp
      // moves only on a reset, so the window counts from the last reset, not from each launch.
      if ((System.DateTime.Now - System.DateTime.Parse(s, CultureInfo.InvariantCulture)).TotalHours >= 24.0)
      {
        PlayerPrefs.SetInt("VideoAdCount", 0);
        PlayerPrefs.SetString("VideoAdLoginTime", System.DateTime.Now.ToString(CultureInfo.InvariantCulture));
      }
    }
    // Set only after the prefs work, so if Parse throws, the next call tries the whole block
    // again.
    Platform.initLock = true;
  }

  /// <summary>
  /// Only flips the flag; the activity is told separately through HideAndroidFakeLoading.
  /// </summary>
  public static void HideFakeLoading()
  {
    Platform.isFakeLoadingHidden = true;
  }

  public static void HideAndroidFakeLoading()
  {
    if (Platform.currentActivity == null)
      return;
    Platform.currentActivity.Call("internalHideFakeLoading");
  }

  public static void GetServerTimeForDailyBonus()
  {
    if (Platform.currentActivity == null)
      return;
    Platform.currentActivity.Call("getServerTime");
  }

  public static void OnDailyBonusGain()
  {
    if (Platform.currentActivity == null)
      return;
    Platform.currentActivity.Call("onBonusGain");
  }

  /// <summary>
  /// Marks the game online before validating, so even unparsable text sets isOnline; a count of
  /// zero or more is stored unchanged and requests the bonus popup, while "abc" or "-1" leave the
  /// controller untouched.
  /// </summary>
  private void SetLoginDays(string content)
  {
    GlobalData.isOnline = true;
    int result = -1;
    // TryParse leaves 0 on failure, so resetting to -1 keeps bad text out of the accepted range;
    // without it "abc" would count as day 0.
    if (!int.TryParse(content, out result))
      result = -1;
    if (result < 0)
      return;
    GlobalData.dailyBonusController.needShowDailyBonus = true;
    GlobalData.dailyBonusController.continousLoginDays = result;
  }

  /// <summary>
  /// Unlike SetLoginDays, this maps the count onto 1..7 and neither flags the bonus nor marks
  /// online: 0 gives 1, 6 gives 7, 7 gives 1 again, 9 gives 3.
  /// </summary>
  private void SetAlreadyLoginDays(string content)
  {
    int result = -1;
    if (!int.TryParse(content, out result))
      result = -1;
    if (result < 0)
      return;
    GlobalData.dailyBonusController.continousLoginDays = result % 7 + 1;
  }

  public static void ShowMoreGames()
  {
    if (Platform.currentActivity == null)
      return;
    Platform.currentActivity.Call("showMoreGames");
  }

  public static void DirectToMarket()
  {
    if (Platform.currentActivity == null)
      return;
    Platform.currentActivity.Call("internalDirectToMarket");
  }

  public static void OnGameFinished()
  {
    if (Platform.currentActivity == null)
      return;
    // Passes GlobalData.showNotification as the only argument.
    Platform.currentActivity.Call("onGameFinished", new object[1]
    {
      GlobalData.showNotification
    });
  }

  public static bool IsVideoReady()
  {
    return true;
  }

  public static void FlurryTutorialEnter(int index)
  {
    if (Platform.currentActivity == null)
      return;
    Platform.currentActivity.Call("flurryTutorialEnter", new object[1]
    {
      index
    });
  }

  public static void FlurryTutorialQuit(int index)
  {
    if (Platform.currentActivity == null)
      return;
    Platform.currentActivity.Call("flurryTutorialQuit", new object[1]
    {
      index
    });
  }

  public static void FlurryTutorialStay(int index)
  {
    if (Platform.currentActivity == null)
      return;
    Platform.currentActivity.Call("flurryTutorialStay", new object[1]
    {
      index
    });
  }

  public static void FlurryTutorialNext(int index)
  {
    if (Platform.currentActivity == null)
      return;
    Platform.currentActivity.Call("flurryTutorialNext", new object[1]
    {
      index
    });
  }

  /// <summary>
  /// The Java method names differ from the C# names in several forwarders (flurryCombatSkill here,
  /// flurrySkillResetLevel and flurryPurchaseJumpType below), so match calls by the string, not the
  /// C# name.
  /// </summary>
  public static void FlurryCombatLevelUp(string name, int level)
  {
    if (Platform.currentActivity == null)
      return;
    Platform.currentActivity.Call("flurryCombatSkill", new object[2]
    {
      name,
      level
    });
  }

  public static void FlurryPassiveLevelUp(string name, int level)
  {
    if (Platform.currentActivity == null)
      return;
    Platform.currentActivity.Call("flurryPassiveSkill", new object[2]
    {
      name,
      level
    });
  }

  public static void FlurryResetLevel(int level)
  {
    if (Platform.currentActivity == null)
      return;
    Platform.currentActivity.Call("flurrySkillResetLevel", new object[1]
    {
      level
    });
  }

  public static void FlurryResetTimes(int times)
  {
    if (Platform.currentActivity == null)
      return;
    Platform.currentActivity.Call("flurrySkillResetTimes", new object[1]
    {
      times
    });
  }

  public static void FlurryPurchaseCoinEnter(int index)
  {
    if (Platform.currentActivity == null)
      return;
    Platform.currentActivity.Call("flurryPurchaseCoinEnter", new object[1]
    {
      index
    });
  }

  public static void FlurryPurchaseCoinSuccess(int index)
  {
    if (Platform.currentActivity == null)
      return;
    Platform.currentActivity.Call("flurryPurchaseCoinSuccess", new object[1]
    {
      index
    });
  }

  public static void FlurryPurchaseGemEnter(int index)
  {
    if (Platform.currentActivity == null)
      return;
    Platform.currentActivity.Call("flurryPurchaseGemEnter", new object[1]
    {
      index
    });
  }

  public static void FlurryPurchaseGemSuccess(int index)
  {
    if (Platform.currentActivity == null)
      return;
    Platform.currentActivity.Call("flurryPurchaseGemSuccess", new object[1]
    {
      index
    });
  }

  public static void FlurryPurchaseJump(int type)
  {
    if (Platform.currentActivity == null)
      return;
    Platform.currentActivity.Call("flurryPurchaseJumpType", new object[1]
    {
      type
    });
  }

  public static void FlurryLimitedSales(int type)
  {
    if (Platform.currentActivity == null)
      return;
    Platform.currentActivity.Call("flurryLimitedSales", new object[1]
    {
      type
    });
  }

  public static void FlurryLimitedSalesTime(int index)
  {
    if (Platform.currentActivity == null)
      return;
    Platform.currentActivity.Call("flurryLimitedSalesTime", new object[1]
    {
      index
    });
  }

  public static void FlurryLevelUp(int level)
  {
    if (Platform.currentActivity == null)
      return;
    Platform.currentActivity.Call("flurryLevelUp", new object[1]
    {
      level
    });
  }

  public static void FlurryRate(int type)
  {
    if (Platform.currentActivity == null)
      return;
    Platform.currentActivity.Call("flurryRate", new object[1]
    {
      type
    });
  }

  public static void FlurrySetting(int type)
  {
    if (Platform.currentActivity == null)
      return;
    Platform.currentActivity.Call("flurrySetting", new object[1]
    {
      type
    });
  }

  public static void FlurryMission(int index)
  {
    if (Platform.currentActivity == null)
      return;
    Platform.currentActivity.Call("flurryMission", new object[1]
    {
      index
    });
  }

  public static void FlurryAchievement(int index, int level)
  {
    if (Platform.currentActivity == null)
      return;
    Platform.currentActivity.Call("flurryAchievement", new object[2]
    {
      index,
      level
    });
  }

  /// <summary>
  /// Maps the damage type to the index sent: Entity 0, Fall 1, Hunger 2, Drown 3, Cactus 4; any
  /// other type keeps the initial 0, the same as Entity. The mapping runs even when there is no
  /// activity.
  /// </summary>
  public static void FlurryDeath(DamageType type)
  {
    int index = 0;
    switch (type)
    {
      case DamageType.Entity:
        index = 0;
        break;
      case DamageType.Fall:
        index = 1;
        break;
      case DamageType.Hunger:
        index = 2;
        break;
      case DamageType.Drown:
        index = 3;
        break;
      default:
        if (type == DamageType.Cactus)
        {
          index = 4;
          break;
        }
        break;
    }
    if (Platform.currentActivity == null)
      return;
    Platform.currentActivity.Call("flurryDeath", new object[1]
    {
      index
    });
  }

  public static void FlurryRevive(int type)
  {
    if (Platform.currentActivity == null)
      return;
    Platform.currentActivity.Call("flurryRevive", new object[1]
    {
      type
    });
  }

  public static void FlurryWorldSlot(int count)
  {
    if (Platform.currentActivity == null)
      return;
    Platform.currentActivity.Call("flurryWorldSlot", new object[1]
    {
      count
    });
  }

  public static void FlurryInventorySlot(int count)
  {
    if (Platform.currentActivity == null)
      return;
    Platform.currentActivity.Call("flurryInventorySlot", new object[1]
    {
      count
    });
  }

  public static void FlurryMountTame(int index)
  {
    if (Platform.currentActivity == null)
      return;
    Platform.currentActivity.Call("flurryMountTame", new object[1]
    {
      index
    });
  }

  public static void FlurryMountBuy(int index)
  {
    if (Platform.currentActivity == null)
      return;
    Platform.currentActivity.Call("flurryMountBuy", new object[1]
    {
      index
    });
  }

  public static void FlurryPortalCreate()
  {
    if (Platform.currentActivity == null)
      return;
    Platform.currentActivity.Call("flurryPortalCreate");
  }

  public static void FlurryDungeonEnter(int index)
  {
    if (Platform.currentActivity == null)
      return;
    Platform.currentActivity.Call("flurryDungeonEnter", new object[1]
    {
      index
    });
  }

  public static void FlurryDungeonSuccess(int index)
  {
    if (Platform.currentActivity == null)
      return;
    Platform.currentActivity.Call("flurryDungeonSuccess", new object[1]
    {
      index
    });
  }

  public static void FlurryMoreGames()
  {
    if (Platform.currentActivity == null)
      return;
    Platform.currentActivity.Call("flurryMoreGames");
  }

  public static void FlurryDailyBonus(int day)
  {
    if (Platform.currentActivity == null)
      return;
    Platform.currentActivity.Call("flurryDailyBonus", new object[1]
    {
      day
    });
  }

  public static void FlurryAdShow()
  {
    if (Platform.currentActivity == null)
      return;
    Platform.currentActivity.Call("flurryAdShow");
  }

  public static void FlurryCraft(int id)
  {
    if (Platform.currentActivity == null)
      return;
    Platform.currentActivity.Call("flurryCraft", new object[1]
    {
      id
    });
  }

  /// <summary>
  /// Ad-free always reports not ready and is checked before the cache, so a cached true is ignored
  /// then; otherwise the activity is queried only while the cache is false, and with no activity
  /// the cached value is returned.
  /// </summary>
  public static bool IsFullScreenReady()
  {
    if (GlobalData.isAdFree)
      return false;
    if (Platform.currentActivity != null && !Platform.isFullScreenReady)
      Platform.isFullScreenReady = Platform.currentActivity.Call<bool>("isFullScreenSmallReady");
    return Platform.isFullScreenReady;
  }

  /// <summary>
  /// Not cached, unlike readiness: the activity is asked on every call, and the result is false
  /// when there is none.
  /// </summary>
  public static bool IsFullScreenShowing()
  {
    bool isShowing = false;
    if (Platform.currentActivity != null)
      isShowing = Platform.currentActivity.Call<bool>("isFullScreenShowing");
    return isShowing;
  }

  public static void ShowFullScreen()
  {
    if (GlobalData.isAdFree)
      return;
    // The show is reported before the activity check, but FlurryAdShow drops the report itself
    // when there is no activity; ad-free skips both.
    Platform.FlurryAdShow();
    if (Platform.currentActivity == null)
      return;
    Platform.currentActivity.Call("showFullScreenSmall");
  }

  public static void ShowFullScreenExit()
  {
    if (GlobalData.isAdFree)
      return;
    Platform.FlurryAdShow();
    if (Platform.currentActivity == null)
      return;
    Platform.currentActivity.Call("showFullScreenSmallExit");
  }

  /// <summary>
  /// Close calls are not gated by isAdFree, so a view opened before ad-free was set can still be
  /// closed.
  /// </summary>
  public static void CloseFullScreen()
  {
    if (Platform.currentActivity == null)
      return;
    Platform.currentActivity.Call("closeFullScreenSmall");
  }

  public static void ShowFeatureView(int index)
  {
    if (GlobalData.isAdFree || Platform.currentActivity == null)
      return;
    Platform.currentActivity.Call("showFeatureView", new object[1]
    {
      index
    });
  }

  public static void CloseFeatureView()
  {
    if (Platform.currentActivity == null)
      return;
    Platform.currentActivity.Call("closeFeatureView");
  }

  /// <summary>
  /// Hides the game scene's ad display and, if the main UI's quit panel is active, hides that too;
  /// an absent controller is skipped.
  /// </summary>
  private void OnFullScreenClosed()
  {
    if (MonoInstance<GameSceneController>.instance != null)
      MonoInstance<GameSceneController>.instance.adDisplayManager.HideFullScreenAd();
    if (MonoInstance<MainUIController>.instance == null || !MonoInstance<MainUIController>.instance.uiQuit.gameObject.active)
      return;
    MonoInstance<MainUIController>.instance.uiQuit.Hide();
  }

  /// <summary>
  /// The content is a product index; invalid or negative text is dropped before anything is
  /// reported. The two UI controllers are checked independently, so when both exist each confirms
  /// the same coin purchase.
  /// </summary>
  private void OnCoinPurchaseSuccess(string content)
  {
    int result = -1;
    if (!int.TryParse(content, out result))
      result = -1;
    if (result < 0)
      return;
    Platform.FlurryPurchaseCoinSuccess(result);
    if ((UnityEngine.Object) MonoInstance<GameSceneController>.instance != (UnityEngine.Object) null)
      MonoInstance<GameSceneController>.instance.uiInAppPurchase.OnPurchaseConfirm(result, MoneyType.Coin);
    if (!((UnityEngine.Object) MonoInstance<MainUIController>.instance != (UnityEngine.Object) null))
      return;
    MonoInstance<MainUIController>.instance.uiInAppPurchase.OnPurchaseConfirm(result, MoneyType.Coin);
  }

  /// <summary>
  /// Mirrors OnCoinPurchaseSuccess, with MoneyType.Gem and the gem success report.
  /// </summary>
  private void OnGemPurchaseSuccess(string content)
  {
    int result = -1;
    if (!int.TryParse(content, out result))
      result = -1;
    if (result < 0)
      return;
    Platform.FlurryPurchaseGemSuccess(result);
    if ((UnityEngine.Object) MonoInstance<GameSceneController>.instance != (UnityEngine.Object) null)
      MonoInstance<GameSceneController>.instance.uiInAppPurchase.OnPurchaseConfirm(result, MoneyType.Gem);
    if (!((UnityEngine.Object) MonoInstance<MainUIController>.instance != (UnityEngine.Object) null))
      return;
    MonoInstance<MainUIController>.instance.uiInAppPurchase.OnPurchaseConfirm(result, MoneyType.Gem);
  }

  /// <summary>
  /// The parsed index only gates the call: any non-negative value applies the same limit-sales
  /// purchase. The controller update runs even without a main UI; only the money refresh and the
  /// button lock need one.
  /// </summary>
  private void OnBundlePurchaseSuccess(string content)
  {
    int result = -1;
    if (!int.TryParse(content, out result))
      result = -1;
    if (result < 0)
      return;
    Platform.FlurryLimitedSales(2);
    GlobalData.limitSalesController.OnPurchaseSuccess();
    if (!((UnityEngine.Object) MonoInstance<MainUIController>.instance != (UnityEngine.Object) null))
      return;
    MonoInstance<MainUIController>.instance.RefreshMoney();
    MonoInstance<MainUIController>.instance.uiLimitSales.ForbidButtonBuy();
  }

  /// <summary>
  /// Only sends the index to the activity; nothing is credited here.
  /// </summary>
  public static void Purchase(int index)
  {
    if (Platform.currentActivity == null)
      return;
    Platform.currentActivity.Call("purchase", new object[1]
    {
      index
    });
  }

  /// <summary>
  /// Finds the target by name with GameObject.Find, which sees only active objects, and sends
  /// methodName to it with no argument; if nothing matches, only the log line happens.
  /// </summary>
  public static void ShowVideoAd(string name, string methodName, GameObject obj = null)
  {
    UnityEngine.Debug.Log("dev--Platform--ShowVideoAd==" + methodName);
    if (GameObject.Find(name) != null)
    {
      GameObject.Find(name).SendMessage(methodName);
    }
  }
  /// <summary>
  /// Compares productid exactly and case-sensitively against twelve ids, e.g. "Gem_1" adds 130 gems
  /// and "Coin_3" adds 15600 coins; an unknown id adds nothing but still saves and refreshes.
  /// </summary>
  public void PurchaseProducts(string productid)
  {
    if (productid.Equals("Gem_0"))
      GlobalData.gems += 5;
    if (productid.Equals("Gem_1"))
      GlobalData.gems += 130;
    if (productid.Equals("Gem_2"))
      GlobalData.gems += 300;
    if (productid.Equals("Gem_3"))
      GlobalData.gems += 650;
    if (productid.Equals("Gem_4"))
      GlobalData.gems += 1700;
    if (productid.Equals("Gem_5"))
      GlobalData.gems += 3500;
    if (productid.Equals("Coin_0"))
      GlobalData.coins += 500;
    if (productid.Equals("Coin_1"))
      GlobalData.coins += 3120;
    if (productid.Equals("Coin_2"))
      GlobalData.coins += 7200;
    if (productid.Equals("Coin_3"))
      GlobalData.coins += 15600;
    if (productid.Equals("Coin_4"))
      GlobalData.coins += 40800;
    if (productid.Equals("Coin_5"))
      GlobalData.coins += 84000;
    // Persists the new balance, then refreshes the purchase UI through the static
    // UIInAppPurchase._Instance, which must be set when this runs or the call throws.
    GlobalDataFile.SaveData();
    UIInAppPurchase._Instance.RefreshMoney();
  }
}
