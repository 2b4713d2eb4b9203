/*
 * Shows one shop entry's price and currency icon, and when the buy button is clicked it hands the
 * stored item id to the callback given to init.
 */
using NORDETIAGameKit;
using UnityEngine;

public class ShopGridItem : MonoBehaviour {

	public UISprite spriteIcon;
	public UILabel lblName;
	public UISprite spriteMoney;
	public UILabel lblMoney;

	int itemId;
	NORDETIATools.commonCallbackInt callbackBuy;

	public void init(TALVOZOShopItemConfig cfg, NORDETIATools.commonCallbackInt cb)
	{
		itemId = cfg.id;
		lblMoney.text = "" + cfg.price;
		callbackBuy = cb;
		// Type 1 shows the money icon; any other type shows gems.
		if (cfg.type == 1) {
			spriteMoney.spriteName = "iconMoney";
		} else {
			spriteMoney.spriteName = "iconGem";
		}
		spriteMoney.width = 40;
		spriteMoney.height = 40;
	}

	public void btnBuyClick()
	{
		if (callbackBuy != null) {
			callbackBuy (itemId);
		}
	}
}
