/*
 * Builds the upgrade dialog for a building by reading configs for the current and next level, then
 * filling labels, icons and cost rows, and hiding any gem, fragment or requirement row whose
 * configured value is zero. Show stores the building and callbacks, starts the appear animation,
 * then runs init. init ends by calling initSpecial for per-type details and then repositioning the
 * three grids. Confirming runs canUpgrade, which defers to the building's own CanUpgrade check,
 * then consumeCost, StartNewUpgrade and the upgrade callback before the dialog destroys itself.
 * Costs and requirements always come from the config for _currentLv + 1.
 */
using UnityEngine;
using String = System.String;
using WuZiLianZhu;
using TTPGameKit;


public class DialogBuildingUpgrade : TTPDialogBase
{

    /// <summary>
    /// Receives the building after its upgrade has been started and its costs taken, just before
    /// the dialog destroys itself.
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
    public UILabel lblCrtResource;
    public UILabel lblNextResource;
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

    public GameObject goNodeCondition;
    public UILabel lblCondition;

    public UIGrid nodeInfoGrid;
    public UIGrid nodeCostGrid;
    public UIGrid nodeConditionGrid;

    public GameObject nodeStar;
    public UILabel lblStarNum;

    public GameObject nodeRainbow;
    public UILabel lblRainbowNum;

    public GameObject nodeWing;
    public UILabel lblWingNum;

    /// <summary>
    /// Set by Show and read by init, the per-type init methods, consumeCost and canUpgrade, so Show
    /// must run before any of them.
    /// </summary>
    private BuildingBase _building;
    /// <summary>
    /// Optional; btnOkClick skips the call when it is null.
    /// </summary>
    private cbBuildingUpgrade _cbUpgrade;

    /// <summary>
    /// All state is stored before showing, and init runs right after doShowDialog in the same call,
    /// so the labels are filled as the appear animation starts.
    /// </summary>
    public void Show( BuildingBase building, cbBuildingUpgrade cbUpgrade, TTPTools.commonCallback cbClose )
    {
        _building = building;
        _cbUpgrade = cbUpgrade;

        _cbClose = cbClose;

        doShowDialog();
        init();
    }

    /// <summary>
    /// Plays AppearAnim only when an Animator is attached, but in every case schedules showDone by
    /// name 0.2 seconds later through MonoBehaviour.Invoke.
    /// </summary>
    protected override void doShowDialog()
    {
        Animator animator = this.GetComponent<Animator>();
        if (animator != null)
        {
            animator.Play("AppearAnim");
        }
        Invoke("showDone",0.2f);
    }


    private void init()
    {
        // Every level-dependent lookup uses level and level + 1; a building at Lv 3 shows Lv3 and
        // Lv4 and is charged the Lv4 costs.
        int level = _building._currentLv;
        int nextLevel = level + 1;

        lblCurrentLevel.text = "Lv" + level;
        lblNextLevl.text = "Lv" + nextLevel;

        BuildingConfig buildingConfig = TALVOZOConfigManager.sharedConfigManager().GetBuildingConfig((int)_building._type);
        BuildingConfigBase buildingConfigBaseCrt = TALVOZOConfigManager.sharedConfigManager().GetConfigBase(_building._type,level);
        BuildingConfigBase buildingConfigBaseNext = TALVOZOConfigManager.sharedConfigManager().GetConfigBase(_building._type,nextLevel);

        // Icon
        spriteCrtBuildingIcon.spriteName = buildingConfig.englishName + "_0" + level;
        // Icon names join the config's englishName, "_0" and the level, so Lv 3 uses
        // englishName_03 and the next icon englishName_04.
        spriteNextBuildingIcon.spriteName = buildingConfig.englishName + "_0" + nextLevel;

        // The building's _totalUpgradeTime is formatted by GetSecToTimeStr.
        lblUpgradeTime.text = UILogicTools.GetSecToTimeStr(_building._totalUpgradeTime);

        // These defaults apply to every type: the resource and interval rows show stamina figures
        // and the special row is hidden. initSpecial runs later and may override them.
        goNodeResource.SetActive(true);
        goNodeInterval.SetActive(true);
		goNodeSpecial.SetActive(false);

        spriteCrtResourceIcon.spriteName = "item_lightning";
        spriteNextResourceIcon.spriteName = "item_lightning";

        lblCrtResource.text = "x "+buildingConfigBaseCrt.staminaOutPut;
        lblNextResource.text = "x "+buildingConfigBaseNext.staminaOutPut;

        // The interval is divided by 60 before text 35 is appended, so an outputInterval of 300
        // shows as 5.
        lblCrtInterval.text = (buildingConfigBaseCrt.outputInterval / 60) + LocalTextManager.SharedTextManager().GetText(35);
        lblNextInterval.text = (buildingConfigBaseNext.outputInterval / 60) + LocalTextManager.SharedTextManager().GetText(35);

        int goldCost = buildingConfigBaseNext.goldCost;
        int gemCost = buildingConfigBaseNext.gemCost;

        // Player counts are fetched once here. GetResoureColor compares each one against a
        // next-level cost, and the string it returns is prefixed to the shown number.
        uint currentGold = GameDataManager.Instance().GetGold();
        uint currentGem = GameDataManager.Instance().GetGem();

        uint fragmentACount = GameDataManager.Instance().GetItemCount((TALVOZOGameItemType)buildingConfigBaseNext.fragmentAType);
        uint fragmentBCount = GameDataManager.Instance().GetItemCount((TALVOZOGameItemType)buildingConfigBaseNext.fragmentBType);

        // One less than the last stage id counts as the current stage for the star requirement.
        int currentStage = GameDataManager.Instance().GetLastStageId() - 1;
        int rainbowNum = GameDataManager.Instance().GetRainbowCount();
        int wingNum = GameDataManager.Instance().GetWingCount();

        // These are the next level's requirement thresholds; a zero value hides the matching row
        // below.
        int stageNum = buildingConfigBaseNext.stage;
        int rainbowStage = buildingConfigBaseNext.hardStage;
        int wingStage = buildingConfigBaseNext.suerStarStage;

        // The gold cost row is always shown, unlike the gem and fragment rows, which are hidden
        // when their cost is zero.
        string color = UILogicTools.GetResoureColor((int)currentGold,buildingConfigBaseNext.goldCost);
        lblCostGold.text = color + buildingConfigBaseNext.goldCost;
        if (buildingConfigBaseNext.gemCost == 0)
        {
            nodeGem.SetActive(false);
        }
        else
        {
            nodeGem.SetActive(true);
            color = UILogicTools.GetResoureColor((int)currentGem,buildingConfigBaseNext.gemCost);
            lblCostGem.text = color + buildingConfigBaseNext.gemCost;
        }

        if (buildingConfigBaseNext.fragmentACost == 0)
        {
            nodeFragmentA.SetActive(false);
        }
        else
        {
            nodeFragmentA.SetActive(true);
            // The icon sprite comes from the item config looked up by fragmentAType.
            TALVOZOGameItem item = TALVOZOConfigManager.sharedConfigManager().GetGameItemConfig((TALVOZOGameItemType)buildingConfigBaseNext.fragmentAType);
            spriteFragmentAIcon.spriteName = item._spriteName;

            color = UILogicTools.GetResoureColor((int)fragmentACount,buildingConfigBaseNext.fragmentACost);
            lblCostFragmentA.text = color + buildingConfigBaseNext.fragmentACost;
        }

        if (buildingConfigBaseNext.fragmentBCost == 0)
        {
            nodeFragmentB.SetActive(false);
        }
        else
        {
            nodeFragmentB.SetActive(true);
            TALVOZOGameItem item = TALVOZOConfigManager.sharedConfigManager().GetGameItemConfig((TALVOZOGameItemType)buildingConfigBaseNext.fragmentBType);
            spriteFragmentBIcon.spriteName = item._spriteName;

            color = UILogicTools.GetResoureColor((int)fragmentBCount,buildingConfigBaseNext.fragmentBCost);
            lblCostFragmentB.text = color + buildingConfigBaseNext.fragmentBCost;
        }

        // The color is worked out before the zero check. The label shows have / need, e.g. 11 / 15
        // when the last stage id is 12 and the next level requires 15.
        color = UILogicTools.GetResoureColor(currentStage,stageNum);
        if (stageNum == 0)
        {
            nodeStar.SetActive(false);
        }
        else
        {
            nodeStar.SetActive(true);
            lblStarNum.text = color + currentStage + " / " + stageNum;
        }

        color = UILogicTools.GetResoureColor(rainbowNum,rainbowStage);
        // Visibility tests the config field directly, and rainbowStage holds that same value.
        if (buildingConfigBaseNext.hardStage == 0)
        {
            nodeRainbow.SetActive(false);
        }
        else
        {
            nodeRainbow.SetActive(true);
            lblRainbowNum.text = color + rainbowNum + " / " + rainbowStage;
        }

        color = UILogicTools.GetResoureColor(wingNum,wingStage);
        if (buildingConfigBaseNext.suerStarStage == 0)
        {
            nodeWing.SetActive(false);
        }
        else
        {
            nodeWing.SetActive(true);
            lblWingNum.text = color + wingNum + " / " + wingStage;
        }

        // Runs after the stamina defaults above so that type handlers can replace them.
        initSpecial();

        goNodeCondition.SetActive(false);
        int lvHall = GameDataManager.Instance().GetTownHallLevel();
        // The town hall notice appears when the next level's configured town hall level is above
        // the hall level, and prints that config value.
        if (buildingConfigBaseNext.townHallLevel > lvHall)
        {
            goNodeCondition.SetActive(true);
            // Text 44 is filled with text 5 and the required hall level.
            lblCondition.text = LocalTextManager.SharedTextManager().GetText(44,LocalTextManager.SharedTextManager().GetText(5),buildingConfigBaseNext.townHallLevel.ToString());
        }
        else
        {
            goNodeCondition.SetActive(false);
        }

        // The title text id is 4 plus the building type's enum value, so a type value of 2 uses
        // text 6.
        lblTitle.text = LocalTextManager.SharedTextManager().GetText(4 + (int)_building._type);

        int interval = 80;
        // The background is widened to the label width plus 80, so a 120-wide title gives a
        // 200-wide background.
        spriteTitleBG.width = lblTitle.width + interval;

        // The grids are repositioned last, after every row's active state above has been set.
        nodeInfoGrid.Reposition();
        nodeCostGrid.Reposition();
        nodeConditionGrid.Reposition();
    }

    /// <summary>
    /// Dispatches on the building type. Unlisted types, and STAMINA_ROOM and POSTOFFICE, whose
    /// handlers are empty, keep the defaults from init.
    /// </summary>
    private void initSpecial()
    {
        if (_building._type == BuildingType.STAMINA_ROOM)
        {
            initStaminaRoom();
        }
        else if (_building._type == BuildingType.GOLD_MINE)
        {
            initGoldMine();
        }
        else if (_building._type == BuildingType.STAGE_CENTER)
        {
            initStageCenter();
        }
        else if (_building._type == BuildingType.WAREHOUSE)
        {
            initWareHouse();
        }
        else if (_building._type == BuildingType.ACHIEVEMENT_ISLAND)
        {
            initAchievementIsland();
        }
        else if (_building._type == BuildingType.AD_HOUSE)
        {
            initADHouse();
        }
        else if (_building._type == BuildingType.RESEARCH_LAB)
        {
            initResearchLab();
        }
        else if (_building._type == BuildingType.POSTOFFICE)
        {
            initPostOffice();
        }
        else if(_building._type == BuildingType.ENTRANCE)
        {
            initEntrance();
        }
        else if (_building._type == BuildingType.RANK_CENTER)
        {
            initRankCenter();
        }
    }


    private void initStaminaRoom()
    {
    }


    /// <summary>
    /// Replaces the stamina icon and counts set in init with the current and next level's gold
    /// output; the resource row stays visible.
    /// </summary>
    private void initGoldMine()
    {
        int currentLevel = _building._currentLv;
        int nextLevel = currentLevel + 1;

        GoldMineConfig crtConfig = TALVOZOConfigManager.sharedConfigManager().GetGoldMineConfig(currentLevel);
        GoldMineConfig nextConfig = TALVOZOConfigManager.sharedConfigManager().GetGoldMineConfig(nextLevel);

        spriteCrtResourceIcon.spriteName = "iconMoney";
        spriteNextResourceIcon.spriteName = "iconMoney";
        lblCrtResource.text = "x " + crtConfig.goldOutput;
        lblNextResource.text = "x " + nextConfig.goldOutput;
    }


    private void initStageCenter()
    {
        int currentLevel = _building._currentLv;
        int nextLevel = currentLevel + 1;

        StageCenterConfig crtConfig = TALVOZOConfigManager.sharedConfigManager().GetStageCenterConfig(currentLevel);
        StageCenterConfig nextConfig = TALVOZOConfigManager.sharedConfigManager().GetStageCenterConfig(nextLevel);
        StageCenterConfig endConfig = TALVOZOConfigManager.sharedConfigManager().GetStageCenterConfig(nextLevel + 1);

        // At the last configured level nextLevel + 1 has no config, so both numbers in text 121
        // become the next level's UnlockStage.
        if (endConfig == null)
            endConfig = nextConfig;

        // The description label is hidden, and goNodeSpecial is left as init set it.
        lblSpecialDesc.gameObject.SetActive(false);
        lblSpecialDesc.text = LocalTextManager.SharedTextManager().GetText(121, nextConfig.UnlockStage.ToString(),endConfig.UnlockStage.ToString() );
    }


    /// <summary>
    /// Shows text 123 with the next level's warehouse capacity.
    /// </summary>
    private void initWareHouse()
    {
        int currentLevel = _building._currentLv;
        int nextLevel = currentLevel + 1;

        WareHouseConfig crtConfig = TALVOZOConfigManager.sharedConfigManager().GetWareHosueConfig(currentLevel);
        WareHouseConfig nextConfig = TALVOZOConfigManager.sharedConfigManager().GetWareHosueConfig(nextLevel);

        goNodeSpecial.SetActive(true);
        lblSpecialDesc.text = LocalTextManager.SharedTextManager().GetText(123, nextConfig.wareHosueCapacity.ToString());
    }


    private void initAchievementIsland()
    {
        int currentLevel = _building._currentLv;
        int nextLevel = currentLevel + 1;

        AchievementIslandConfig crtConfig = TALVOZOConfigManager.sharedConfigManager().GetAchievementIslandConfig(currentLevel);
        AchievementIslandConfig nextConfig = TALVOZOConfigManager.sharedConfigManager().GetAchievementIslandConfig(nextLevel);

        goNodeSpecial.SetActive(true);
        // Text 125 takes the next level number itself, not a config field.
        lblSpecialDesc.text = LocalTextManager.SharedTextManager().GetText(125, nextLevel.ToString());
    }


    private void initADHouse()
    {
        int currentLevel = _building._currentLv;
        int nextLevel = currentLevel + 1;

        AdHouseConfig crtConfig = TALVOZOConfigManager.sharedConfigManager().GetAdHouseConfig(currentLevel);
        AdHouseConfig nextConfig = TALVOZOConfigManager.sharedConfigManager().GetAdHouseConfig(nextLevel);

        goNodeSpecial.SetActive(true);
        // A fixed text 120 with no level-dependent value.
        lblSpecialDesc.text = LocalTextManager.SharedTextManager().GetText(120);
    }


    private void initResearchLab()
    {
        int currentLevel = _building._currentLv;
        int nextLevel = currentLevel + 1;

        ResearchLabConfig crtConfig = TALVOZOConfigManager.sharedConfigManager().GetResearchLabConfig(currentLevel);
        ResearchLabConfig nextConfig = TALVOZOConfigManager.sharedConfigManager().GetResearchLabConfig(nextLevel);

        goNodeSpecial.SetActive(true);
        // Text 122 is filled with the next level's lab capacity.
        lblSpecialDesc.text = LocalTextManager.SharedTextManager().GetText(122, nextConfig.researchLabCapacity.ToString());
    }

    private void initEntrance()
    {
        int currentLevel = _building._currentLv;
        int nextLevel = currentLevel + 1;

        EndlessEntranceConfig crtConfig = TALVOZOConfigManager.sharedConfigManager().GetEntranceConfig(currentLevel);
        EndlessEntranceConfig nextConfig = TALVOZOConfigManager.sharedConfigManager().GetEntranceConfig(nextLevel);

        goNodeSpecial.SetActive(true);
        // Text 124 is filled with the next level's challengeCount.
        lblSpecialDesc.text = LocalTextManager.SharedTextManager().GetText(124, nextConfig.challengeCount.ToString());
    }

    private void initRankCenter()
    {
        int currentLevel = _building._currentLv;
        int nextLevel = currentLevel + 1;

        RankCenterConfig crtConfig = TALVOZOConfigManager.sharedConfigManager().GetRankCenterConfig(currentLevel);
        RankCenterConfig nextConfig = TALVOZOConfigManager.sharedConfigManager().GetRankCenterConfig(nextLevel);

        // The special row stays hidden for this type.
        goNodeSpecial.SetActive(false);
    }

    private void initPostOffice()
    {
        
    }

    /// <summary>
    /// Costs are taken only after canUpgrade passes and before StartNewUpgrade. The dialog is then
    /// destroyed directly rather than through close, and this path does not invoke _cbClose itself.
    /// </summary>
    public override void btnOkClick(GameObject go)
    {
        if (canUpgrade() == false)
            return;

        consumeCost();
        _building.StartNewUpgrade();

        if (_cbUpgrade != null)
        {
            _cbUpgrade(_building);
        }

        GameObject.Destroy(this.gameObject);
    }

    /// <summary>
    /// Starts CloseAnim when an Animator exists, then hands over to the base close.
    /// </summary>
    protected override void close()
    {
        Animator animator = this.GetComponent<Animator>();
        if (animator != null)
        {
            animator.Play("CloseAnim");
        }

        base.close();
    }

    /// <summary>
    /// Runs _cbClose when it is set, then destroys the dialog object.
    /// </summary>
    void destroySelf()
    {
        if (this.gameObject != null && _cbClose!=null)
        {
            _cbClose();
        }
        GameObject.Destroy(this.gameObject);
    }


    private void consumeCost()
    {
        // Recomputes the next-level costs from _currentLv, so this must run before anything
        // changes the level.
        int nextLevel = _building._currentLv + 1;

        BuildingConfigBase buildingConfigBaseNext = TALVOZOConfigManager.sharedConfigManager().GetConfigBase(_building._type,nextLevel);

        GameDataManager dataManager = GameDataManager.Instance();

        dataManager.ConsumeGold((uint)buildingConfigBaseNext.goldCost);
        dataManager.ConsumeGem((uint)buildingConfigBaseNext.gemCost);

        // Zero fragment costs are still passed through, with a count of 0.
        dataManager.MinusGameItem((TALVOZOGameItemType)buildingConfigBaseNext.fragmentAType, buildingConfigBaseNext.fragmentACost);
        dataManager.MinusGameItem((TALVOZOGameItemType)buildingConfigBaseNext.fragmentBType, buildingConfigBaseNext.fragmentBCost);
    }

    /// <summary>
    /// The building's CanUpgrade fills the result by ref. On failure, its title and message go into
    /// an alert created under this dialog's parent, and the flag is returned either way.
    /// </summary>
    private bool canUpgrade()
    {
        DataLogicResult check = new DataLogicResult();
        _building.CanUpgrade(ref check);

        if (check.isSuccess == false)
        {
            GameObject dlgAlert =  TALVOZOSpriteFactory.sharedPrefabManager().CreateDialogAlert(this.transform.parent.gameObject);
		    DialogAlert dlg = dlgAlert.GetComponent<DialogAlert>();
		    dlg.Show (check.messageTitle, check.messageText, null, null, false,1.3f); 
        }

        return check.isSuccess;
    }


}
