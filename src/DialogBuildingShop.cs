/*
 * A dialog that lists buildable building types and buys the chosen one. Show opens the dialog,
 * fills a grid with one BuildingShopItemIcon per config except the town hall, sorted by
 * getSortWeight, selects the first icon, shows its details and stores the buy and close callbacks.
 * Clicking an icon moves the selection and refreshes the detail area through updateBuildingInfo.
 * btnBuyClick checks gold, gem, stage and town hall level in that order and shows an alert for the
 * first unmet one; otherwise it spends the costs, reports the id through the buy callback and
 * destroys the dialog.
 */
using UnityEngine;
using WuZiLianZhu;
using NORDETIAGameKit;
using System.Collections.Generic;

public class DialogBuildingShop : NORDETIADialogBase
{
	public GameObject					goGrid;
	public GameObject					prefabBuildingShopItemIcon;

	/// <summary>
	/// Set in Show and called with the bought type id after a successful purchase.
	/// </summary>
	NORDETIATools.commonCallbackInt			cbBuyBuilding;

	/// <summary>
	/// The icon currently selected; clicking another icon deselects this one first.
	/// </summary>
	BuildingShopItemIcon				_currentSelectedIco;

	public UISprite			spriteBuildingIcon;
	public UILabel			lblBuildingName;
	public UILabel			lblDesc;
	public UILabel			lblBuildTime;

	public GameObject		goNodeGold;
	public GameObject		goNodeGem;
	public UILabel			lblGoldNum;
	public UILabel			lblGemNum;

	public GameObject		goNodeCondition;
	public UILabel			lblCondition;

	public GameObject		btnBuild;
	public GameObject		goAchieved;

	//stage split
	public GameObject		goNodeStage;
	public UISprite			spriteStarIcon;
	public UILabel			lblStarNum;

	public void Show( List<BuildingBase> lstCurrentBuilding, NORDETIATools.commonCallbackInt cb,
	                 NORDETIATools.commonCallback cbClose )
	{
		doShowDialog();
		init( lstCurrentBuilding );

		cbBuyBuilding				= cb;
		_cbClose					= cbClose;
	}

	private void init( List<BuildingBase> lstCurrentBuilding )
	{
		// Removes the icons from any earlier fill before refilling.
		NORDETIATools.clearNode( goGrid );

		List<BuildingConfig> lstNewBuilding	= TALVOZOConfigManager.sharedConfigManager().GetBuildingConfigList();
		// List.Sort reorders the returned list in place, ascending by weight.
		lstNewBuilding.Sort( compareBuildingList );

		foreach(BuildingConfig cfg in lstNewBuilding)
		{
			// The town hall is never offered in the shop.
			if(cfg.id == (int)BuildingType.TOWN_HALL) //town hall 1 do not need builed
				continue;

			GameObject go = NGUITools.AddChild( goGrid, prefabBuildingShopItemIcon );
			BuildingShopItemIcon bsii = go.GetComponent<BuildingShopItemIcon>();

			bsii.Init( cfg, clickBuildingIcon );
		}

		//update reposition
		UIGrid grid = goGrid.GetComponent<UIGrid>();
		grid.Reposition();
		// The grid's parent must carry a UIScrollView, which is scrolled back to its start here.
		goGrid.transform.parent.gameObject.GetComponent<UIScrollView>().ResetPosition();

		//第一建筑为选中状态
		GameObject firstbuilding			= grid.transform.GetChild(0).gameObject;
		BuildingShopItemIcon bsi			= firstbuilding.GetComponent<BuildingShopItemIcon>();
		bsi.SetSelected( true );
		_currentSelectedIco					= bsi;
		updateBuildingInfo( bsi.GetBuildingConfig() );
	}

	/// <summary>
	/// Lower weights sort first; equal weights compare as 0 and keep no guaranteed order.
	/// </summary>
	private int compareBuildingList( WuZiLianZhu.BuildingConfig b1,  WuZiLianZhu.BuildingConfig b2 )
	{
		int weight1		= getSortWeight( b1 );
		int weight2		= getSortWeight( b2 );

		if(weight1 < weight2)
		{
			return -1;
		}
		else if(weight1 > weight2)
		{
			return 1;
		}
		else
		{
			return 0;
		}
	}

	/**
	 * 一定范围内的排序规则 但是不重要
	 * 
	 */
	private int getSortWeight( WuZiLianZhu.BuildingConfig cfg )
	{
		BuildingType bt					= (BuildingType)cfg.id;
		BuildingConfigBase	baseConfig	= TALVOZOConfigManager.sharedConfigManager().GetConfigBase( bt, 1 );

		int weight						= 0;

		int townhallLv					= GameDataManager.Instance().GetTownHallLevel();
		int stage						= GameDataManager.Instance().GetLastStageId();

		//不可建造权重最高
		if(BuildingOperationHelper.IsExist( cfg.id ) == true)
		{
			weight						+= 20000;
		}
		else if(townhallLv < baseConfig.townHallLevel || stage < baseConfig.stage)
		{
			weight						+= 10000;
		}

		//关卡需求
		weight							+= baseConfig.stage * 100;

		//主堡等级需求
		weight							+= baseConfig.townHallLevel;

		return weight;
	}
	
	/// <summary>
	/// Moves the highlight to the clicked icon and shows its details.
	/// </summary>
	private void clickBuildingIcon( BuildingShopItemIcon icon )
	{
		if(_currentSelectedIco != null)
		{
			_currentSelectedIco.SetSelected( false );
		}

		icon.SetSelected( true );
		_currentSelectedIco					= icon;
		
		updateBuildingInfo( icon.GetBuildingConfig() );
	}

	private void updateBuildingInfo( WuZiLianZhu.BuildingConfig cfg )
	{
		// Built types show the achieved marker instead of the build button.
		if(BuildingOperationHelper.IsExist( cfg.id ) == true)
		{
			btnBuild.SetActive( false );
			goAchieved.SetActive( true );
		}
		else
		{
			btnBuild.SetActive( true );
			goAchieved.SetActive( false );
		}

		//base
		BuildingType bt					= (BuildingType)cfg.id;
		BuildingConfigBase	baseConfig	= TALVOZOConfigManager.sharedConfigManager().GetConfigBase( bt, 1 );

		//sprite
		spriteBuildingIcon.spriteName				= cfg.englishName;
		lblBuildingName.text						= LocalTextManager.SharedTextManager().GetText( 4 + cfg.id );
		
		lblDesc.text								= LocalTextManager.SharedTextManager().GetText( 46 + cfg.id );
		
		//build time
		lblBuildTime.text							= UILogicTools.GetSecToTimeStr(baseConfig.buildTotalTime);

		//cost
		lblGoldNum.text								= "" + baseConfig.goldCost;
		
		if(baseConfig.gemCost > 0)
		{
			goNodeGem.SetActive( true );
			lblGemNum.text							= "" + baseConfig.gemCost;
		}
		else
		{
			goNodeGem.SetActive( false );
		}

		//需求
		int townhallLv							= GameDataManager.Instance().GetTownHallLevel();
		int stage								= GameDataManager.Instance().GetLastStageId();
		int stageNeed							= baseConfig.stage;

		//townhall
		if((baseConfig.townHallLevel > 0 && townhallLv < baseConfig.townHallLevel) || (stageNeed > 0 && stage < stageNeed))
		{
			goNodeCondition.SetActive( true );
			lblCondition.text					= "";

			// The town hall line is prefixed with an NGUI color tag that differs between met and
			// unmet and ends with a line break.
			if(baseConfig.townHallLevel > 0)
			{
				if(townhallLv >= baseConfig.townHallLevel)
				{
					lblCondition.text				= "[00ee00]";
				}
				else
				{
					lblCondition.text				= "[aa0000]";
				}						
				
				lblCondition.text					+= LocalTextManager.SharedTextManager().GetText( 44,
				                                 LocalTextManager.SharedTextManager().GetText( 5 ),
				                                 baseConfig.townHallLevel.ToString()
				                                ) + "\n";
			}

			//stage
			if(stageNeed > 0)
			{
				goNodeStage.SetActive( true );

				// Shows the last stage id minus one over the required stage; for example, last
				// stage id 4 with a requirement of 6 gives "3/6".
				lblStarNum.text						= (stage-1) + "/" + baseConfig.stage;
			}
			else
			{
				goNodeStage.SetActive( false );
			}
		}
		else
		{
			goNodeCondition.SetActive( false );
		}
	}

	public void btnBuyClick()
	{
		if(_currentSelectedIco == null)
		{
			return;
		}

		// Buys the type of the selected icon.
		int id			= _currentSelectedIco.GetBuildingConfig().id;

		buyBuilding( id );
	}

	private void buyBuilding( int id )
	{
		//判断资源是足够
		BuildingType bt						= (BuildingType)id;
		// The level-1 config holds the costs; when it is missing, the method logs a warning and
		// stops.
		BuildingConfigBase bcb				= TALVOZOConfigManager.sharedConfigManager().GetConfigBase( bt, 1);
		
		if(bcb == null)
		{
			Debug.LogWarning("Error: cant find building config: " + id);
			return;
		}

		uint gold 							= GameDataManager.Instance().GetGold();
		uint gem							= GameDataManager.Instance().GetGem();
		// Alerts are created under this dialog's parent.
		GameObject parentdialog				= transform.parent.gameObject;

		// Only the first unmet check in the order gold, gem, stage, town hall is reported. Unlike
		// the two cost checks, the stage and town hall checks skip requirements of zero.
		if((long)gold < bcb.goldCost)
		{
			GameObject dialog				= TALVOZOSpriteFactory.sharedPrefabManager().CreateDialogAlert( parentdialog );
			DialogAlert da					= dialog.GetComponent<DialogAlert>();
			
			string title					= LocalTextManager.SharedTextManager().GetText( 1 );
			string content					= LocalTextManager.SharedTextManager().GetText( 2, bcb.goldCost.ToString(), gold.ToString() );								

			da.Show( title, content );
		}
		else if((long)gem < bcb.gemCost)
		{
			GameObject dialog				= TALVOZOSpriteFactory.sharedPrefabManager().CreateDialogAlert( parentdialog );
			DialogAlert da					= dialog.GetComponent<DialogAlert>();
			
			string title					= LocalTextManager.SharedTextManager().GetText( 36 );
			string content					= LocalTextManager.SharedTextManager().GetText( 37, bcb.gemCost.ToString(), gem.ToString() );								
			
			da.Show( title, content );
		}
		else if(bcb.stage > 0 && bcb.stage > GameDataManager.Instance().GetLastStageId())
		{
			GameObject dialog				= TALVOZOSpriteFactory.sharedPrefabManager().CreateDialogAlert( parentdialog );
			DialogAlert da					= dialog.GetComponent<DialogAlert>();
			
			string title					= LocalTextManager.SharedTextManager().GetText( 38 );
			string content					= LocalTextManager.SharedTextManager().GetText( 39, bcb.stage.ToString(),
			                                                                               GameDataManager.Instance().GetLastStageId().ToString() );								
			
			da.Show( title, content );
		}
		else if(bcb.townHallLevel > 0 && bcb.townHallLevel > GameDataManager.Instance().GetTownHallLevel())
		{
			GameObject dialog				= TALVOZOSpriteFactory.sharedPrefabManager().CreateDialogAlert( parentdialog );
			DialogAlert da					= dialog.GetComponent<DialogAlert>();
			
			string title					= LocalTextManager.SharedTextManager().GetText( 40 );
			string content					= LocalTextManager.SharedTextManager().GetText( 41, bcb.townHallLevel.ToString(),
			                                                                               GameDataManager.Instance().GetTownHallLevel().ToString() );								
			
			da.Show( title, content );
		}
		else
		{
			// Both costs are cast to uint and spent before the callback runs.
			GameDataManager.Instance().ConsumeGold( (uint)bcb.goldCost);
			GameDataManager.Instance().ConsumeGem( (uint)bcb.gemCost);

			//成功
			cbBuyBuilding( id);

			// The dialog destroys itself after the callback returns, so a successful purchase
			// closes it; _cbClose is not called on this path.
			UnityEngine.Object.Destroy( gameObject );
		}
	}
}
