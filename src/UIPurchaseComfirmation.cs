using UnityEngine;

/// <summary>
/// Asks the player to confirm spending price in moneyType. When the balance is short it opens the
/// store for that currency instead; otherwise purchaseCallBack makes the purchase. In the game the
/// store is GameSceneController's; UIPurchaseConfirmationInMain uses the main menu's and takes the
/// money itself.
/// </summary>
public class UIPurchaseComfirmation : NewUIBase
{
    /// <summary>
    /// Where the store was opened from, for analytics.
    /// </summary>
    public enum JumpType
    {
        Shop,
        Mount
    }

    public MoneyType moneyType;

    public int price;

    public JumpType jumpType;

    public PurchaseCallBack purchaseCallBack;

    public UILabel txtPrice;

    public UILabel txtCoins;

    public UILabel txtGems;

    public GameObject btConfirm;

    public GameObject btCancel;

    private void Start()
    {
        UIEventListener.Get(btConfirm).onClick = go => OnComfirm();
        UIEventListener.Get(btCancel).onClick = go => Hide();
    }

    public override void Show()
    {
        base.Show();
        txtPrice.text = price + " " + moneyType;
        RefreshMoney();
    }

    public virtual void OnComfirm()
    {
        if ((moneyType == MoneyType.Coin ? GlobalData.coins : GlobalData.gems) < price)
        {
            Platform.FlurryPurchaseJump((int)jumpType);
            if (moneyType == MoneyType.Coin)
            {
                ShowInAppPurchaseCoin();
            }
            else
            {
                ShowInAppPurchaseGem();
            }
            return;
        }
        purchaseCallBack();
        Hide();
    }

    public virtual void ShowInAppPurchaseCoin()
    {
        MonoInstance<GameSceneController>.instance.uiInAppPurchase.Show(MoneyType.Coin, RefreshMoney);
    }

    public virtual void ShowInAppPurchaseGem()
    {
        MonoInstance<GameSceneController>.instance.uiInAppPurchase.Show(MoneyType.Gem, RefreshMoney);
    }

    public void RefreshMoney()
    {
        UIInAppPurchase.ShowMoney(txtCoins, txtGems);
    }
}
