/*
 * Runs the player's home map scene. On enter it builds the 3D scene and restores the buildings
 * from the saved map JSON, or places one town hall on first play. It lays out stage icons only
 * once the stage center has reached level 1, and it subscribes to experience, level, gold and gem
 * changes. A building click goes through cbOnSpriteBuildingClick, which finishes an upgrade,
 * collects produced resources, or toggles the building's selection and its panel. The panel
 * buttons open shop, warehouse, lab, upgrade or endless-mode dialogs; each turns map touch off
 * until the dialog calls back into setDefaultUIState. Rewards are credited at once and animated
 * from a 3D position converted into UI camera space, and onExit removes the delegates that onEnter
 * added.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using NORDETIAGameKit;
using KGFTools;
using WuZiLianZhu;

public class PlayerMapSceneController : nordetiaSceneControllerBase {
    //--------------------------------------------------
    // prefabs
    //--------------------------------------------------
    public GameObject prefabPlayerMap3DScene;
    
    /// <summary>
    /// The UI side of every 3D-to-UI conversion: a viewport point taken from the 3D camera is
    /// turned into a world point of this camera, so effects line up over buildings and stage icons.
    /// </summary>
    public Camera uiCamera;
    /// <summary>
    /// Shown while a building is selected and hidden when the selection is cleared; it is
    /// null-checked before each use.
    /// </summary>
    public GameObject goTouchAny;
    /// <summary>
    /// Holds the BuildingBasePanel, which is positioned at the selected building and whose buttons
    /// call the OnBuildingPanel… handlers.
    /// </summary>
    public GameObject goBuildingBasePanel;
    /// <summary>
    /// Dialog prefabs created through NORDETIATools.createDialogObject at
    /// PlayerMapDefine.DIALOG_ZPOS; the dialogs made from these five fields all receive
    /// setDefaultUIState as their close callback.
    /// </summary>
    public GameObject prefabDialogBuildingShop;
    public GameObject prefabDialogWareHouse;
    public GameObject prefabDialogResearchLab;
    public GameObject prefabDialogBuildingUpgrade;
    public GameObject prefabDialogTownHallUpgrade;
    public GameObject goHud;
    /// <summary>
    /// Plays the gold, gem, stamina and level panel animations, and refreshes stage progress and
    /// HUD values after rewards and upgrades.
    /// </summary>
    public UIHudInfo hudInfo;
    /// <summary>
    /// If left unassigned, it is looked up by the name "NodeKGFDebug" the first time the log toggle
    /// changes.
    /// </summary>
    public GameObject goKGFDebug;
	
	/// <summary>
	/// Item 0 stands for Chinese and any other item for English, both when reading the option and
	/// when switching it.
	/// </summary>
	public UIPopupList popupListLanguager;
	
	private PlayerMap3DSceneManager _3DSceneManager;
	private PlayerMapFactory _playerMapFactory;
	private PlayerMap _playerMap;
	/// <summary>
	/// Every sprite returned by createBuilding is added here. Selection, badges and stage center
	/// stage ids all iterate this list, and init rebuilds it empty on each enter.
	/// </summary>
	private List<SpriteBuildingBase3D> _lstBuildingSprite;
	private MapTouchController _mapTouchController;
	private StagePlayerAvatarManager _stagePlayerAvatarManager;
	private GameDataManager _gdMng;
	private ResearchLabManager _riMng;
    private GuideManager _guideMng;
    private AppEvents _appEvent;
	/// <summary>
	/// Loaded from the PlayerPrefs key "IsCloseGuide" in initSettingPanel and written by
	/// OnHideGuide. When true, no guide is started or resumed, and an active guide no longer limits
	/// which building may be clicked.
	/// </summary>
	[HideInInspector]
	public bool isCloseguide;
	
	/// <summary>
	/// The building that the panel buttons act on. It is null when nothing is selected, and every
	/// panel handler returns early on null.
	/// </summary>
	private SpriteBuildingBase3D currentSelectSpriteBuilding;
	
	/// <summary>
	/// Created when the app pauses and read when it resumes, so buildings can be advanced by the
	/// real time spent in the background.
	/// </summary>
	private Stopwatch stopWatch = null;
    //--------------------------------------------------
    // life cycle callbacks
    //--------------------------------------------------
    public GameObject prefabStage;
    public GameObject prefabDialogStageStart;
    public GameObject prefabDialogEndlessModeStart;



    public GameObject goNodeMenu;
    public GameObject goBtnMenu;

	/// <summary>
	/// False while a building panel is open. OnMapMove and OnMapClick reset the UI only in that
	/// case, and setDefaultUIState sets it back to true.
	/// </summary>
	bool isDefaultUIState;
    
    public GameObject goNodeDebugMenu;
    public UILabel lblCrtLastStageId;
    
    /// <summary>
    /// Stage id whose icon testMoveCamera pans to.
    /// </summary>
    public int TestMoveCameraToStage = 2;

    /// <summary>
    /// The order matters. init must build the scene and the map before the badges and stage ids can
    /// walk _lstBuildingSprite, and initSettingPanel must load isCloseguide before the guide check
    /// at the end.
    /// </summary>
    public override void onEnter(int para)
    {
        base.onEnter(para);

        init();
        goBuildingBasePanel.SetActive(false);
        goBtnMenu.SetActive(true);

        goNodeDebugMenu.SetActive(false);
        goNodeMenu.SetActive(false);
		
		// Loads the research models that updateResearchItem ticks every frame through the
		// AppEvents update callback registered in init.
		_riMng.LoadResearchList();
		
		// onExit removes these four delegates. Because gold and gem changes refresh every
		// building's badge, badges track affordability as currency changes.
		_gdMng.AddExpChangeDelegate(playExpChangeAnim);
        _gdMng.AddLevelChangeDelegate(playLevelUpAnim);
		
		_gdMng.AddGoldChangeDelegate(UpdateBuildingBadge);
		_gdMng.AddGemChangeDelegate(UpdateBuildingBadge);
		
		updateStageCenterStageID();
		UpdateBuildingBadge();
		
		hideTouchAny();

		initSettingPanel();

		UILoading.sharedIntance().PlayHideAnim();
		UIWaitingMask.Intance().Hide();


        // Resumes a guide that was already in progress, at the stage GuideManager recorded, unless
        // the player has turned guides off.
        if (_guideMng.HasGuideRunning() && !isCloseguide)
        {
            int guideStage = _guideMng.GetGuideStage();
            _guideMng.BeginNewGuide(guideStage);
        }

     

    }

    /// <summary>
    /// Runs when the scene becomes active again. It shows the 3D scene, clears any selection,
    /// re-inits the stage icons and the stage center with the latest progress, and then plays any
    /// pending stage reward.
    /// </summary>
    public override void onResume()
    {
        base.onResume();
        _3DSceneManager.Show();
        setAllBuildingUnselected();
        goBuildingBasePanel.SetActive(false);

        updateStageButton();
        updateStageCenterStageID();
        UpdateBuildingBadge();

        _mapTouchController.Reset();

        // Kept last because it disables map touch and hands re-enabling to doAfterStagePlay,
        // either at once or after the reward animations.
        playGetStageRewardAnim();
    }

    /// <summary>
    /// Only hides the 3D scene; the scene stays built so onResume can show it again.
    /// </summary>
    public override void onPause()
    {
        base.onPause();
        _3DSceneManager.Hide();
    }

    /// <summary>
    /// Destroys the 3D scene and removes the four GameDataManager delegates that onEnter added, so
    /// a later enter does not subscribe twice.
    /// </summary>
    public override void onExit()
    {
        base.onExit();
        _3DSceneManager.DestorySelf();

        GameDataManager gdMng = GameDataManager.Instance();

        gdMng.RemoveExpChangeDelegate(playExpChangeAnim);
        gdMng.RemoveLevelChangeDelegate(playLevelUpAnim);

        gdMng.RemoveGoldChangeDelegate(UpdateBuildingBadge);
        gdMng.RemoveGemChangeDelegate(UpdateBuildingBadge);

        // Empties the map tile node and the avatar node so the next enter starts with no leftover
        // children.
        NORDETIATools.clearNode(_playerMapFactory.goNodeMapTiles);
        NORDETIATools.clearNode(_stagePlayerAvatarManager.NodeAvater);
    }

    /// <summary>
    /// PlayerMapFactory, MapTouchController and StagePlayerAvatarManager sit on this same
    /// GameObject. Fetching them in Awake makes them available before onEnter calls init.
    /// </summary>
    void Awake()
    {
        _playerMapFactory = this.gameObject.GetComponent<PlayerMapFactory>();
        _mapTouchController = this.gameObject.GetComponent<MapTouchController>();
        _stagePlayerAvatarManager = this.gameObject.GetComponent<StagePlayerAvatarManager>();
    }

    /// <summary>
    /// Fetches the managers, registers the per-frame callbacks, creates the 3D scene and the map,
    /// and then decides whether the stage icons appear.
    /// </summary>
    void init()
    {
        _gdMng = GameDataManager.Instance();
        _riMng = ResearchLabManager.SharedResearchLabItemManager();
        _appEvent = AppEvents.SharedAppEventManager();
        _guideMng = GuideManager.SharedGuideManager();
        
        // With no AppEvents instance, no building time updates, research ticks or guide checks are
        // driven from this class.
        if (_appEvent != null)
        {
            _appEvent.SetTimeUpdateCallBack(updateBuidling);
            _appEvent.SetUpdateCallBack(appEventUpdateCallBack);
        }

        _lstBuildingSprite = new List<SpriteBuildingBase3D>();
        // The ground click callback and the touch controller both need the 3D scene manager, so
        // the scene is created before either is set up.
        _3DSceneManager = create3DScene();
        _3DSceneManager.SetGroundClickCallback(OnMapClick);
        _mapTouchController.Init(this,_3DSceneManager);

                
        createMap();
        // A stage center at level 0 means stage play is not unlocked yet: the icons are skipped
        // and the path is hidden. They appear after its first upgrade through the delayed
        // createStageIcon in cbOnSpriteBuildingClick.
        if(_playerMap.GetStageCenterLv() >= 1)
        {
		    createStageIcon();
        }
        else
        {
            _3DSceneManager.goNodeStagePath.SetActive(false);
        }
		
		goBuildingBasePanel.SetActive(false);

		displayMenuButton();
		
		hudInfo.UpdateStageProgressInfo();
	}
	
	
	
	/// <summary>
	/// Called by AppEvents on each update: it advances research timers and then looks for a guide
	/// to start.
	/// </summary>
	void appEventUpdateCallBack() {

		updateResearchItem();
		checkGuideTrigger();
	}

	/// <summary>
	/// Makes the language popup show the stored option: Chinese selects item 0 and any other
	/// language selects item 1.
	/// </summary>
	void initSettingPanel() {
		LanguageType langeuage = GameDataManager.Instance().OptionData.GetLanguageType();
		if (langeuage == LanguageType.Chinese) {
			popupListLanguager.value = popupListLanguager.items [0];
		} else {
			popupListLanguager.value = popupListLanguager.items [1];
		}

		// PlayerPrefs.GetInt returns 0 for a missing key, so guides stay on unless 1 was stored.
		isCloseguide = PlayerPrefs.GetInt ("IsCloseGuide") == 1;
	}
	
	//--------------------------------------------------
	// 
	//--------------------------------------------------
	PlayerMap3DSceneManager create3DScene () {
		GameObject goMap3D = GameObject.Instantiate(prefabPlayerMap3DScene) as GameObject;
		goMap3D.transform.localPosition = new Vector3(0f,0f,0f);
		goMap3D.transform.localScale = new Vector3(1f,1f,1f);
		
		return goMap3D.GetComponent<PlayerMap3DSceneManager>();
	}
	//--------------------------------------------------
	// create map
	//--------------------------------------------------
	void createMap () {
		_playerMap = new PlayerMap(PlayerMapDefine.MAP_SIZE);
		_playerMap.init();
		
		string strMapJsonData = GameDataManager.Instance().GetPlayerMapJsonString();
		if(strMapJsonData == string.Empty) {
			createFirstPlayMap();
		} else {
			createMapFromJson(strMapJsonData);
		}
		
		GameDataManager.Instance().SetPlayerMap(_playerMap);
	}

	/// <summary>
	/// Places a level 1 town hall on a random free cell. Both click times are set to the current
	/// ticks and the upgrade start to 0. The map is saved right away so the next enter takes the
	/// JSON path.
	/// </summary>
	void createFirstPlayMap () {
        int randomCid = _playerMap.GetRandomEmptySpaceCid(4);
        createBuilding(BuildingType.TOWN_HALL, randomCid, 1, System.DateTime.Now.Ticks, System.DateTime.Now.Ticks, 0);
		 saveMap();
	}
	
	/// <summary>
	/// Expects a "Buildings" array whose entries carry Type, CID, Lv, LastClickTime,
	/// LastClickTimeSecond and StartUpgradeTime. Convert accepts whatever numeric type the JSON
	/// parser produced.
	/// </summary>
	void createMapFromJson (string strJsonData) {
		Hashtable jsonPlayerMap = MiniJsonExtensions.hashtableFromJson(strJsonData);
		float delayDisplay = 0f;
		ArrayList arrayBuilding = (ArrayList)jsonPlayerMap["Buildings"];
		foreach(object buildingData in arrayBuilding){
			Hashtable jsonBuilding = (Hashtable)buildingData;
			int type = System.Convert.ToInt32(jsonBuilding["Type"]);
			int cid = System.Convert.ToInt32(jsonBuilding["CID"]);
			int lv = System.Convert.ToInt32(jsonBuilding["Lv"]);
			long lastClickTime = System.Convert.ToInt64(jsonBuilding["LastClickTime"]);
			long lastClickTime_second = System.Convert.ToInt64(jsonBuilding["LastClickTimeSecond"]);
			long startUpgradeTime = System.Convert.ToInt64(jsonBuilding["StartUpgradeTime"]);
			
			createBuilding((BuildingType)type, cid, lv, lastClickTime, lastClickTime_second, startUpgradeTime, delayDisplay);
			
			// Staggers the debut of each building by a random 0.1–0.25 s. For example, the first
			// building appears at 0 s, the second at about 0.1–0.25 s and the third at about
			// 0.2–0.5 s.
			delayDisplay += Random.Range(0.1f,0.25f);
		}
	}
	
	/// <summary>
	/// Advances every building model by deltatime seconds. It is called by the AppEvents time
	/// callback and once more after the app returns from a pause.
	/// </summary>
	void updateBuidling (float deltatime) {
        foreach (BuildingBase build in _playerMap._buildings)
        {
            build.Update(deltatime);
        }
    }

    /// <summary>
    /// Pausing starts a stopwatch, and resuming feeds the elapsed seconds to the buildings in one
    /// step; for example, 90 s in the background becomes Update(90). A resume with no earlier pause
    /// does nothing.
    /// </summary>
    void OnApplicationPause(bool paused)
    {
        if (paused)
        {
            stopWatch = new Stopwatch();
            stopWatch.Start();

        }
        else
        {
            if (stopWatch != null)
            {
                stopWatch.Stop();
                System.TimeSpan ts = stopWatch.Elapsed;
                float deltatime = (float)ts.TotalSeconds;
                updateBuidling(deltatime);
            }
        }
        
    }

    
    
    
    /// <summary>
    /// Dispatches on the building type to the matching factory method. The town hall is the only
    /// type given lastClickTime_second, and unlisted types go through the generic CreateBuilding
    /// with a final argument of 0. A non-null sprite gets the click callback, plays its debut after
    /// delayDisplay and joins _lstBuildingSprite; a null result is returned untracked.
    /// </summary>
    SpriteBuildingBase3D createBuilding (BuildingType type, int cid, int lv, long lastClickTime, long lastClickTime_second, long startUpgradeTime, float delayDisplay = 0f) {
		SpriteBuildingBase3D spriteBuilding = null;
        switch (type)
        {
            case BuildingType.TOWN_HALL :
                spriteBuilding = _playerMapFactory.CreateTownHall(_playerMap, cid, lv, lastClickTime, lastClickTime_second, startUpgradeTime);
                break;
            case BuildingType.STAGE_CENTER :
                spriteBuilding = _playerMapFactory.CreateStageCenter(_playerMap, cid, lv, lastClickTime, startUpgradeTime);
                break;
            case BuildingType.STAMINA_ROOM :
                spriteBuilding = _playerMapFactory.CreateStaminaRoom(_playerMap, cid, lv, lastClickTime, startUpgradeTime);
                break;
            case BuildingType.GOLD_MINE :
                spriteBuilding = _playerMapFactory.CreateGoldMine(_playerMap, cid, lv, lastClickTime, startUpgradeTime);
                break;
            case BuildingType.WAREHOUSE :
                spriteBuilding = _playerMapFactory.CreateWareHosue(_playerMap, cid, lv, lastClickTime, startUpgradeTime);
                break;
            case BuildingType.AD_HOUSE :
                spriteBuilding = _playerMapFactory.CreateAdHouse(_playerMap, cid, lv, lastClickTime, startUpgradeTime);
                break;
            case BuildingType.ACHIEVEMENT_ISLAND :
                spriteBuilding = _playerMapFactory.CreateAchievementIsland(_playerMap, cid, lv, lastClickTime, startUpgradeTime);
                break;
            case BuildingType.RANK_CENTER :
                spriteBuilding = _playerMapFactory.CreateRankCenter(_playerMap, cid, lv, lastClickTime, startUpgradeTime);
                break;
            case BuildingType.RESEARCH_LAB :
                spriteBuilding = _playerMapFactory.CreateResearchLab(_playerMap, cid, lv, lastClickTime, startUpgradeTime);
                break;
            case BuildingType.ENTRANCE :
                spriteBuilding = _playerMapFactory.CreateEntrance(_playerMap, cid, lv, lastClickTime, startUpgradeTime);
                break;
            case BuildingType.POSTOFFICE :
                spriteBuilding = _playerMapFactory.CreatePostOffice(_playerMap, cid, lv, lastClickTime, startUpgradeTime);
                break;
            default :
                spriteBuilding = _playerMapFactory.CreateBuilding(_playerMap, type, cid, lv, lastClickTime, startUpgradeTime, 0);
                break;
                
        }
		if (spriteBuilding != null) {
            spriteBuilding.SetOnClickCallback(cbOnSpriteBuildingClick);
			spriteBuilding.Debut(delayDisplay);
			_lstBuildingSprite.Add(spriteBuilding);
		}
		
		return spriteBuilding;
	}
	//--------------------------------------------------
	// collect resource during play scene
	//--------------------------------------------------
	void collectBuildingResource (SpriteBuildingBase3D sprtBuilding, bool isFirstResource = true) {
		BuildingBase build = (BuildingBase)sprtBuilding.GetModel();
		Dictionary<int,int> dictionaryResource = build.GetResource();
		Vector3 posBuilding = getBuildingScreenPos(sprtBuilding);
		
		if (dictionaryResource != null) {
			int index = 0;
			foreach (KeyValuePair<int,int> entry in dictionaryResource){
				int value = entry.Value;
				// For stamina, the amount comes from the building's _currentStamina rather than
				// the dictionary value.
				if (entry.Key == (int)TALVOZOResourceType.Stamina) {
					value = build._currentStamina;
				}
				
				// Returns right after starting the chosen entry. With a single entry and
				// isFirstResource false, the loop ends without playing anything.
				if (isFirstResource == true && index == 0) {
					StartCoroutine(delayPlayCollectResource(0f, posBuilding, entry.Key, value));
					return;
				} else if (isFirstResource == false && index == 1) {
					StartCoroutine(delayPlayCollectResource(0f, posBuilding, entry.Key, value));
					return;
				}
				index++;
			}
		}
	}
	//--------------------------------------------------
	// collect resource during play scene
	//--------------------------------------------------
	void collectAllResource (SpriteBuildingBase3D sprtBuilding) {
		BuildingBase build = (BuildingBase)sprtBuilding.GetModel();
		Dictionary<int,int> dictionaryResource = build.GetResource();
		Vector3 posBuilding = getBuildingScreenPos(sprtBuilding);
		
		if (dictionaryResource != null) {
			int index = 0;
			foreach (KeyValuePair<int,int> entry in dictionaryResource){
				int value = entry.Value;
				if (entry.Key == (int)TALVOZOResourceType.Stamina) {
					value = build._currentStamina;
				}
				
				float delay = index * 0.3f;
				StartCoroutine(delayPlayCollectResource(delay, posBuilding, entry.Key, value));
				index++;
			}
		}
	}
	
	/// <summary>
	/// The reward is credited only when this coroutine reaches playCollectResource after the wait.
	/// </summary>
	IEnumerator delayPlayCollectResource (float delay, Vector3 pos, int resourceType, int value) {
		yield return new WaitForSeconds(delay);
		playCollectResource(pos, resourceType, value);
	}
	
	/// <summary>
	/// The value is the player's at once, by its type (gold, gem, stamina, else an item such as a
	/// badge), so it is kept even if the effects never finish: it pops up over the building and its
	/// icon flies to its counter, whose panel plays when it arrives.
	/// </summary>
	void playCollectResource (Vector3 pos, int resourceType, int value) {
		GameDataManager.Instance().AddRewards(resourceType, value);
		playPopResource(pos, resourceType, value);

		GameObject go = TALVOZOSpriteFactory.sharedPrefabManager().CreateResourceIcon(this.gameObject);
		go.transform.position = new Vector3(pos.x, pos.y, 0f);
		go.GetComponent<ResourceMoveAnim>().Play(resourceType, value, 1f, 0f, 40f, cbResourceArrive);
	}

	/// <summary>
	/// Arrival callback from ResourceMoveAnim. Only gold, gem and stamina play a HUD panel
	/// animation; badges and other item types arrive without one.
	/// </summary>
	void cbResourceArrive (Vector3 targetPos, int resourceType, int value) {
		if (resourceType == (int)TALVOZOResourceType.Golds) {
			playGoldChangeAnim();
		} else if (resourceType == (int)TALVOZOResourceType.Gem) {
			playGemChangeAnim();
		} else if (resourceType == (int)TALVOZOResourceType.Stamina) {
			playStaminaChangeAnim();
		}
	}
	
	/// <summary>
	/// Spawns the floating amount at the given UI position, then lifts it 30 local units so it
	/// appears above the building or icon.
	/// </summary>
	void playPopResource (Vector3 pos, int resourceType, int value) {
		GameObject goPrefabPopResource = TALVOZOSpriteFactory.sharedPrefabManager().CreatePopResource(this.gameObject);
		goPrefabPopResource.transform.position = new Vector3(pos.x, pos.y, 0f);
		goPrefabPopResource.transform.localPosition += new Vector3(0f, 30f, 0f);
		UIPopResourceItem popResourceItem = goPrefabPopResource.GetComponent<UIPopResourceItem>();
		popResourceItem.PopResource((TALVOZOResourceType)resourceType, value);
	}
	
	/// <summary>
	/// Hands the current PlayerMap to GameDataManager; callers run it after changing building
	/// state.
	/// </summary>
	void saveMap () {
		GameDataManager.Instance().SetPlayerMap(_playerMap);
	}
	
	/// <summary>
	/// Converts the building's world position into the 3D camera's viewport and then into the UI
	/// camera's world space. For example, a building at the middle of the 3D view (viewport 0.5,
	/// 0.5) lands at the middle of the UI camera's view.
	/// </summary>
	Vector3 getBuildingScreenPos (SpriteBuildingBase3D sprite) {

		Camera camera = _3DSceneManager.Get3DCamera();
		
		Vector3 posSprite = sprite.gameObject.transform.position;
		Vector3 posView = camera.WorldToViewportPoint(posSprite);
		Vector3 posWorld = uiCamera.ViewportToWorldPoint(posView);
		
		return posWorld;
	}
	
	/// <summary>
	/// Toggles off every selected sprite except exceptThis, whose state is left alone so the caller
	/// can toggle it next.
	/// </summary>
	void setAllBuildingUnselected (SpriteBuildingBase3D exceptThis = null) {
		
		foreach (SpriteBuildingBase3D currentBuilding in _lstBuildingSprite) {
			if (currentBuilding == exceptThis) {
				continue;
			}
			if (currentBuilding.GetIsSelected()) {
				currentBuilding.ChangeBuildingSeletedState();	
			}
		}
	}
	
	/// <summary>
	/// Works through the cases in order: the guide filter, a finished upgrade, resource collection
	/// (both resources, then the first, then the second), and finally the selection toggle. Each
	/// earlier case returns before the later ones run.
	/// </summary>
	void cbOnSpriteBuildingClick (SpriteBuildingBase3D sprtBuilding) {
		
		BuildingBase build = (BuildingBase)sprtBuilding.GetModel();
		UnityEngine.Debug.Log("cbOnSpriteBuildingClick: " + build._type);


	
		
		GuideManager guideMng = GuideManager.SharedGuideManager ();
		
		if (guideMng.HasGuideRunning () && !isCloseguide) // it is in the guide, keep at there
		{
			// While a guide runs, only the building whose config englishName equals the guide's
			// click target responds; clicks on any other building are dropped.
			BuildingConfig buildingConfig = TALVOZOConfigManager.sharedConfigManager().GetBuildingConfig((int)build._type);
			string buildingName = buildingConfig.englishName;
			if (guideMng.GetClickBuilding () != buildingName) {
				return;
			}
			
		}

        sprtBuilding.PlayOnClickAnim();

        // A finished upgrade is completed by the click itself: the map is saved, map touch turns
        // off, and the level-up dialog gets setDefaultUIState to restore the UI when it closes.
        if (build._currentState == BuildingState.UPGRADE_IN_FINISH) {

            build.UpgradeDone();
            saveMap();
			
			 _mapTouchController.SetActive (false);
            GameObject go = TALVOZOSpriteFactory.sharedPrefabManager().CreateLevelUp(this.gameObject);
            go.GetComponent<DialogUpgradeComplete>().Show(build, setDefaultUIState);

            // add to map when stage center level up to 1
            if (build._type == BuildingType.STAGE_CENTER)
            {
                if (build._currentLv == 1)
                {
                    // Invoke by name waits 3 s so the level-up dialog can play before the icons
                    // appear, and the avatar follows 0.1 s later. At higher stage center levels
                    // only the stage id shown on the building is refreshed.
                    Invoke("createStageIcon", 3f);
                    Invoke("initAvatar", 3.1f);
                }
                else
                {
                    updateStageCenterStageID();
                }
            }

			return;
		}

        // if there is guide, skip the resource colect, made the user to enter in
		if (!_guideMng.HasGuideRunning() || isCloseguide) {
            // all resource
            if ((build._hasResourceToGet == true || build._hasStaminaToGet == true) && build._hasResourceToGet_second == true)
            {// all get
                // Produce state is reset and the map saved before the animations start; the
                // amounts themselves are credited later by the coroutines.
                build.ResetProduceResource();
                build.ResetSecondProduceResource();
                saveMap();

                collectAllResource(sprtBuilding);
                return;
            }

            // first resource
            if (build._hasResourceToGet == true || build._hasStaminaToGet == true)
            {
                build.ResetProduceResource();
                saveMap();

                collectBuildingResource(sprtBuilding, true);
                return;
            }

            // second resource
            if (build._hasResourceToGet_second == true) {
                build.ResetSecondProduceResource();
                saveMap();

                collectBuildingResource(sprtBuilding, false);
                return;
            }

        }

        // Reached when nothing was collected or a guide is running. Selecting a building shows the
        // panel at its local position and the touch-any layer, and clears isDefaultUIState so the
        // next map move or click closes the panel.
        setAllBuildingUnselected(sprtBuilding);
		sprtBuilding.ChangeBuildingSeletedState();

		BuildingBasePanel panelBase = goBuildingBasePanel.GetComponent<BuildingBasePanel>();
		if (sprtBuilding.GetIsSelected()) {
			currentSelectSpriteBuilding = sprtBuilding;
			panelBase.Show(sprtBuilding.gameObject.transform.localPosition);
			panelBase.updateWithBuiding(sprtBuilding);

			showTouchAny();
			isDefaultUIState = false;
				
		} else {
			currentSelectSpriteBuilding = null;
			panelBase.Hide();

			displayMenuButton();
			hideTouchAny();
		}

	}
	
	/// <summary>
	/// Repeats the selection toggle from the click path without the guide, upgrade or resource
	/// checks. Its callers clear the selection through setDefaultUIState first, so the toggle
	/// selects the building and opens its panel.
	/// </summary>
	void showBuildingBasePanel (SpriteBuildingBase3D sprtBuilding) {
		
		sprtBuilding.PlayOnClickAnim();
		setAllBuildingUnselected(sprtBuilding);
		sprtBuilding.ChangeBuildingSeletedState();
		
		BuildingBasePanel panelBase = goBuildingBasePanel.GetComponent<BuildingBasePanel>();
		if (sprtBuilding.GetIsSelected()) {
			currentSelectSpriteBuilding = sprtBuilding;
			panelBase.Show(sprtBuilding.gameObject.transform.localPosition);
			panelBase.updateWithBuiding(sprtBuilding);
			
			showTouchAny();
			isDefaultUIState = false;
			
		} else {
			currentSelectSpriteBuilding = null;
			panelBase.Hide();
			
			displayMenuButton();
			hideTouchAny();
		}
		
	}
	
		
	/// <summary>
	/// The gem price comes from UILogicTools.GetSkipGem applied to the remaining upgrade time. With
	/// too few gems, an alert attached to this object's parent shows the price and the gems owned.
	/// Otherwise the gems are consumed, the panel is closed and the remaining upgrade time is set
	/// to 0.
	/// </summary>
	public void OnBuildingPanelSkipClick () {
		if (currentSelectSpriteBuilding == null) {
			return;
		}
		
		BuildingBase build = (BuildingBase)currentSelectSpriteBuilding.GetModel();
		uint gem = UILogicTools.GetSkipGem(build._remainUpgradeTime);
		uint total_gem = _gdMng.GetGem();
		
		if (total_gem < gem) {
			GameObject boxAlert = TALVOZOSpriteFactory.sharedPrefabManager().CreateDialogAlert(this.gameObject.transform.parent.gameObject);
			DialogAlert alert = boxAlert.GetComponent<DialogAlert>();
			string tiptitle = LocalTextManager.SharedTextManager().GetText((int)LocalTextKey.STRING_ALERTTITLE);
			string tipcontent = LocalTextManager.SharedTextManager().GetText((int)LocalTextKey.STRING_ALERTCONTENT_NOGEMSKIP, gem.ToString(), total_gem.ToString());
			alert.Show(tiptitle, tipcontent, null, null, false, 1.3f);
		} else {
            _gdMng.ConsumeGem(gem);
			
			OnClickAny();
			build._remainUpgradeTime = 0f;
		}
	}
	
	/// <summary>
	/// Only these five building types react. The stage center pans the camera to the last stage
	/// icon instead of opening a dialog, and every other type does nothing.
	/// </summary>
	public void OnBuildingPanelEnterClick () {
		if (currentSelectSpriteBuilding == null) {
			return;
		}
			
		BuildingBase build = (BuildingBase)currentSelectSpriteBuilding.GetModel();
		switch (build._type) {
			case BuildingType.TOWN_HALL:
				goBuildingBasePanel.GetComponent<BuildingBasePanel>().Hide();
				enterTownHall();
				break;
			case BuildingType.STAGE_CENTER:
				goBuildingBasePanel.GetComponent<BuildingBasePanel>().Hide();
                displayMenuButton();
                moveCameraToCurrentStage();
				break;
			case BuildingType.WAREHOUSE:
				goBuildingBasePanel.GetComponent<BuildingBasePanel>().Hide();
				enterWareHosue();
				break;
			case BuildingType.RESEARCH_LAB:
				goBuildingBasePanel.GetComponent<BuildingBasePanel>().Hide();
				enterResearchLab();
				break;
			case BuildingType.ENTRANCE:
				goBuildingBasePanel.GetComponent<BuildingBasePanel>().Hide();
				enterEntrance();
				break;
		}
	}
	
	
	public void OnBuildingPanelMoveClick () {
		
	}
	
	/// <summary>
	/// The town hall gets its own upgrade dialog, and showUpgradeTownHallDialog clears its
	/// selection. The other listed types first clear the selection through OnClickAny and then open
	/// the shared upgrade dialog. Unlisted types do nothing.
	/// </summary>
	public void OnBuildingPanelUpgradeClick () {
		if (currentSelectSpriteBuilding == null) {
			return;
		}

		BuildingBase build = (BuildingBase)currentSelectSpriteBuilding.GetModel();

        switch (build._type)
        {
            case BuildingType.TOWN_HALL:
                goBuildingBasePanel.GetComponent<BuildingBasePanel>().Hide();
                showUpgradeTownHallDialog(build);
                break;
            case BuildingType.STAGE_CENTER:
                OnClickAny();
                showBuildingUpgradeDialog(build);
                break;
            case BuildingType.STAMINA_ROOM :
                OnClickAny();
                showBuildingUpgradeDialog(build);
                break;
            case BuildingType.GOLD_MINE :
                OnClickAny();
                showBuildingUpgradeDialog(build);
                break;

            case BuildingType.WAREHOUSE :
                OnClickAny();
                showBuildingUpgradeDialog(build);
                break;

            case BuildingType.AD_HOUSE :
                OnClickAny();
                showBuildingUpgradeDialog(build);
                break;
            
            case BuildingType.ACHIEVEMENT_ISLAND :
                OnClickAny();
                showBuildingUpgradeDialog(build);
                break;

            case BuildingType.RANK_CENTER :
                OnClickAny();
                showBuildingUpgradeDialog(build);
                break;
            case BuildingType.RESEARCH_LAB :
                OnClickAny();
                showBuildingUpgradeDialog(build);
                break;
            case BuildingType.ENTRANCE :
                OnClickAny();
                showBuildingUpgradeDialog(build);
                break;
            case BuildingType.POSTOFFICE :
                OnClickAny();
                showBuildingUpgradeDialog(build);
                break;

            default :
                break;

        }
	}
	
	/// <summary>
	/// Panel button for the first resource. It follows the same rule as a direct click: reset,
	/// save, then animate and credit.
	/// </summary>
	public void OnBuildingRewardClick () {
		if (currentSelectSpriteBuilding == null) {
			return;
		}
		
		BuildingBase build = (BuildingBase)currentSelectSpriteBuilding.GetModel();
		if (build._hasResourceToGet == true || build._hasStaminaToGet == true) {
			build.ResetProduceResource();
			saveMap();
		
            collectBuildingResource(currentSelectSpriteBuilding, true);
        }
	}
	
	/// <summary>
	/// Panel button for the second resource, handled like OnBuildingRewardClick but with the second
	/// dictionary entry.
	/// </summary>
	public void OnBuilding_SecondRewardClick () {
		if (currentSelectSpriteBuilding == null) {
			return;
		}
		
		BuildingBase build = (BuildingBase)currentSelectSpriteBuilding.GetModel();
		if (build._hasResourceToGet_second == true) {
			build.ResetSecondProduceResource();
			saveMap();
		
            collectBuildingResource(currentSelectSpriteBuilding, false);
		}
	}
	
	/// <summary>
	/// Clears the selection, the panel and the touch-any layer. Unlike setDefaultUIState, it does
	/// not re-enable map touch or the menu button and does not change isDefaultUIState.
	/// </summary>
	public void OnClickAny () {
		setAllBuildingUnselected();
		goBuildingBasePanel.GetComponent<BuildingBasePanel>().Hide();
		currentSelectSpriteBuilding = null;
		
		hideTouchAny();
	}
	
	/// <summary>
	/// Pushes the last stage id to the sprite of every STAGE_CENTER building, cast to
	/// StageCenterSprite3D.
	/// </summary>
	void updateStageCenterStageID () {
		int lastStageId = GameDataManager.Instance().GetLastStageId();
		
		foreach (SpriteBuildingBase3D currentSprite in _lstBuildingSprite) {
				BuildingBase build = (BuildingBase)currentSprite.GetModel();
				if (build._type == BuildingType.STAGE_CENTER) {
					StageCenterSprite3D stageCenterSprite = currentSprite as StageCenterSprite3D;
					stageCenterSprite.UpdateStageID(lastStageId);
				}
				
		}
	}
	
	/// <summary>
	/// Matches by building type, not by instance: it returns the first sprite whose model has the
	/// same type as building, or null when there is none.
	/// </summary>
	GameObject getBuildingSpriteObject (BuildingBase building) {
		foreach (SpriteBuildingBase3D currentSprite in _lstBuildingSprite) {
			BuildingBase build = (BuildingBase)currentSprite.GetModel();
			if (building._type == build._type) {
				return currentSprite.gameObject;
			}
		}
		
		return null;
	}
	
	
	
	/// <summary>
	/// Opens the building shop with the current building list. A purchase goes to onBtnBuyClick,
	/// and map touch stays off until the dialog calls setDefaultUIState.
	/// </summary>
	void enterTownHall () {

		setAllBuildingUnselected();
		_mapTouchController.SetActive (false);
		GameObject goPrefabDialog = NORDETIATools.createDialogObject(this.gameObject, prefabDialogBuildingShop, PlayerMapDefine.DIALOG_ZPOS, 0.1f);
		goPrefabDialog.GetComponent<DialogBuildingShop>().Show(_playerMap._buildings, onBtnBuyClick, setDefaultUIState);
		
	}

    /// <summary>
    /// The new building starts at level 0 on a random free cell, with both click times and the
    /// upgrade start set to the current ticks. After saving, the UI is reset and the new building's
    /// panel is opened.
    /// </summary>
    void onBtnBuyClick(int type)
    {
        int randomCid = _playerMap.GetRandomEmptySpaceCid(4);
        SpriteBuildingBase3D sprtBuilding = createBuilding((BuildingType)type, randomCid, 0, System.DateTime.Now.Ticks, System.DateTime.Now.Ticks, System.DateTime.Now.Ticks);
        saveMap();
        
        setDefaultUIState();
        showBuildingBasePanel(sprtBuilding);
    }
	
	

	/// <summary>
	/// Refreshes the badge on every building sprite. It is called directly and also serves as the
	/// gold and gem change delegate.
	/// </summary>
	public void UpdateBuildingBadge () {
		UnityEngine.Debug.Log("UpdateBadge()");
		foreach (SpriteBuildingBase3D currentBuilding in _lstBuildingSprite) {
			currentBuilding.UpdateBadge();	
		}
	}
	
	/// <summary>
	/// Passes the warehouse capacity, read from the model that GetWareHouse finds, together with
	/// the player's item list to the warehouse dialog.
	/// </summary>
	void enterWareHosue () {
		setAllBuildingUnselected();
		WareHouse wareHouse = GetWareHouse();
		int currentCapacity = wareHouse.GetTotalCapacity();
		List<TALVOZOItemData> lstItemData = GameDataManager.Instance().GetGameItemList();
		_mapTouchController.SetActive (false);
		GameObject goPrefabDialog = NORDETIATools.createDialogObject(this.gameObject, prefabDialogWareHouse, PlayerMapDefine.DIALOG_ZPOS, 0.1f);
		goPrefabDialog.GetComponent<DialogWareHouse>().Show(currentCapacity, lstItemData,setDefaultUIState);
		
	}

    
    //------------------------------
    // GetWareHouse
    //------------------------------
	public WareHouse GetWareHouse () {
		 PlayerMap pMap =GameDataManager.Instance().GetPlayerMap();
        foreach (BuildingBase build in pMap._buildings) {

            if (build._type == BuildingType.WAREHOUSE) {
                return (WareHouse)build;
            }
        }
        
		return null;
	}
	

	
	/// <summary>
	/// Opens the research lab dialog with map touch off until its close callback runs.
	/// </summary>
	void enterResearchLab () {
		
		setAllBuildingUnselected();
		_mapTouchController.SetActive (false);
		GameObject goPrefabDialog = NORDETIATools.createDialogObject(this.gameObject, prefabDialogResearchLab, PlayerMapDefine.DIALOG_ZPOS, 0.1f);
		goPrefabDialog.GetComponent<DialogResearchLab>().Show(setDefaultUIState);
		
	}
	
	/// <summary>
	/// Advances each research model's timer once per AppEvents update; it is skipped when no
	/// manager was found.
	/// </summary>
	void updateResearchItem () {
		if (_riMng != null) {
			foreach (ResearchLabItemModel model in _riMng._lstResearchModels) {
				model.UpdateTime();
			}
		}
	}

	/// <summary>
	/// Runs every frame. It is off while guides are closed or this object is inactive. With no
	/// guide running, it walks the guide ids in GetAllGuideID order and starts the first incomplete
	/// guide whose trigger is met, then returns true. For example, with all ids [1,2,3] and
	/// completed [1], guide 2 is tested first, and guide 3 only if 2's trigger fails.
	/// </summary>
	bool checkGuideTrigger () {
		
		if (isCloseguide || gameObject.activeSelf == false) {
				return false;
		}

		if (!_guideMng.HasGuideRunning()) {
            List<int> lstCompletedGuide = _guideMng.GetCompleteGuideList();
            List<int> lstAllGuide = _guideMng.GetAllGuideID();
            if (lstAllGuide == null)
            {
                return false;
            }

			
            foreach (int guideId in lstAllGuide)
            {
                bool isComplete = false;
                // Linear search of the completed list for this guide id.
                foreach (int itemId in lstCompletedGuide)
                {
                    if (itemId == guideId)
                    {
                        isComplete = true;
                        break;
                    }
                }
                
                if (!isComplete)
                {
                    if (isTriggerNewGuide(guideId) == true)
                    {
                        _guideMng.BeginNewGuide(guideId);
                        return true;
                    }
                }
                
            }
		}
		
		return false;
	}
	
	
	/// <summary>
	/// Trigger type 1 reads the parameter as a building type and is met when a building of that
	/// type exists in NORMAL state. Type 2 reads it as a stage id and is met once the last stage id
	/// reaches it; for example, a parameter of 5 is met at last stage 5. A missing config or any
	/// other type returns false.
	/// </summary>
	bool isTriggerNewGuide (int guideID) {
		TALVOZOGuideConfig guideConfig = TALVOZOConfigManager.sharedConfigManager ().GetGuideConfig (guideID);
		if (guideConfig != null) {
			if (guideConfig.triggersType == 1) {
				int buildingType = guideConfig.triggersTypeParameter;
				foreach (BuildingBase build in _playerMap._buildings) {
					if (buildingType == (int)build._type) {
						if (build._currentState == BuildingState.NORMAL) {
							{
								return true;
							}
						}
					}
				}
				
			} else if (guideConfig.triggersType == 2) {
				int stageId = guideConfig.triggersTypeParameter;
				int lastStageId = GameDataManager.Instance ().GetLastStageId ();
				if (lastStageId >= stageId) {
					
					{
						return true;
					}
				}
			}
		}
		return false;
	}
	
	
	/// <summary>
	/// Shows the endless-mode start dialog with the stored endless records; its start button runs
	/// startEndlessMode.
	/// </summary>
	void enterEntrance () {

        setAllBuildingUnselected();
		_mapTouchController.SetActive (false);

        List <int> lstEndlessScore = GameDataManager.Instance().GetEndlessRecord();
		GameObject goPrefabDialog = NORDETIATools.createDialogObject(this.gameObject, prefabDialogEndlessModeStart, PlayerMapDefine.DIALOG_ZPOS, 0.1f);
		goPrefabDialog.GetComponent<DialogEndlessModeStart>().Show(lstEndlessScore, startEndlessMode);

	}
	
	
	/// <summary>
	/// Success runs upgradeSuccess, and closing runs setDefaultUIState.
	/// </summary>
	void showUpgradeTownHallDialog (BuildingBase building) {
		setAllBuildingUnselected();
		_mapTouchController.SetActive (false);
		GameObject goPrefabDialog = NORDETIATools.createDialogObject(this.gameObject, prefabDialogTownHallUpgrade, PlayerMapDefine.DIALOG_ZPOS, 0.1f);
		goPrefabDialog.GetComponent<DialogTownHallUpgrade>().Show(building, upgradeSuccess, setDefaultUIState);
	}
	
	void showBuildingUpgradeDialog (BuildingBase building) {
		setAllBuildingUnselected();
		_mapTouchController.SetActive(false);
		GameObject goPrefabDialog = NORDETIATools.createDialogObject(this.gameObject, prefabDialogBuildingUpgrade, PlayerMapDefine.DIALOG_ZPOS, 0.1f);
		goPrefabDialog.GetComponent<DialogBuildingUpgrade>().Show(building, upgradeSuccess, setDefaultUIState);
	}
	
	/// <summary>
	/// Finds the sprite by building type and replays its debut. It saves the map and refreshes the
	/// menu, HUD and badges, then resets the UI and reopens the building's panel.
	/// </summary>
	void upgradeSuccess (BuildingBase building) {
		GameObject goBuildingSprite = getBuildingSpriteObject(building);
		SpriteBuildingBase3D sprtBuilding = goBuildingSprite.GetComponent<SpriteBuildingBase3D>();
		sprtBuilding.Debut(0f);
		
		saveMap();
		displayMenuButton();
		hudInfo.UpdateHUDInfo();
		UpdateBuildingBadge();
		
		setDefaultUIState();
		showBuildingBasePanel(sprtBuilding);		
	}
	
	
	/// <summary>
	/// Pans the camera to the holder node of the last stage id's icon, which is the parent of the
	/// icon object itself.
	/// </summary>
	void moveCameraToCurrentStage () {
		GameObject goCrtStageIcon = GetLastStageIcon ();
		// Every stage won: no icon has the last stage id, and the camera stays where it is.
		if (goCrtStageIcon == null) {
			return;
		}
		Vector3 crtStagePos = goCrtStageIcon.transform.position; 

		MapTouchController mapController = this.gameObject.GetComponent<MapTouchController>();
		mapController.MoveCameraToStageIcon(crtStagePos, moveCameraToCurrentStageDone);
	}
	
	void moveCameraToCurrentStageDone () {
	}
	
	/// <summary>
	/// For stage ids 1 through TalVOZO's total stage count, looks under the stage node for a child
	/// named like "Stage (3)"; ids with no such child are skipped. Each icon is added as a child of
	/// its holder, and the other lookups rely on this by reading the icon at GetChild(0).
	/// </summary>
	void createStageIcon () {
		GameObject goNodeStageList = _3DSceneManager.goNodeStage;
		int crtStage = GameDataManager.Instance ().GetLastStageId ();

		
		for (int i = 1; i <= TALVOZODefine.TotalStageCount; i++) {
			string stageName = "Stage (" + i + ")";
			Transform tf = goNodeStageList.transform.FindChild (stageName);
			if (tf != null) {
				GameObject goStageButton = NGUITools.AddChild (tf.gameObject, prefabStage);
				StageIcon3D stageIcon3D = goStageButton.GetComponent<StageIcon3D> ();
				TALVOZOStageRecord starRecord = GameDataManager.Instance ().GetStageRecord (i);
				stageIcon3D.SetStageId (i);
				stageIcon3D.Init (crtStage, StageIcon3DClick, starRecord);

                // A new player (last stage id below 2) sees the first 11 icons scale in from zero,
                // each delayed by i × 0.24 s: stage 1 at 0.24 s and stage 11 at 2.64 s.
                if (crtStage < 2 && i < 12)
                {
                    goStageButton.transform.localScale = new Vector3(0, 0, 1);
                    iTween.ScaleTo(goStageButton, iTween.Hash("scale", Vector3.one, "time", 1f, "delay", i * 0.24f, "easetype", iTween.EaseType.easeOutBack));
                
                }
			}
		}
		
		// Makes the path visible here, because init hides it while the stage center is still at
		// level 0.
		showStagePath();
	}
	
	void showStagePath () {
		GameObject goNodeStagePath = _3DSceneManager.goNodeStagePath;
        goNodeStagePath.SetActive (true);
	}
	
	void initAvatar () {
	}
	
	/// <summary>
	/// Returns the holder node, not the icon. Holders without an icon are skipped, and null means
	/// no icon carries the last stage id.
	/// </summary>
	public GameObject GetLastStageIcon () {
		GameObject goNodeStageList = _3DSceneManager.goNodeStage;
		foreach (Transform child in goNodeStageList.transform) {
			if (child.childCount <= 0) {
				continue;
			}

			GameObject goStageButton = child.GetChild (0).gameObject;
			StageIcon3D stageIcon = goStageButton.GetComponent<StageIcon3D> ();
			int currentStageId = stageIcon.GetStageId ();
			int lastStageId = GameDataManager.Instance ().GetLastStageId ();
			
			if (currentStageId == lastStageId) {
				return child.gameObject;
			}
			
		}
		
		return null;
	}
	
	/// <summary>
	/// Matches GameDataManager.SelectedStage and returns the icon's first child, whose position
	/// stage rewards fly from; it returns null when nothing matches.
	/// </summary>
	public GameObject getCurrentSelectStageIcon () {
		GameObject goNodeStageList = _3DSceneManager.goNodeStage;
		foreach (Transform child in goNodeStageList.transform) {
			if (child.childCount <= 0) {
				continue;
			}

            GameObject goStageButton = child.GetChild(0).gameObject;
            StageIcon3D stageIcon = goStageButton.GetComponent<StageIcon3D>();
            int currentStageId = stageIcon.GetStageId();
            int lastStageId = GameDataManager.Instance().SelectedStage;

            if (currentStageId == lastStageId)
            {
                return goStageButton.transform.GetChild(0).gameObject;
            }

        }

		return null;
	}
	
	/// <summary>
	/// Unlike GetLastStageIcon, this returns the icon object itself for the given stage id, or
	/// null.
	/// </summary>
	public GameObject GetStageIcon (int stageId) {
		GameObject goNodeStageList = _3DSceneManager.goNodeStage;
		foreach (Transform child in goNodeStageList.transform) {
			if (child.childCount <= 0) {
				continue;
			}
			
			GameObject goStageButton = child.GetChild(0).gameObject;
			StageIcon3D stageIcon = goStageButton.GetComponent<StageIcon3D>();
			int currentStageId = stageIcon.GetStageId();
			
			if (currentStageId == stageId) {
				return goStageButton;
			}
			
		}
		
		return null;
	}
	
	/// <summary>
	/// Re-inits every existing icon with the current last stage id and its own star record, so
	/// icons reflect progress made while the scene was paused.
	/// </summary>
	void updateStageButton () {
		GameObject goNodeStageList = _3DSceneManager.goNodeStage;
		foreach (Transform child in goNodeStageList.transform) {
			if (child.childCount == 0) {
				continue;
			}

			GameObject goStageButton = child.GetChild (0).gameObject;
			StageIcon3D stageIcon3D = goStageButton.GetComponent<StageIcon3D> ();
			int currentStageId = stageIcon3D.GetStageId ();
			int lastStageId = GameDataManager.Instance ().GetLastStageId (); 
			TALVOZOStageRecord starRecord = GameDataManager.Instance ().GetStageRecord (currentStageId);
			stageIcon3D.Init (lastStageId, StageIcon3DClick, starRecord);
		}
	}
	
	/// <summary>
	/// Stages beyond the last stage id are ignored; for example, with last stage 7, a click on 8
	/// does nothing. Otherwise the Normal-difficulty config and the stage record go to the start
	/// dialog. Map touch is turned off after setDefaultUIState, because that call turns it back on.
	/// </summary>
	void StageIcon3DClick (int stageId) {
        UnityEngine.Debug.Log("StageIcon3DClick: " + stageId);
		int lastStageId = GameDataManager.Instance().GetLastStageId();
		if (stageId > lastStageId) {
			return;
		}
		
		StageConfig config = TALVOZOConfigManager.sharedConfigManager().getStageConfig(stageId, TALVOZOStageDifficulty.Normal);
		TALVOZOStageRecord record = GameDataManager.Instance().GetStageRecord(stageId);
		GameObject goPrefabDialog = NORDETIATools.createDialogObject(this.gameObject, prefabDialogStageStart, PlayerMapDefine.DIALOG_ZPOS, 0.1f);
		setDefaultUIState();
		_mapTouchController.SetActive (false);
		goPrefabDialog.GetComponent<DialogStageStart>().Show(config, record);

    }

	public Camera Get3DSceneCamera() {
		return _3DSceneManager.Get3DCamera();
	}
	
	
	/// <summary>
	/// Map touch stays off while the menu is open; OnBtnCloseMenu turns it back on.
	/// </summary>
	public void OnBtnMenuClick() {
		goNodeMenu.SetActive(true);
		_mapTouchController.SetActive (false);
	}
	
	public void OnBtnCloseMenu() {
		goNodeMenu.SetActive(false);
		_mapTouchController.SetActive (true);
	}
	
	/// <summary>
	/// Besides showing the menu button, this re-enables map touch, so every path that shows the
	/// menu also restores map input.
	/// </summary>
	void displayMenuButton() {
		_mapTouchController.SetActive (true);
		
		if (goBtnMenu != null ) {
			goBtnMenu.SetActive (true);
		}
		
	}
	
	void hideMenuButton() {
		
		if (goBtnMenu != null ) {
			goBtnMenu.SetActive (false);
		}
	}
	
	void showTouchAny() {
		if (goTouchAny != null) {
			goTouchAny.SetActive(true);
		}
	}
	
	void hideTouchAny() {
		if (goTouchAny != null) {
			goTouchAny.SetActive(false);
		}
	}

    //--------------------------------
    // setting Panel
    //--------------------------------
	public void OnLanguageSwitch () {
		if (UIPopupList.current != null) {
			if (UIPopupList.current.value == popupListLanguager.items[0]) {
				OptionData data = GameDataManager.Instance().OptionData;
				data.SetLanguage(LanguageType.Chinese);
			} else {
				OptionData data = GameDataManager.Instance().OptionData;
				data.SetLanguage(LanguageType.English);
			}
			
			UIRoot.Broadcast("OnLocalize");
		}
	}

	/// <summary>
	/// Stores the toggle as 1 or 0 under "IsCloseGuide", which initSettingPanel reads on the next
	/// enter.
	/// </summary>
	public void OnHideGuide(){

		isCloseguide = UIToggle.current.value;
		
		if (isCloseguide == true ) {
			PlayerPrefs.SetInt("IsCloseGuide", 1);
		} else {
			PlayerPrefs.SetInt ("IsCloseGuide", 0);
		}
	}

    //----------------------------------
    // deal with map touch
    //----------------------------------
	public void OnMapMove () {
		if (isDefaultUIState == false) {
			setDefaultUIState();
		}
		
		if(_playerMap.GetStageCenterLv() >= 1)
		{
		    _stagePlayerAvatarManager.OnCameraMove();
		}
	}
	
	/// <summary>
	/// Registered in init as the ground click callback; a tap on empty ground closes an open
	/// building panel.
	/// </summary>
	public void OnMapClick () {
		if (isDefaultUIState == false) {
			setDefaultUIState();
		}
	}
	
	/// <summary>
	/// The shared close callback for dialogs: it clears the selection and the panel and restores
	/// the menu and map touch.
	/// </summary>
	void setDefaultUIState () {
		setAllBuildingUnselected();
		goBuildingBasePanel.GetComponent<BuildingBasePanel>().Hide();
		currentSelectSpriteBuilding = null;
		
		displayMenuButton();
		_mapTouchController.SetActive(true);
		
		isDefaultUIState = true;
	}
	
    
    
	/// <summary>
	/// Called on every resume. Map touch goes off first and doAfterStagePlay turns it back on. With
	/// no pending reward, or when PopGameSceneOption is 3, it finishes at once.
	/// </summary>
	void playGetStageRewardAnim () {
		
		//get reward
		StageRewardConfig reward = GameDataManager.Instance().ToGetStageReward;
		TALVOZOStageDifficulty stageDifficulty = GameDataManager.Instance().SelectedStageDifficult;
		
		_mapTouchController.SetActive(false);
		// A repeat plays the stage again at once and the map stays hidden: the reward waits for
		// the map to show.
		if (reward == null || TALVOZOSceneManager.PopGameSceneOption == 3) {
            doAfterStagePlay();
            return;
		}
		// Credited below once: the next resume finds no reward.
		GameDataManager.Instance().ToGetStageReward = null;
		
		//get icon
		GameObject goSelectStage = getCurrentSelectStageIcon();
		Vector3 posIcon = goSelectStage.transform.position;

		
		//convert to ui position
		Camera camera = _3DSceneManager.Get3DCamera();
		Vector3 pos = camera.WorldToViewportPoint(posIcon);
		Vector3 posUI = uiCamera.ViewportToWorldPoint(pos);
		
		float delay = 0f;
		float delta = 0.4f;
		
		// The badge for the difficulty played starts at once. Each configured reward after it adds
		// 0.4 s: with only reward types 1 and 3 set, they start at 0.4 s and 0.8 s, and
		// doAfterStagePlay follows at 0.8 + 2.5 = 3.3 s.
		if (stageDifficulty == TALVOZOStageDifficulty.Normal) {
			int type = (int)TALVOZOResourceType.Badge1;
			StartCoroutine (delayPlayCollectResource (0f, posUI, type, 1));
		} else if (stageDifficulty == TALVOZOStageDifficulty.Hard) {
			int type = (int)TALVOZOResourceType.Badge2;
			StartCoroutine (delayPlayCollectResource (0f, posUI, type, 1));
		} else if (stageDifficulty == TALVOZOStageDifficulty.SuperStar) {
			int type = (int)TALVOZOResourceType.Badge3;
			StartCoroutine (delayPlayCollectResource (0f, posUI, type, 1));
		}
		if (reward.rewardType1 != 0) {
			delay += delta;
			StartCoroutine (delayPlayCollectResource (delay, posUI, reward.rewardType1, reward.rewardNum1));
		}
		
		if (reward.rewardType2 != 0) {
			delay += delta;
			StartCoroutine (delayPlayCollectResource (delay, posUI, reward.rewardType2, reward.rewardNum2));
		}
		
		if (reward.rewardType3 != 0) {
			delay += delta;
			StartCoroutine (delayPlayCollectResource (delay, posUI, reward.rewardType3, reward.rewardNum3));
		}
		
		if (reward.rewardType4 != 0) {
			delay += delta;
			StartCoroutine (delayPlayCollectResource (delay, posUI, reward.rewardType4, reward.rewardNum4));
		}
		
        // The avatar walks toward the next stage while the rewards play.
        _stagePlayerAvatarManager.MoveMainPlayerToNextStage();
        Invoke("doAfterStagePlay", delay + 2.5f);
	
		
		hudInfo.UpdateStageProgressInfo();

		
		
	}
	
	/// <summary>
	/// While a guide runs, map touch stays off and the guide keeps control. PopGameSceneOption 1
	/// triggers the home button action, 2 pans to the current stage, and any other value only
	/// re-enables touch.
	/// </summary>
	void doAfterStagePlay () {

		if (_guideMng.HasGuideRunning () && !isCloseguide) {
            return;
		}
			
        if (TALVOZOSceneManager.PopGameSceneOption == 1)
        {
            _mapTouchController.btnHomeClick();
        }
        else if (TALVOZOSceneManager.PopGameSceneOption == 2)
        {
            moveCameraToCurrentStage();
        }
        
		_mapTouchController.SetActive (true);
	}
	
	//--------------------------------------------------
	// debug
	//--------------------------------------------------
	public void OnBtnDebugClick() {
		// Swaps the menu for the debug menu and shows the current last stage id.
		goNodeMenu.SetActive(false);
		goNodeDebugMenu.SetActive(true);
		
		updateLastStageLable ();
	}
	
	/// <summary>
	/// Debug: adds 1000 gold.
	/// </summary>
	public void OnBtnAddGold () {
        _gdMng.AddGold(1000);
	}
	
	/// <summary>
	/// Debug: adds 50 gems.
	/// </summary>
	public void OnBtnAddGem () {
		_gdMng.AddGem(50);
	}
	
	public void OnBtnAddStamina () {
		_gdMng.AddStamina(50, null, true);
	}
	
	/// <summary>
	/// Debug: adds five of each of the eight tool types.
	/// </summary>
	public void OnBtnAddAllItem () {
		_gdMng.AddTool (GameToolBase.ToolType.Hammer, 5);
		_gdMng.AddTool (GameToolBase.ToolType.Wand, 5);
		_gdMng.AddTool (GameToolBase.ToolType.ChainBomb, 5);
		_gdMng.AddTool (GameToolBase.ToolType.Hourglass ,5);
		_gdMng.AddTool (GameToolBase.ToolType.CrossBomb, 5);
        _gdMng.AddTool(GameToolBase.ToolType.ChangePlace, 5);
        _gdMng.AddTool(GameToolBase.ToolType.BigBang, 5);
        _gdMng.AddTool(GameToolBase.ToolType.TimeMachine, 5);
	}
	
	/// <summary>
	/// Debug: subtracts 999 of each of the eight tool types.
	/// </summary>
	public void OnBtnClearAllItem () {
		_gdMng.MinusTool (GameToolBase.ToolType.Hammer, 999);
		_gdMng.MinusTool (GameToolBase.ToolType.Wand, 999);
		_gdMng.MinusTool (GameToolBase.ToolType.ChainBomb, 999);
		_gdMng.MinusTool (GameToolBase.ToolType.Hourglass ,999);
		_gdMng.MinusTool (GameToolBase.ToolType.CrossBomb, 999);
        _gdMng.MinusTool(GameToolBase.ToolType.ChangePlace, 999);
        _gdMng.MinusTool(GameToolBase.ToolType.BigBang, 999);
        _gdMng.MinusTool(GameToolBase.ToolType.TimeMachine, 999);
	}
	
	public void OnBtnCloseDebugMenuClick() {
		goNodeDebugMenu.SetActive(false);
		displayMenuButton();
	}
	
	/// <summary>
	/// Debug: resets the game data and returns to the login scene.
	/// </summary>
	public void OnBtnResetClick() {
        _gdMng.Reset();
        TALVOZOSceneManager.SharedSceneManager().PopToLoginScene();
	}
	
	/// <summary>
	/// Debug: moves the last stage id forward by 5, for example from 12 to 17.
	/// </summary>
	public void OnBtnAddLastStege() {
		int lastStageId = _gdMng.GetLastStageId();
		lastStageId += 5;
		_gdMng.SetLastStageId(lastStageId);
		
		updateLastStageLable ();
	}
	
	/// <summary>
	/// Writes the last stage id after the label's text prefix, when the label is assigned.
	/// </summary>
	void updateLastStageLable () {
		int lastStageId = _gdMng.GetLastStageId ();
		if (lblCrtLastStageId != null) {
			lblCrtLastStageId.text = "当前：" + lastStageId;
		}
	}
	
	/// <summary>
	/// Debug: zeroes each building's remaining production time and refreshes its sprite.
	/// </summary>
	public void OnBtnSetAllBuildingResourceDoneClick () {
		foreach (BuildingBase build in _playerMap._buildings) {
			build._remainTime = 0;
			build.UpdateSprite();
		}
	}
	
	/// <summary>
	/// Debug: sets every stage center to level 5, refreshes every building sprite and saves the
	/// map.
	/// </summary>
	public void OnBtnSetStageCenterLv5 () {
		foreach (BuildingBase build in _playerMap._buildings) {
			if(build._type == BuildingType.STAGE_CENTER )
			{
			   build._currentLv = 5;
			}
	   build.UpdateSprite();
		}
		saveMap () ;
	}
	
	/// <summary>
	/// Acts only when the toggle turns on: stage data is then loaded locally.
	/// </summary>
	public void OnToggleChangeToLocalConfig () {
		if (UIToggle.current.value == true) {
			UnityEngine.Debug.Log("OnToggleChangeToLocalConfig");
			TALVOZODefine.IsLoadStageDataFromWeb = false;
		}
	}
	
	/// <summary>
	/// Acts only when the toggle turns on: stage data is then loaded from the web.
	/// </summary>
	public void OnToggleChangeToWebConfig () {
		if (UIToggle.current.value == true) {
			UnityEngine.Debug.Log("OnToggleChangeToWebConfig");
			TALVOZODefine.IsLoadStageDataFromWeb = true;
		}
	}
	
	/// <summary>
	/// Debug: sets stamina to 0 and then adds one item. Unity's integer Random.Range excludes its
	/// maximum, so the item type is 201 through 206.
	/// </summary>
	public void  OnBtnAddRandomItemClick () {
        GameDataManager.Instance().SetStamina(0);

        int typeNum = System.Enum.GetNames(typeof(TALVOZOGameItemType)).Length;
        
        int random = Random.Range(4, typeNum + 1);
        random = Random.Range(201, 207);// special item
        UnityEngine.Debug.Log("OnBtnAddRandomItemClick(): " + random);
        TALVOZOGameItemType itemType = (TALVOZOGameItemType)random;
		_gdMng.AddGameItem(itemType);
	}

    public void OnTestClick()
    {
        testWaitingIcon();
	}

    /// <summary>
    /// Toggles the waiting mask; showing it also schedules HideUIWaitingMask after 3 s.
    /// </summary>
    void testWaitingIcon ()
    {

        if (UIWaitingMask.Intance().IsShow())
        {
            UIWaitingMask.Intance().Hide();
        }
        else {
            UIWaitingMask.Intance().Show();
            Invoke("HideUIWaitingMask", 3f);
        }
    }
    
    void HideUIWaitingMask () { 
        UIWaitingMask.Intance().Hide();
    }

    /// <summary>
    /// Opens the same endless-mode dialog as enterEntrance, but leaves map touch as it is.
    /// </summary>
    void testEndlessMode()
    {
        List<int> lstEndlessScore = GameDataManager.Instance().GetEndlessRecord();
        GameObject goPrefabDialog = NORDETIATools.createDialogObject(this.gameObject, prefabDialogEndlessModeStart, PlayerMapDefine.DIALOG_ZPOS, 0.1f);
        goPrefabDialog.GetComponent<DialogEndlessModeStart>().Show(lstEndlessScore, startEndlessMode);
    }

    /// <summary>
    /// Pushes the game scene with argument 0 and resets the map UI behind it.
    /// </summary>
    void startEndlessMode()
    {
        TALVOZOSceneManager.SharedSceneManager().PushGameScene(0);
        setDefaultUIState();
    }
	
	void testMoveAvatar () {
		_stagePlayerAvatarManager.MoveMainPlayerToNextStage();
	}
	
	/// <summary>
	/// Pans the camera to the icon of TestMoveCameraToStage.
	/// </summary>
	void testMoveCamera () {
		GameObject goStage = GetStageIcon (TestMoveCameraToStage);
		Vector3 pos = goStage.transform.position;
		MapTouchController mapController = this.gameObject.GetComponent<MapTouchController>();
		mapController.MoveCameraToStageIcon (pos, null);
	}
	
	/// <summary>
	/// Finds stage 1's icon child, converts its position to UI space as playGetStageRewardAnim
	/// does, and plays a 1-gold collect from there, which is credited.
	/// </summary>
	void testJumpFromStage () {
		GameObject goIconChild = null;
		GameObject goNodeStageList = _3DSceneManager.goNodeStage;
		foreach (Transform child in goNodeStageList.transform) {
			if (child.childCount <= 0) {
				continue;
			}

			GameObject goStageButton = child.GetChild (0).gameObject;
			StageIcon3D stageIcon = goStageButton.GetComponent<StageIcon3D> ();
			int currentStageId = stageIcon.GetStageId ();
			if (currentStageId == 1) {
				goIconChild = goStageButton.transform.GetChild(0).gameObject;
				break;
			}
			
		}
		
		Vector3 posIcon = goIconChild.transform.position;
		
		//convert to ui position
		Camera camera = _3DSceneManager.Get3DCamera();
		Vector3 pos = camera.WorldToViewportPoint(posIcon);
		Vector3 posUI = uiCamera.ViewportToWorldPoint(pos);
		
		UnityEngine.Debug.Log("posIcon:" + posIcon);
		UnityEngine.Debug.Log("pos:" + pos);
		UnityEngine.Debug.Log("posUI:" + posUI);
		
		playCollectResource(posUI, (int)TALVOZOResourceType.Golds, 1);
	}
	
	/// <summary>
	/// Takes the last TownHallSprite3D in the list and flies a 10-gold icon from it. Nothing is
	/// credited and no arrival callback is given.
	/// </summary>
	void testJumpFromBuilding () {
		UnityEngine.Debug.Log("OnTestClick");
		
		GameObject go = TALVOZOSpriteFactory.sharedPrefabManager().CreateResourceIcon(this.gameObject);
		
		SpriteBuildingBase3D sprtBuilding = null;
		
		foreach (SpriteBuildingBase3D currentSprite in _lstBuildingSprite) {
			if (currentSprite.GetType() == typeof(TownHallSprite3D)) {
				sprtBuilding = currentSprite;
			}
		}
		if (sprtBuilding == null) {
			UnityEngine.Debug.Log("sprtBuilding == null");
			return;
		}
		
		Vector3 posBuilding = getBuildingScreenPos(sprtBuilding);
		go.transform.position = new Vector3(posBuilding.x, posBuilding.y, 0f);
		go.GetComponent<ResourceMoveAnim>().Play((int)TALVOZOResourceType.Golds, 10, 1f, 0f, 40f);
	}

	/// <summary>
	/// Returns to the login scene without resetting data.
	/// </summary>
	public void OnBtnBackToLoginClick () {
		TALVOZOSceneManager.SharedSceneManager().PopToLoginScene();
	}

    /// <summary>
    /// Shows or hides the debug log node according to the toggle. If no node exists, it returns
    /// without changes.
    /// </summary>
    public void OnShowLogToggleChange()
    {
        
        UnityEngine.Debug.Log("OnShowLogToggleChange");
        if (goKGFDebug == null) {         
            goKGFDebug = GameObject.Find("NodeKGFDebug");
        }
        if (goKGFDebug == null)
        {
            return;
        }
        if (UIToggle.current.value == true)
        {
            goKGFDebug.SetActive(true);
        }
        else {
            goKGFDebug.SetActive(false);
        }
    }

    /// <summary>
    /// Arrival animations for collected stamina, gold and gem, triggered from cbResourceArrive.
    /// </summary>
    void playStaminaChangeAnim () {
        hudInfo.PlayStaminaPanelAnim();
    }

    void playGoldChangeAnim () {

        hudInfo.PlayGoldPanelAnim();
    }

    void playGemChangeAnim ()
    {
        hudInfo.PlayGemPanelAnim();
    }


    /// <summary>
    /// Experience change delegate added in onEnter; it plays the level panel animation.
    /// </summary>
    void playExpChangeAnim()
    {
        hudInfo.PlayLevelPanelAnim();
    }

    void playLevelUpAnim()
    {
    }

}
