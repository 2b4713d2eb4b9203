/*
 * Shows the town hall upgrade dialog, which compares current and next level output, lists costs
 * and unlock conditions, and runs the upgrade on confirmation. Show stores the building and
 * callbacks, starts the appear animation, and then fills the labels in init. init reads the next
 * level's TownHallConfig and the player's stocks from GameDataManager. Confirming re-checks the
 * building's own upgrade rule, deducts the next level's costs, grants its experience, starts the
 * upgrade, reports the building through the upgrade callback and destroys the dialog. Closing
 * instead plays the close animation, and destroySelf runs the close callback before destroying the
 * object.
 */
using UnityEngine;
using NORDETIAGameKit;
using WuZiLianZhu;

public class DialogTownHallUpgrade : NORDETIADialogBase {

	/// <summary>
	/// Receives the building after the costs are deducted and its upgrade has started.
	/// </summary>
	public delegate void cbBuildingUpgrade(BuildingBase building);
	
	public UILabel lblCurrentLevel;
	public UILabel lblNextLevl;
	public UILabel lblUpgradeTime;
	
	public UISprite spriteTitleBG;
	public UISprite spriteCrtBuildingIcon;
	public UISprite spriteNextBuildingIcon;
	
	public GameObject goNodeResource;
	public UISprite spriteCrtResourceIcon;
	public UISprite spriteNextResourceIcon;
	public UISprite spriteCrtResourceIcon2;
	public UISprite spriteNextResourceIcon2;
	public UILabel lblCrtResource;
	public UILabel lblNextResource;
	public UILabel lblCrtResource2;
	public UILabel lblNextResource2;	
	
	public GameObject goNodeInterval;
	public UILabel lblCrtInterval;
	public UILabel lblNextInterval;
	
	public GameObject goNodeSpecial;
	public UILabel lblSpecialTittle;
	public UILabel lblSpecialDesc;

	public UISprite spriteCostGoldIcon;
	public UILabel lblCostGold;
	public GameObject nodeGem;
	public UISprite spriteCostGemIcon;
	public UILabel lblCostGem;
	public GameObject nodeFragmentA;
	public UISprite spriteFragmentAIcon;
	public UILabel lblCostFragmentA;
	public GameObject nodeFragmentB;
	public UISprite spriteFragmentBIcon;
	public UILabel lblCostFragmentB;
	
	public GameObject goNodeStageRequire;
	public UILabel lblStageRequire;
	
	public UIGrid nodeCostGrid;
	public UIGrid nodeConditionGrid;
	
	public GameObject nodeStar;
	public UILabel lblStarNum;
	public GameObject nodeRainbow;
	public UILabel lblRainbowNum;
	public GameObject nodeWing;
	public UILabel lblWingNum;
	
	/// <summary>
	/// Set by Show and read by init, canUpgrade and consumeCost, so Show must run before any of
	/// them.
	/// </summary>
	private BuildingBase _building;
	private cbBuildingUpgrade _cbUpgrade;
	
	/// <summary>
	/// Stores the building and callbacks first because init and the button handlers read them; the
	/// labels are filled in the same frame, right after the appear animation starts.
	/// </summary>
	public void Show(BuildingBase building, cbBuildingUpgrade cbUpgrade, NORDETIATools.commonCallback cbClose) {
		
		_building = building;
		_cbUpgrade = cbUpgrade;		
		_cbClose = cbClose;
		
		doShowDialog();
		
		init();
	}

	protected override void doShowDialog() {		
		// The Animator is optional; without it the dialog appears with no animation, but showDone
		// is still scheduled by name 0.2 seconds later.
		Animator animator = gameObject.GetComponent<Animator>();	
		if(animator != null) {
			animator.Play("AppearAnim");
		}
		Invoke("showDone", 0.2f);		
	}	
	
	void init() {
		
		int currentLv = _building._currentLv;
		int nextLv = currentLv + 1;
		
		lblUpgradeTime.text = UILogicTools.GetSecToTimeStr(_building._totalUpgradeTime);
		
		int offsetX = 80;
		// Text ids for building names are offset by the building type's integer value; the same
		// offset names the unlocked buildings further down.
		lblTitle.text = LocalTextManager.SharedTextManager().GetText(4 + (int)_building._type);
		// The title background width is taken from the label once it holds the building's name.
		int titleBgWidth = lblTitle.width + offsetX;
		spriteTitleBG.width = titleBgWidth;
		
		// At or above BUILDING_MAX_LEVEL the next level is not looked up, so only the title and
		// upgrade time are set and the comparison fields keep their prefab values.
		if(currentLv >= PlayerMapDefine.BUILDING_MAX_LEVEL) {
			return ;
		}
		
		// Only the town hall type fills the comparison, cost and condition fields; any other
		// building type leaves them as set in the prefab.
		if(_building._type == BuildingType.TOWN_HALL) {
			TownHallConfig currentConfig = TALVOZOConfigManager.sharedConfigManager().GetTownHallConfig(currentLv);
			TownHallConfig nextConfig = TALVOZOConfigManager.sharedConfigManager().GetTownHallConfig(nextLv);
			lblCurrentLevel.text = "Lv" + currentLv;
			lblNextLevl.text = "Lv" + nextLv;
			
			// Icon names are built by plain concatenation, so level 3 gives TownHall_03 and level
			// 12 would give TownHall_012.
			spriteCrtBuildingIcon.spriteName = "TownHall_0" + currentLv;
			spriteNextBuildingIcon.spriteName = "TownHall_0" + nextLv;
			
			lblCrtResource.text = "x " + currentConfig.goldOutput;
			lblNextResource.text = "x " + nextConfig.goldOutput;
			
			lblCrtResource2.text = "x " + currentConfig.staminaOutPut;
			lblNextResource2.text = "x " + nextConfig.staminaOutPut;
			
			lblCrtInterval.text = currentConfig.outputInterval/60 + LocalTextManager.SharedTextManager().GetText(35);
			lblNextInterval.text = nextConfig.outputInterval/60 + LocalTextManager.SharedTextManager().GetText(35);
			
			
			// Collects every building whose level-1 config requires exactly the next town hall
			// level, joining the names with commas inside NGUI color tags; for example, two
			// matches give [00FFFF]A[-][00FFFF], B[-].
			string desc = string.Empty;
			var buildingConfigList = TALVOZOConfigManager.sharedConfigManager().GetBuildingConfigList();
			foreach(BuildingConfig e in buildingConfigList) {
				
				BuildingType bType = (BuildingType)e.id;			
				BuildingConfigBase baseConfig = TALVOZOConfigManager.sharedConfigManager().GetConfigBase(bType, 1);
				if(baseConfig.townHallLevel == nextLv) {
					if(desc.Length == 0) {
						desc = desc + "[00FFFF]" + LocalTextManager.SharedTextManager().GetText(4 + e.id) + "[-]";
					} else {
						desc = desc + "[00FFFF], " + LocalTextManager.SharedTextManager().GetText(4 + e.id) + "[-]";
					}
				}	
			}
			
			// The special section is hidden when no building unlocks at the next level.
			if(desc.Length > 0) {
				goNodeSpecial.SetActive(true);
				lblSpecialDesc.text = desc;
			} else {
				goNodeSpecial.SetActive(false);
			}
			
			
			int reqStage = nextConfig.stage;
			int reqHardStar = nextConfig.hardStage;			
			
			int goldCost = nextConfig.goldCost;
			int gemCost = nextConfig.gemCost;
			
			uint gold = GameDataManager.Instance().GetGold();
			uint gem = GameDataManager.Instance().GetGem();
			
			
			uint fragmenAHaved = GameDataManager.Instance().GetItemCount((TALVOZOGameItemType)nextConfig.fragmentAType);
			uint fragmentBHaved= GameDataManager.Instance().GetItemCount((TALVOZOGameItemType)nextConfig.fragmentBType);
			
			
			string tag;
			
			// Stage progress counts the last stage id minus one, and is compared below against the
			// next level's stage requirement.
			int hasLastStart = GameDataManager.Instance().GetLastStageId() - 1;
			int hasRainbowNum = GameDataManager.Instance().GetRainbowCount();
			int hasWingNum = GameDataManager.Instance().GetWingCount();
			
			int constraintLastStart = nextConfig.stage;
			int constraintRainbowNum = nextConfig.hardStage;
			int constraintWingNum = nextConfig.suerStarStage;
			
			
			// Gold is always shown; GetResoureColor compares the held amount, cast from uint to
			// int, with the cost to pick the color tag.
			tag = UILogicTools.GetResoureColor((int)gold, nextConfig.goldCost);			
			lblCostGold.text = tag + nextConfig.goldCost;
			
			
			
			// Gem and fragment costs are hidden when they are zero, and each fragment icon comes
			// from the item config of the required fragment type.
			if(nextConfig.gemCost == 0) {
				nodeGem.SetActive(false);
			} else {
				nodeGem.SetActive(true);
				tag = UILogicTools.GetResoureColor((int)gem, nextConfig.gemCost);
				lblCostGem.text = tag + nextConfig.gemCost;
			}
			if(nextConfig.fragmentACost == 0) {
				nodeFragmentA.SetActive(false);
			} else {
				nodeFragmentA.SetActive(true);
				TALVOZOGameItem item = TALVOZOConfigManager.sharedConfigManager().GetGameItemConfig((TALVOZOGameItemType)nextConfig.fragmentAType);				
				spriteFragmentAIcon.spriteName = item._spriteName;
				tag = UILogicTools.GetResoureColor((int)fragmenAHaved, nextConfig.fragmentACost);
				lblCostFragmentA.text = tag + nextConfig.fragmentACost;
			}
			if(nextConfig.fragmentBCost == 0) {
				nodeFragmentB.SetActive(false);
			} else {
				nodeFragmentB.SetActive(true);
				TALVOZOGameItem item = TALVOZOConfigManager.sharedConfigManager().GetGameItemConfig((TALVOZOGameItemType)nextConfig.fragmentBType);
				spriteFragmentBIcon.spriteName = item._spriteName;
				tag = UILogicTools.GetResoureColor((int)fragmentBHaved, nextConfig.fragmentBCost);
				lblCostFragmentB.text = tag + nextConfig.fragmentBCost;
			}
			
			
			// Each condition row is hidden when its requirement is zero; otherwise it shows held /
			// required, such as 12 / 15, with the color tag computed from those same two numbers.
			tag = UILogicTools.GetResoureColor(hasLastStart, constraintLastStart);
			if(constraintLastStart == 0) {
				nodeStar.SetActive(false);
			} else {
				nodeStar.SetActive(true);
				lblStarNum.text = tag + hasLastStart + " / " + constraintLastStart;
			}
			
			tag = UILogicTools.GetResoureColor(hasRainbowNum, constraintRainbowNum);
			if(constraintRainbowNum == 0) {
				nodeRainbow.SetActive(false);
			} else {
				nodeRainbow.SetActive(true);
				lblRainbowNum.text = tag + hasRainbowNum + " / " + constraintRainbowNum;
			}
			
			tag = UILogicTools.GetResoureColor(hasWingNum, constraintWingNum);
			if(constraintWingNum == 0) {
				nodeWing.SetActive(false);
			} else {
				nodeWing.SetActive(true);
				lblWingNum.text = tag + hasWingNum + " / " + constraintWingNum;
			}			
			
			// Re-lays out both grids after rows were shown or hidden above.
			nodeCostGrid.Reposition();
			nodeConditionGrid.Reposition();
		}
	}
	
	
	
	
	
	
	
    // events
	public override void btnOkClick(GameObject go) {
		// The building's own CanUpgrade check decides; on failure an alert with its message is
		// shown and nothing is deducted.
		if(!canUpgrade()) {
			return ;
		}
		// Costs come from the config for _currentLv + 1, which is read here, before
		// StartNewUpgrade is called.
		consumeCost();
		
		_building.StartNewUpgrade();
		
		if(_cbUpgrade != null) {
			_cbUpgrade(_building);
		}
		
		// The dialog is destroyed directly here, so _cbClose is not called on this path.
		Destroy(gameObject);
	}
	
	
	bool canUpgrade() {
		DataLogicResult check = new DataLogicResult();
		// CanUpgrade fills check by reference with the result and with the alert's title and text.
		_building.CanUpgrade(ref check);
		if(!check.isSuccess) {
			// The alert is parented to this dialog's parent rather than to the dialog itself.
			GameObject go= TALVOZOSpriteFactory.sharedPrefabManager().CreateDialogAlert(transform.parent.gameObject);			
			DialogAlert dlg = go.GetComponent<DialogAlert>();
			dlg.Show(check.messageTitle, check.messageText, null, null, false, 1.3f);
		}
		return check.isSuccess;
	}
	
	void consumeCost() {
		int nextLv = _building._currentLv + 1;				
		TownHallConfig nextConfig = TALVOZOConfigManager.sharedConfigManager().GetTownHallConfig(nextLv);
		GameDataManager gdm = GameDataManager.Instance();
		// Every cost is passed to the data manager even when it is zero, and the next level's
		// expAdd is granted as experience along with the upgrade.
		gdm.ConsumeGold((uint)nextConfig.goldCost);
		gdm.ConsumeGem((uint)nextConfig.gemCost);
		gdm.MinusGameItem((TALVOZOGameItemType)nextConfig.fragmentAType, nextConfig.fragmentACost);
		gdm.MinusGameItem((TALVOZOGameItemType)nextConfig.fragmentBType, nextConfig.fragmentBCost);
		
		gdm.AddExp(nextConfig.expAdd);
	}
	
    protected override void close() {
		// Plays the close animation when an Animator exists, then hands over to the base close.
		Animator animator = gameObject.GetComponent<Animator>();	
		if(animator != null) {
			animator.Play("CloseAnim");
		}
		base.close();		
	}
	
	void destroySelf() {
		// Runs the close callback, if one is set, and then destroys the dialog.
		if(gameObject != null && _cbClose != null) {
			_cbClose();
		}
		Destroy(gameObject);
	}
};
