/*
 * One purchasable building entry in a list. init fills the icon, name, description and level-1
 * gold and gem costs from a building config, and stores the config id together with a buy
 * callback. btnBuyClick passes that id back to the callback. The gem cost node is hidden when the
 * gem cost is zero.
 */
using UnityEngine;
using WuZiLianZhu;
using NORDETIAGameKit;

public class BuildingShopItem : MonoBehaviour
{
	public UISprite		spriteIcon;
	public UILabel		lblName;
	public UILabel		lblDesc;
	public UILabel		lblGlod;
	public UILabel		lblGem;
	public GameObject	goNodeGem;
	public GameObject	goNodeGold;

	int					itemId;
	NORDETIATools.commonCallbackInt			callbackBuy;

	public void init( WuZiLianZhu.BuildingConfig cfg, NORDETIATools.commonCallbackInt cb )
	{
		//base
		BuildingType bt					= (BuildingType)cfg.id;
		BuildingConfigBase	baseConfig	= TALVOZOConfigManager.sharedConfigManager().GetConfigBase( bt, 1 );

		itemId							= cfg.id;

		//icon
		spriteIcon.spriteName			= cfg.englishName;

		//lbl
		lblName.text					= LocalTextManager.SharedTextManager().GetText( 4 + cfg.id );
		lblDesc.text					= LocalTextManager.SharedTextManager().GetText( 47 + cfg.id );
						 
		//cost
		lblGlod.text					= "" + baseConfig.goldCost;

		// Until init stores a callback here, btnBuyClick does nothing.
		callbackBuy						= cb;

		if(baseConfig.gemCost == 0)
		{
			goNodeGem.SetActive( false );
		}
		else
		{
			goNodeGem.SetActive( true );
			lblGem.text					= "" + baseConfig.gemCost;
		}
	}

	public void btnBuyClick()
	{
		if(callbackBuy != null)
		{
			callbackBuy( itemId );
		}
	}
}
