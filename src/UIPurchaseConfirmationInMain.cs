/*
 * Confirms a purchase from the main screen. If the player's coins or gems cover the price, they
 * are deducted, the callback runs and the dialog hides. Otherwise the matching in-app purchase
 * panel opens with RefreshMoney as its callback, and the money display is shown.
 */
using UnityEngine;

public class UIPurchaseConfirmationInMain : UIPurchaseComfirmation {
	public GameObject objMoney;
	public override void OnComfirm()
	{
		int currentMoneyCount = moneyType == MoneyType.Coin ? GlobalData.coins : GlobalData.gems;
		
		if(currentMoneyCount < price)
		{
			Platform.FlurryPurchaseJump((int)jumpType);
			if (moneyType == MoneyType.Coin) {
				ShowInAppPurchaseCoin();
			}else{
				ShowInAppPurchaseGem();
			}
		}else{
			if (moneyType == MoneyType.Coin) {
				GlobalData.coins -= price;
			}else{
				GlobalData.gems -= price;
			}
			// The price is deducted before the callback runs; when funds fall short, the dialog
			// stays open.
			purchaseCallBack();
			Hide();
		}
	}
	
	public override void ShowInAppPurchaseCoin() {
		ButtonSoundController.instance.Play();
		MainUIController.instance.uiInAppPurchase.Show(MoneyType.Coin, RefreshMoney);
		NGUITools.SetActive(objMoney,true);
		Platform.CloseFeatureView();
	}
	
	public override void ShowInAppPurchaseGem() {
		ButtonSoundController.instance.Play();
		MainUIController.instance.uiInAppPurchase.Show(MoneyType.Gem, RefreshMoney);
		NGUITools.SetActive(objMoney,true);
		Platform.CloseFeatureView();
	}
	
}
