/*
 * Holds the widgets of one shop sale slot and switches it between its normal and sold-out looks.
 * Sold out disables the icon button, swaps the price backing sprite and shows the sold-out image.
 */
using UnityEngine;

public class UIShopSaleItemEntry : MonoBehaviour
{
	public UISprite imgBt;
	public UIButton btIcon;
	public UILabel txtNum;
	public UILabel txtPrice;
	public UISprite imgBack;
	public UISprite imgPrice;
	public UISprite imgSoldOut;
	public UISprite imgPriceBack;
	public string normalPriceBackSpriteName;
	public string soldOutPriceBackSpriteName;

	public void HideSoldOut()
	{
		btIcon.isEnabled = true;
		imgPriceBack.spriteName = normalPriceBackSpriteName;
		imgSoldOut.enabled = false;
	}

	public void ShowSoldOut()
	{
		btIcon.isEnabled = false;
		imgPriceBack.spriteName = soldOutPriceBackSpriteName;
		imgSoldOut.enabled = true;
	}
}
