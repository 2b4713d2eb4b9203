/*
 * Runs the player map scene: on every entry it collects the shared managers, builds the big map,
 * the prince animation, the avatars and the HUD, then may show the prologue and start or resume a
 * guide. addEventListener binds the HUD buttons to click handlers. Each handler opens a dialog
 * prefab under this object, or shows an alert when the player's last stage is below an unlock
 * threshold or the network is unreachable. The settings menu loads and saves language, music,
 * sound and guide-off options through the game data options and PlayerPrefs. A debug menu, whose
 * button shows only in debug mode, edits currency, items, stage progress and achievements
 * directly. init must run before any handler that uses the cached managers, because _factory,
 * _guideMng and _riMng are assigned only there.
 */
using TTPGameKit;
using WuZiLianZhu;
using DragonBones;

using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Scene controller driven by the base class hooks onEnter, onResume and onExit; Awake caches the
/// avatar manager component that all three hooks rely on.
/// </summary>
public class PlayerMapSceneControllerNew : ttpSceneControllerBase
{
	/// <summary>
	/// Activated and initialized with this controller on each entry, resumed in onResume, and used
	/// to play resource pop effects.
	/// </summary>
	public BigMap _bigMap;

    public GameObject goHud;
	/// <summary>
	/// Owns the HUD buttons bound in addEventListener and the sign objects that onResume and
	/// cbGetAnnouncement read.
	/// </summary>
	public UIHudInfo _hudInfo;

    /// <summary>
    /// May be left empty in the inspector; OnShowLogToggleChange then finds it by name the first
    /// time it is needed.
    /// </summary>
    public GameObject goKGFDebug;

	/// <summary>
	/// Items are read by index both when loading and when switching: 0 Chinese, 1 English, 2
	/// Traditional Chinese, so the item order in the list must match this mapping.
	/// </summary>
	public UIPopupList popupListLanguager;   
    public GameObject goScreenBlock;
    /// <summary>
    /// Parent of the prince armature; createPrince runs only while this node has no children, so
    /// re-entering the scene keeps a single prince.
    /// </summary>
    public GameObject goNodePrince;
    /// <summary>
    /// Knob objects placed at x 70 when their switch is on and at x -70 when it is off.
    /// </summary>
    public GameObject goMusic;
    public GameObject goSound;
    public GameObject goQuit;
    public GameObject goDebug;
    public UISprite spMusic;
    public UISprite spSound;
    /// <summary>
    /// Mirror the stored options; the toggle buttons flip them through setMusicSwitch and
    /// setSoundSwitch, which also save the new value.
    /// </summary>
    private bool _musicSwitch;
    private bool _soundSwitch;

    public UIPopupList uiPopAchievement;
    public UIInput inputAchievement;
    public GameObject goBtnAd;
    
    /// <summary>
    /// Cached singletons assigned in init; they stay null until the first onEnter.
    /// </summary>
    private TALVOZOSpriteFactory _factory;
    private StagePlayerAvatarManager _stagePlayerAvatarManager;
    private GameDataManager _gdMng;
    private AppEvents _appEvent;
    private GuideManager _guideMng;
    private ResearchLabManager _riMng;
    /// <summary>
    /// Last endless mode dialog opened, kept so UpdateEndlessDialogScore can refresh its best score
    /// later.
    /// </summary>
    private DialogEndlessMode _dialogEndless;

    /// <summary>
    /// Loaded from the PlayerPrefs key IsCloseGuide in initSettingPanel; while true, no guide is
    /// triggered or resumed on entry.
    /// </summary>
    [HideInInspector]
    public bool _isCloseguide = false;

    public GameObject goNodeMenu;
    public GameObject goBtnMenu;
    public GameObject goNodeDebugMenu;
    /// <summary>
    /// Debug label that shows the last stage id, refreshed by updateLastStageLable.
    /// </summary>
    public UILabel lblCrtLastStageId;

    public StagePlayerAvatarManager GetStageAvatarManager()
    {
        return _stagePlayerAvatarManager;
    }

    #region ttpSceneController
    /// <summary>
    /// Order matters: init runs first because the guide checks below use _guideMng, which only init
    /// assigns.
    /// </summary>
    public override void onEnter(int para)
    {
        base.onEnter(para);
        // Collapses an expanded button panel instantly, so the scene always opens with it folded.
        if (_hudInfo.getButtonPanelStretch())
        {
			_hudInfo.QuickHideButtonPanel();
        }
        init();

        bool isProloguePlayed = GuideManager.SharedGuideManager().CheckGuideIsComplete(TALVOZODefine.RecordPrologueID);
        if (!isProloguePlayed)
        {
            // The prologue is recorded as done before its dialog is created, so it opens
            // automatically at most once per player record.
            GameDataManager.Instance().AddDoneGuide(TALVOZODefine.RecordPrologueID);

            GameObject pDialog = TALVOZOSpriteFactory.sharedPrefabManager().prefabDialogPrologue;
            GameObject goPrologue = TTPTools.createDialogObjectInPool(transform.parent.gameObject, pDialog, PlayerMapDefine.DIALOG_ZPOS);
            goPrologue.transform.localScale = Vector3.one;
        }

        // Starting a new guide takes priority; only when none was triggered is a guide already in
        // progress restarted from its stored stage, and even that is skipped while guides are
        // turned off.
        if (!CheckGuideTrigger())
        {
            if (_guideMng.HasGuideRunning())
            {
                if (!_isCloseguide)
                {
                    int id = _guideMng.GetGuideStage();
                    _guideMng.BeginNewGuide(id, null);
                }
            }
        }
    }

    /// <summary>
    /// Called when returning to this scene. Unlike onEnter it rebuilds nothing: it refreshes friend
    /// avatars, resumes the map, folds the button panel and rechecks the signs.
    /// </summary>
    public override void onResume()
    {
        base.onResume();
        _stagePlayerAvatarManager.RefreshFriendsAvatar();
        _bigMap.ResumeBigMap();
        if (_hudInfo.getButtonPanelStretch())
        {
			_hudInfo.QuickHideButtonPanel();
        }

        // Try to reset the sign.
        if (!_hudInfo.goMailSign.activeSelf)
        {
            // Only hidden signs are rechecked; a sign that is already showing is left as it is.
            _hudInfo.CheckSystemMailSign();
        }
        if (!_hudInfo.goFriendSign.activeSelf)
        {
            _hudInfo.CheckFriendMailSign();
        }
    }

    /// <summary>
    /// Clears both avatar nodes, so the next init builds the avatars again from an empty state.
    /// </summary>
    public override void onExit()
    {
        base.onExit();

        TTPTools.clearNode(_stagePlayerAvatarManager.NodeFriendsAvater);
        TTPTools.clearNode(_stagePlayerAvatarManager.NodeMainPlayerAvater);
    }

    
    /// <summary>
    /// Awake runs before any onEnter, so the avatar manager is already available to every scene
    /// hook.
    /// </summary>
    void Awake()
    {
        _stagePlayerAvatarManager = gameObject.GetComponent<StagePlayerAvatarManager>();
    }

    #endregion

    #region init
    void init()
    {
        _factory = TALVOZOSpriteFactory.sharedPrefabManager();
        _gdMng = GameDataManager.Instance();
        _appEvent = AppEvents.Instance();
        _guideMng = GuideManager.SharedGuideManager();
        _riMng = ResearchLabManager.SharedResearchLabItemManager();
        // The research lab manager is initialized again on every entry, before the app event
        // callback that updates its items is registered.
        _riMng.Init();

        if (_appEvent != null)
        {
            // From here on, each app event update advances research items and stamina through
            // appEventUpdateCallBack.
            _appEvent.SetUpdateCallBack(appEventUpdateCallBack);
        }

        createBigMap();

        if (goNodePrince.transform.childCount < 1)
        {
            createPrince();
        }

        initSettingPanel();
        initAvatar();
        initHud();
        // Both the screen block and the menus start hidden, whatever state the scene was left in.
        SetScreenBlock(false);
        addEventListener();
        goNodeDebugMenu.SetActive(false);
        goNodeMenu.SetActive(false);

        // The quit and debug buttons appear only in debug mode, which gates the whole debug menu.
        goQuit.SetActive(TALVOZODefine.isDebugMode);
        goDebug.SetActive(TALVOZODefine.isDebugMode);

        // Hides the loading screen and waiting mask left over from the scene transition.
        UILoading.sharedIntance().PlayHideAnim(null);
        UIWaitingMask.Intance().Hide();

        // The HUD receives OnBtnNoticeClick as its callback for showing the announcement.
        _hudInfo.Init(OnBtnNoticeClick);
        // Refills the achievement debug popup on each entry; initAchievementDebug clears it first,
        // so entries do not pile up.
        initAchievementDebug();
    }

	private void addEventListener()
	{
		// Each onClick is assigned, not added, so running init again on re-entry replaces the
		// handlers instead of stacking them.
		UIEventListener.Get(_hudInfo.btnBag.gameObject).onClick = bagClick;
		UIEventListener.Get(_hudInfo.btnEntrance.gameObject).onClick = entranceClick;
		UIEventListener.Get(_hudInfo.btnResearchItem.gameObject).onClick = researchLabClick;
		UIEventListener.Get(_hudInfo.btnProgressStretch.gameObject).onClick = progressStretchClick;
		UIEventListener.Get(_hudInfo.btnButtonPanel.gameObject).onClick = stretchPanelClick;
		// The settings button opens the menu popup, not a dialog.
		UIEventListener.Get(_hudInfo.btnSetting.gameObject).onClick = OnBtnMenuClick;
		UIEventListener.Get(_hudInfo.btnAchievement.gameObject).onClick = achievementClick;
		UIEventListener.Get(_hudInfo.btnShop.gameObject).onClick = shopClick;
		UIEventListener.Get(_hudInfo.btnSign.gameObject).onClick = checkInClick;
		UIEventListener.Get(_hudInfo.btnChargeableGem.gameObject).onClick = chargeableClick;
		UIEventListener.Get(_hudInfo.btnBuyStamina.gameObject).onClick = buyStaminaClick;
		UIEventListener.Get(_hudInfo.btnRankList.gameObject).onClick = rankListClick;
		UIEventListener.Get(_hudInfo.btnMail.gameObject).onClick = mailClick;
		UIEventListener.Get(_hudInfo.btnFirstGiftBox.gameObject).onClick = OnFirstGiftBoxClick;
		UIEventListener.Get(_hudInfo.btnFriends.gameObject).onClick = onFriendsClick;
	}

    private void createBigMap()
    {
        _bigMap.gameObject.SetActive(true);
        _bigMap.Init(this);
    }
    
    // Load the language value from the data manager.
    private void initSettingPanel()
    {
        LanguageType language = GameDataManager.Instance().OptionData.GetLanguageType();
        if (language == LanguageType.Chinese)
        {
            // A language other than these three leaves the popup's current value unchanged.
            popupListLanguager.value = popupListLanguager.items[0];
        }
        else if (language == LanguageType.English)
        {
            popupListLanguager.value = popupListLanguager.items[1];
        }
        else if (language == LanguageType.TraditionalChinese)
        {
            popupListLanguager.value = popupListLanguager.items[2];
        }

        _musicSwitch = GameDataManager.Instance().OptionData.GetMusicSwitch();
        // setMusicSwitch applies the loaded value to the music manager and writes the same value
        // back to the options.
        setMusicSwitch(_musicSwitch);

        _soundSwitch = GameDataManager.Instance().OptionData.GetSoundSwitch();
        setSoundSwitch(_soundSwitch);

        // Any stored value other than 1, including a missing key for which GetInt returns 0, keeps
        // guides on.
        _isCloseguide = (PlayerPrefs.GetInt("IsCloseGuide") == 1);
    }


    private void initAvatar()
    {
        _stagePlayerAvatarManager.Init(this);
    }

    private void initHud()
    {
        _hudInfo.UpdateStageProgressInfo();
    }
    #endregion


    #region Create Single Avatar
    /// <summary>
    /// Creates the prince.
    /// </summary>
    private void createPrince()
    {
        // Stops quietly when no parent node is assigned, leaving the scene without a prince.
        if(goNodePrince == null)
        {
            return;
        }

        // Applied to x and y only; the armature's own z scale is kept.
        int scale = 300;
        // Builds the armature named Prince through the DragonBones factory; a null result is
        // logged as a warning and nothing is added.
        UnityArmatureComponent armature = UnityFactory.factory.BuildArmatureComponent("Prince");
        if (armature == null)
        {
            Debug.LogWarning("Can NOT Find DragonBone Prince ");
            return;
        }

        GameObject princeObj = armature.gameObject;
        princeObj.transform.parent = goNodePrince.transform;
        princeObj.transform.localPosition = Vector3.zero;
        princeObj.transform.localEulerAngles = Vector3.zero;
        Vector3 localScale = princeObj.transform.localScale;
        princeObj.transform.localScale = new Vector3(scale, scale, localScale.z);
        armature.sortingLayerName = TALVOZODefine.GameScene01Layer;
        // Negative order within the scene layer draws the prince behind renderers with a higher
        // order.
        armature.sortingOrder = -2;
        armature.animation.Play("Walk");
    }
    #endregion

    #region GuideTriger

    /// <summary>
    /// We try to trgigger new guide here. In this game, guide is only triggered in player map. We dont trigger guide research research lab.
    /// </summary>
    public bool CheckGuideTrigger()
    {
        // Returns false when guides are off or this object is inactive. Otherwise, and only when
        // no guide is running, walks the guide IDs in their listed order and starts the first one
        // that is not completed and whose trigger holds. Example: IDs [1,2,3], completed [1],
        // guide 2 fails its trigger, guide 3 passes, so guide 3 starts and the method returns
        // true.
        if (_isCloseguide || !gameObject.activeSelf)
        {
            return false;
        }

        // Guide: We only need to trigger new guide, when current guide stage is completed.

        if (!_guideMng.HasGuideRunning())
        {
            // Get the guide ID list of the player compolete.
            List<int> completList = _guideMng.GetCompleteGuideList();

            // Get the guide list of we defines.
            List<int> idList = _guideMng.GetAllGuideID();

            // With no guide definitions there is nothing to trigger.
            if (idList == null)
            {
                return false;
            }

            // Test which guide should user get.
            foreach (int testID in idList)
            {
                // Linear search of the completed list; a completed ID is never tested against its
                // trigger again.
                bool isGot = false;
                foreach (int completeID in completList)
                {
                    if (completeID == testID)
                    {
                        isGot = true;
                        break;
                    }
                }
                if (!isGot)
                {
                    if (isTriggerNewGuide(testID))
                    {
                        _guideMng.BeginNewGuide(testID, null, true);
                        // Returning at once guarantees that at most one guide starts per call.
                        return true;
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Is the conditions to trigger new guide.
    /// </summary>
    /// <returns><c>true</c>, if trigger new guide was ised, <c>false</c> otherwise.</returns>
    /// <param name="guideID">Guide I.</param>
    private bool isTriggerNewGuide(int guideID)
    {
        // Then need to check the requirements.
        TALVOZOGuideConfig guideCfg = TALVOZOConfigManager.sharedConfigManager().GetGuideConfig(guideID);
        // Player reach the level.
        if (guideCfg != null && guideCfg.triggersType == 2)
        {
            // Only trigger type 2 is handled, and it uses equality, not at-least. Example:
            // parameter 12 fires while the last stage id is 12, but no longer once it moves on to
            // 13. A missing config or any other trigger type returns false.
            int levelID = guideCfg.triggersTypeParameter;
            int lastLevel = GameDataManager.Instance().GetLastStageId();
            if (lastLevel == levelID)
            {
                return true;
            }
        }
        return false;
    }

    #endregion

    #region  Menu Button

    public void OnBtnMenuClick(GameObject go)
    {
        // CancelInvoke with no arguments cancels every pending Invoke on this behaviour. This
        // includes a closeMenu still waiting from a previous close, which would otherwise hide the
        // menu just reopened, and it also cancels pending showCheckInPanel, showGiftPanel or
        // HideUIWaitingMask calls.
        CancelInvoke();

        goNodeMenu.SetActive(true);
        UIPopup uiControl = goNodeMenu.GetComponent<UIPopup>();
        uiControl.Open();
    }

    public void OnBtnCloseMenu()
    {
        UIPopup uiControl = goNodeMenu.GetComponent<UIPopup>();
        uiControl.Close();
        // Deactivation waits for the popup's close duration so the close animation can finish; the
        // method name must match closeMenu for Invoke to find it.
        Invoke("closeMenu", uiControl.closeDuration);
    }

    void closeMenu()
    {
        goNodeMenu.SetActive(false);
    }

    void displayMenuButton()
    {
        if (goBtnMenu != null)
        {
            goBtnMenu.SetActive(true);
        }
    }

    void hideMenuButton()
    {
        if (goBtnMenu != null)
        {
            goBtnMenu.SetActive(false);
        }
    }

    public void OnLanguageSwitch()
    {
        // UIPopupList.current is set only while the popup fires its change callback, so this
        // handler does nothing when called at any other time.
        if (UIPopupList.current != null)
        {
            if (UIPopupList.current.value == popupListLanguager.items[0])
            {
                GameDataManager.Instance().OptionData.SetLanguage(LanguageType.Chinese);
            }
            else if (UIPopupList.current.value == popupListLanguager.items[1])
            {
                GameDataManager.Instance().OptionData.SetLanguage(LanguageType.English);
            }
            else if (UIPopupList.current.value == popupListLanguager.items[2])
            {
                GameDataManager.Instance().OptionData.SetLanguage(LanguageType.TraditionalChinese);
            }

            // Every object under the UI roots receives OnLocalize and can reload its text in the
            // newly stored language.
            UIRoot.Broadcast("OnLocalize");
        }
    }

    public void OnHideGuide()
    {
        // Reads the toggle that raised the event and stores 1 or 0 under IsCloseGuide, the same
        // key initSettingPanel reads on entry.
        _isCloseguide = UIToggle.current.value;

        if (_isCloseguide)
        {
            PlayerPrefs.SetInt("IsCloseGuide", 1);
        }
        else
        {
            PlayerPrefs.SetInt("IsCloseGuide", 0);
        }
    }

    #endregion

    #region  Lock Screen
    /// <summary>
    /// Sets the ScreenBlock.
    /// </summary>
    /// <param name="active">Active value</param>
    public void SetScreenBlock(bool active)
    {
        goScreenBlock.SetActive(active);
    }
    #endregion

    #region AppEvents
    /// <summary>
    /// Registered with AppEvents in init; it runs the research item update first and then the
    /// stamina update.
    /// </summary>
    void appEventUpdateCallBack()
    {
        updateResearchItem();
        updateStamina();
    }

    void updateResearchItem()
    {
        _riMng.UpdateResearchItem();
    }

    void updateStamina()
    {
        GameDataManager.Instance().UpdateStamina();
    }
    #endregion

    #region HUD Events
    private void entranceClick(GameObject go)
    {

    }

    private void startEndlessMode()
    {
        Vector3 from = new Vector3(70, -370, 0);
        _bigMap.PlayPopResource(from, 1, -(int)TALVOZODefine.EndlessModeCost);
    }

    private void bagClick(GameObject go)
    {
		// stageId - 1 is treated as the number of stages already passed. Example with OpenBag 5: a
		// last stage of 5 gives 4, below 5, so an alert shows; a last stage of 6 gives 5, so the
		// warehouse opens.
		int stageId = GameDataManager.Instance().GetLastStageId();
		if(stageId - 1 < TALVOZODefine.OpenBag){
			GameObject goAlert  = TALVOZOSpriteFactory.sharedPrefabManager().CreateDialogAlert(transform.parent.gameObject);		
			DialogAlert uiControl = goAlert.GetComponent<DialogAlert>();
			
			string title = LocalTextManager.SharedTextManager().GetText(153);
			string info = LocalTextManager.SharedTextManager().GetText(154, TALVOZODefine.OpenBag.ToString());
			// The alert title is text 153, and the body is text 154 formatted with the unlock
			// threshold.
			uiControl.Show(title, info, null, null, false, 1.3f);
		}else{
			List<TALVOZOItemData> itemList = GameDataManager.Instance().GetGameItemList();		
			GameObject goDialog = TTPTools.createDialogObject(gameObject, _factory.prefabDialogWareHouse, PlayerMapDefine.DIALOG_ZPOS);
			// After the warehouse closes, updateAvatarFrame refreshes the main player's skin.
			goDialog.GetComponent<DialogWareHouse>().Show(TALVOZODefine.BagCapacity, itemList, null, updateAvatarFrame);
		}
    }

    void updateAvatarFrame()
    {
        _stagePlayerAvatarManager.UpdateMainPlayerSkin();
    }
    #endregion

    #region ResearchLab HUD Events
    private void researchLabClick(GameObject go)
    {
		int stageId = GameDataManager.Instance().GetLastStageId();
		// Same unlock rule as the bag but against OpenLab, with text 155 as the alert body.
		if(stageId - 1 < TALVOZODefine.OpenLab){
			GameObject goAlert  = TALVOZOSpriteFactory.sharedPrefabManager().CreateDialogAlert(transform.parent.gameObject);		
			DialogAlert uiControl = goAlert.GetComponent<DialogAlert>();
			
			string title = LocalTextManager.SharedTextManager().GetText(153);
			string info = LocalTextManager.SharedTextManager().GetText(155, TALVOZODefine.OpenLab.ToString());
			uiControl.Show(title, info, null, null, false, 1.3f);
		}else{
			GameObject go_ResearchLab = TTPTools.createDialogObject(gameObject, _factory.prefabDialogResearchLab, PlayerMapDefine.DIALOG_ZPOS);
			go_ResearchLab.GetComponent<DialogResearchLab>().Show();
		}
    }
    #endregion

    #region Achievement HUD Events

    // When the achievement button is clicked.
    void achievementClick(GameObject go)
    {
        GameObject goDialog = TTPTools.createDialogObject(gameObject, _factory.prefabDialogAchievement, PlayerMapDefine.DIALOG_ZPOS);
        goDialog.transform.localScale = Vector3.one;
        goDialog.GetComponent<DialogAchievement>().Show();
    }

    #endregion

    #region Shop Events


    private void shopClick(GameObject go)
    {
        // Registers this object as the reward parent with the IAP manager before the shop opens.
        talvozoIAPManager.Instance().SetRewardParent(gameObject);
        // The shop uses z -500 instead of the usual dialog z position, and check-in and friends
        // use -300.
        GameObject goDialog = TTPTools.createDialogObject(gameObject, _factory.prefabDialgShop, -500);
        goDialog.transform.localScale = Vector3.one;
        DialogGameShop uiControl = goDialog.GetComponent<DialogGameShop>();
        uiControl.Show();
        // Opens on the item tab; OnFirstGiftBoxClick opens the same shop prefab on the gift box
        // tab instead.
        uiControl.OnShopItemClick();
    }
    #endregion

    #region CheckIn Events

    private void checkInClick(GameObject go)
    {
        talvozoIAPManager.Instance().SetRewardParent(gameObject);
        GameObject go_checkIn = TTPTools.createDialogObject(gameObject, _factory.prefabDialogCheckIn, -300);
        go_checkIn.transform.localScale = Vector3.one;
        DialogCheckIn uiControl = go_checkIn.GetComponent<DialogCheckIn>();
        // The check-in dialog receives the HUD.
        uiControl.Show(_hudInfo);
    }


    #endregion


    #region Friends Events

    private void onFriendsClick(GameObject go)
    {
        GameObject go_friend = TTPTools.createDialogObject(gameObject, _factory.prefabDialogFriend, -300);
        go_friend.transform.localScale = Vector3.one;
        DialogFriend uiControl = go_friend.GetComponent<DialogFriend>();
        uiControl.Show();
    }


    private void OnFirstGiftBoxClick(GameObject go)
    {
        talvozoIAPManager.Instance().SetRewardParent(gameObject);
        GameObject goDialog = TTPTools.createDialogObject(gameObject, _factory.prefabDialgShop, -500);
        goDialog.transform.localScale = Vector3.one;
        DialogGameShop uiControl = goDialog.GetComponent<DialogGameShop>();
        uiControl.Show();
        uiControl.OnGiftBoxTagClick();
    }

    #endregion

    #region Ranklist Events

    private void rankListClick(GameObject go)
    {
        // Without network access, an alert shows and the rank list dialog is never created.
        if (!TALVOZORestfulApiManager.sharedRestfulApiManager().CheckInternetReachability())
        {
            GameObject goAlert = TALVOZOSpriteFactory.sharedPrefabManager().CreateDialogAlert(transform.parent.gameObject);
            DialogAlert uiControl = goAlert.GetComponent<DialogAlert>();

            string title = LocalTextManager.SharedTextManager().GetText(178);
            string info = LocalTextManager.SharedTextManager().GetText(178, TALVOZODefine.OpenEndless.ToString());
            uiControl.Show(title, info, null, null, false, 1.3f);
            return;
        }

        GameObject go_rankList = TTPTools.createDialogObject(gameObject, _factory.prefabDialogRankList, PlayerMapDefine.DIALOG_ZPOS);
        go_rankList.transform.localScale = Vector3.one;
        DialogRankList uiControl = go_rankList.GetComponent<DialogRankList>();
        uiControl.Show();
    }

    #endregion

    #region Mail Events

    private void mailClick(GameObject go)
    {
        // Same network guard and alert as the rank list, applied before opening mail.
        if (!TALVOZORestfulApiManager.sharedRestfulApiManager().CheckInternetReachability())
        {
            GameObject goAlert = TALVOZOSpriteFactory.sharedPrefabManager().CreateDialogAlert(transform.parent.gameObject);
            DialogAlert uiControl = goAlert.GetComponent<DialogAlert>();

            string title = LocalTextManager.SharedTextManager().GetText(178);
            string info = LocalTextManager.SharedTextManager().GetText(178, TALVOZODefine.OpenEndless.ToString());
            uiControl.Show(title, info, null, null, false, 1.3f);
            return;
        }

        GameObject go_mail = TTPTools.createDialogObject(gameObject, _factory.prefabDialogMail, PlayerMapDefine.DIALOG_ZPOS);
        go_mail.transform.localScale = Vector3.one;
        DialogMail uiControl = go_mail.GetComponent<DialogMail>();
        uiControl.Show();
    }

    #endregion

    #region Chargeable Events
    private void chargeableClick(GameObject go)
    {
        // Opens the shop through the IAP manager with this object as parent.
        talvozoIAPManager.Instance().ShowDialogShop(gameObject, null);
    }

    #endregion

    #region BuyStamina Events
    private void buyStaminaClick(GameObject go)
    {
        GameObject goDialog = TALVOZOSpriteFactory.sharedPrefabManager().CreateDialogBuyStamina(gameObject);
        DialogBuyStamina uiControl = goDialog.GetComponent<DialogBuyStamina>();
        uiControl.Show();
    }

    #endregion

    #region  ProgressStretch

    /// <summary>
    /// When click the arrow button, progress panel will stretch or fold.
    /// </summary>
    /// <param name="go">Go.</param>
    private void progressStretchClick(GameObject go)
    {
        // Toggles the progress panel, hiding it when stretched and showing it otherwise.
        if (_hudInfo.GetProgressStretch())
        {
			_hudInfo.ProgressPanelHide();
        }
        else
        {
			_hudInfo.ProgressPanelShow();
        }
    }

    #endregion

    #region  ButtonPanelStretch

    /// <summary>
    /// When click the button panel, handle will stretch or fold.
    /// </summary>
    /// <param name="go">Go.</param>
    private void stretchPanelClick(GameObject go)
    {
        // Toggles the button panel based on its current stretch state, the same state onEnter and
        // onResume read.
        if (_hudInfo.getButtonPanelStretch())
        {
			_hudInfo.ButtonPanelHide();
        }
        else
        {
			_hudInfo.ButtonPanelShow();
        }
    }

    #endregion

    #region Prologue
    /// <summary>
    /// Replays the prologue on demand; unlike onEnter it does not record anything as done.
    /// </summary>
    public void OnBtnPrologueText()
    {
        GameObject pDialog = TALVOZOSpriteFactory.sharedPrefabManager().prefabDialogPrologue;
        GameObject goPrologue = TTPTools.createDialogObjectInPool(transform.parent.gameObject, pDialog, PlayerMapDefine.DIALOG_ZPOS);
        goPrologue.transform.localScale = Vector3.one;
    }
    #endregion

    #region Setting
    public void OnBtnMusicChange()
    {
        if (_musicSwitch)
        {
            setMusicSwitch(false);
        }
        else
        {
            setMusicSwitch(true);
        }
    }

    /// <summary>
    /// Stops any running tween on the knob before moving it, since a running tween could keep
    /// moving it after the position is set.
    /// </summary>
    void setMusicSwitch(bool isOpen)
    {
        if (isOpen)
        {
            _musicSwitch = true;
            iTween.Stop(goMusic);
            goMusic.transform.localPosition = new Vector3(70, 0, 0);
            spMusic.spriteName = "OpenButtonBg";
        }
        else
        {
            _musicSwitch = false;
            iTween.Stop(goMusic);
            goMusic.transform.localPosition = new Vector3(-70, 0, 0);
            spMusic.spriteName = "CloseButtonBg";
        }
        // Applies the switch to the music manager and saves it in the options, so both stay in
        // step with _musicSwitch.
        BackGroundMusicManager.sharedMusicManager().MusicSwitch(_musicSwitch);
        GameDataManager.Instance().OptionData.SetMusicSwitch(_musicSwitch);
    }

    public void OnBtnSoundChange()
    {
        if (_soundSwitch)
        {
            setSoundSwitch(false);
        }
        else
        {
            setSoundSwitch(true);
        }
    }

    void setSoundSwitch(bool isOpen)
    {
        if (isOpen)
        {
            _soundSwitch = true;
            iTween.Stop(goSound);
            goSound.transform.localPosition = new Vector3(70, 0, 0);
            spSound.spriteName = "OpenButtonBg";
        }
        else
        {
            _soundSwitch = false;
            iTween.Stop(goSound);
            goSound.transform.localPosition = new Vector3(-70, 0, 0);
            spSound.spriteName = "CloseButtonBg";
        }

        // The sound switch is only saved here; no audio manager call is made for it.
        GameDataManager.Instance().OptionData.SetSoundSwitch(_soundSwitch);
    }

    public void OnBtnUserInfoClick()
    {
        GameObject go = TALVOZOSpriteFactory.sharedPrefabManager().CreateDialogPlayerInfo(gameObject);
        go.GetComponent<DialogPlayerInfo>().Show();
    }

    public void OnBtnNoticeClick()
    {
        // Without network access, it returns without showing anything, including the follow-up
        // panels.
        if (!TALVOZORestfulApiManager.sharedRestfulApiManager().CheckInternetReachability())
        {
            return;
        }

        WuZiLianZhu.TALVOZOServer.SharedServer().GetAnnouncement(cbGetAnnouncement);
        // The waiting mask stays up until cbGetAnnouncement hides it.
        UIWaitingMask.Intance().Show();
    }

    private void cbGetAnnouncement(Announcement result)
    {
        // The check-in sign state, read once here, picks the follow-up panel for every outcome
        // below.
        bool needShowCheckIn = _hudInfo.goCheckInSign.activeSelf;
        UIWaitingMask.Intance().Hide();
        if (result == null)
        {
            // With no announcement, the follow-up opens after 0.76 seconds through Invoke by name,
            // so the method names must stay as they are.
            if (needShowCheckIn)
            {
                Invoke("showCheckInPanel", 0.76f);
            }
            else
            {
                Invoke("showGiftPanel", 0.76f);
            }
            return;
        }

        // An announcement missing either its title or its content is treated like no announcement.
        if (result.content == string.Empty || result.title == string.Empty)
        {
            if (needShowCheckIn)
            {
                Invoke("showCheckInPanel", 0.76f);
            }
            else
            {
                Invoke("showGiftPanel", 0.76f);
            }
            return;
        }

        GameObject go = TALVOZOSpriteFactory.sharedPrefabManager().CreateDialogNotice(gameObject);
        string title = result.title;
        string message = result.content;
        if (needShowCheckIn)
        {
            // The notice dialog receives the follow-up as a callback instead of a delayed Invoke.
            go.GetComponent<DialogNotice>().Show(title, message, showCheckInPanel);
        }
        else
        {
            go.GetComponent<DialogNotice>().Show(title, message, showGiftPanel);
        }
    }

    private void showCheckInPanel()
    {
        // Check-in is not opened while a guide is running.
        if (!_guideMng.HasGuideRunning())
        {
            checkInClick(null);
        }
    }

    private void showGiftPanel()
    {
        int stageId = GameDataManager.Instance().GetLastStageId();
        // The gift box opens only past ChapterLevelCount stages and only while its HUD button is
        // active. Example with a count of 10: a last stage of 10 does nothing, and 11 opens the
        // shop on the gift tab.
        if (stageId > TALVOZODefine.ChapterLevelCount && _hudInfo.btnFirstGiftBox.activeSelf)
        {
            OnFirstGiftBoxClick(null);
        }
    }
    
    #endregion

    #region Debug item
    public void OnBtnDebugClick()
    {
        // Swaps the normal menu for the debug menu and shows the current last stage id.
        goNodeMenu.SetActive(false);
        goNodeDebugMenu.SetActive(true);
        updateLastStageLable();
    }

    public void OnBtnAddGold()
    {
        GameDataManager.Instance().AddGold(1000);
    }

    public void OnBtnAddGem()
    {
        GameDataManager.Instance().AddGem(50);
    }

    public void OnBtnAddStamina()
    {
        GameDataManager.Instance().AddStamina(50);
    }

    public void OnBtnAddAllItem()
    {
        GameDataManager.Instance().AddTool(WuZiLianZhu.GameToolBase.ToolType.Hammer, 5);
        GameDataManager.Instance().AddTool(WuZiLianZhu.GameToolBase.ToolType.Wand, 5);
        GameDataManager.Instance().AddTool(WuZiLianZhu.GameToolBase.ToolType.ChainBomb, 5);
        GameDataManager.Instance().AddTool(WuZiLianZhu.GameToolBase.ToolType.Hourglass, 5);
        GameDataManager.Instance().AddTool(WuZiLianZhu.GameToolBase.ToolType.CrossBomb, 5);
        GameDataManager.Instance().AddTool(WuZiLianZhu.GameToolBase.ToolType.ChangePlace, 5);
        GameDataManager.Instance().AddTool(WuZiLianZhu.GameToolBase.ToolType.BigBang, 5);
        GameDataManager.Instance().AddTool(WuZiLianZhu.GameToolBase.ToolType.TimeMachine, 5);
    }

    public void OnBtnClearAllItem()
    {
        // Asks to remove 999 of each tool type.
        GameDataManager.Instance().MinusTool(WuZiLianZhu.GameToolBase.ToolType.Hammer, 999);
        GameDataManager.Instance().MinusTool(WuZiLianZhu.GameToolBase.ToolType.Wand, 999);
        GameDataManager.Instance().MinusTool(WuZiLianZhu.GameToolBase.ToolType.ChainBomb, 999);
        GameDataManager.Instance().MinusTool(WuZiLianZhu.GameToolBase.ToolType.Hourglass, 999);
        GameDataManager.Instance().MinusTool(WuZiLianZhu.GameToolBase.ToolType.CrossBomb, 999);
        GameDataManager.Instance().MinusTool(WuZiLianZhu.GameToolBase.ToolType.ChangePlace, 999);
        GameDataManager.Instance().MinusTool(WuZiLianZhu.GameToolBase.ToolType.BigBang, 999);
        GameDataManager.Instance().MinusTool(WuZiLianZhu.GameToolBase.ToolType.TimeMachine, 999);
    }

    public void OnBtnCloseDebugMenuClick()
    {
        goNodeDebugMenu.SetActive(false);
        displayMenuButton();
    }

    public void OnBtnResetClick()
    {
        // Resets the game data, then returns to the login scene.
        GameDataManager.Instance().Reset();
        OnBtnBackToLoginClick();
    }

    public void OnBtnAddLastStege()
    {
        int stageID = GameDataManager.Instance().GetLastStageId();
        // Moves progress four stages ahead, for example from 7 to 11, and updates the label.
        int newStageID = stageID+4;
        GameDataManager.Instance().SetLastStageId(newStageID);
        updateLastStageLable();
    }

    void updateLastStageLable()
    {
        int stageID = GameDataManager.Instance().GetLastStageId();
        if (lblCrtLastStageId != null)
        {
            // The label text is a fixed prefix followed by the stage id.
            lblCrtLastStageId.text = "当前：" + stageID;
        }
    }

    public void OnToggleChangeToLocalConfig()
    {
        // Both toggles fire when their value changes; each acts only when turned on.
        if (UIToggle.current.value)
        {
            Debug.Log("OnToggleChangeToLocalConfig");
            TALVOZODefine.IsLoadStageDataFromWeb = false;
        }
    }

    public void OnToggleChangeToWebConfig()
    {
        if (UIToggle.current.value)
        {
            Debug.Log("OnToggleChangeToWebConfig");
            TALVOZODefine.IsLoadStageDataFromWeb = true;
        }
    }

    public void OnBtnAddRandomItemClick()
    {
        // Adds one of each decoration item from DecorationItemBegin up to, but not including,
        // DecorationItemEnd.
        for (int i = (int)TALVOZOGameItemType.DecorationItemBegin; i < (int)TALVOZOGameItemType.DecorationItemEnd; i++)
        {
            GameDataManager.Instance().AddGameItem((TALVOZOGameItemType)i, 1);
        }
        GameDataManager.Instance().AddGameItem(TALVOZOGameItemType.OrangeGem, 5);
        GameDataManager.Instance().AddGameItem(TALVOZOGameItemType.YellowGem, 10);
        GameDataManager.Instance().AddGameItem(TALVOZOGameItemType.BlueGem, 15);
        GameDataManager.Instance().AddGameItem(TALVOZOGameItemType.GreenGem, 20);
    }

    public void OnTestClick()
    {
        testWaitingIcon();
    }

    #region Achievements Debug

    void initAchievementDebug()
    {
        // Fills the popup with the achievement enum names, which OnAchievementChange parses back
        // into values.
        uiPopAchievement.Clear();
        foreach (var item in System.Enum.GetNames(typeof(WuZiLianZhu.TALVOZOAchievementType)))
        {
            uiPopAchievement.AddItem(item);
        }
    }

    // The debug acccheivement type.
    TALVOZOAchievementType debugAchievementTye = TALVOZOAchievementType.Ball;
    // Handle when the achievement option is change.
    public void OnAchievementChange()
    {
        Debug.Log(uiPopAchievement.value);
        // Each item was added from GetNames in initAchievementDebug, so the selected value maps
        // back to a member of the enum.
        debugAchievementTye = (TALVOZOAchievementType)System.Enum.Parse(typeof(TALVOZOAchievementType), uiPopAchievement.value);
    }

    public void OnAddAchievementClick()
    {
        string value = inputAchievement.value;
        int progress;
        // Input that is not an integer is ignored and left in the field.
        if (!int.TryParse(value, out progress))
        {
            return;
        }


        // Adds the progress to the chosen achievement and saves the achievements data at once,
        // then empties the input.
        AchievementManager.Instance().AddAchievementProgress((int)debugAchievementTye, progress);
        GameDataManager.Instance().SaveAchievementsData();

        inputAchievement.value = string.Empty;
    }
    #endregion

    void testWaitingIcon()
    {
        // Toggles the waiting mask; when it is shown this way, it hides itself after 3 seconds.
        if (UIWaitingMask.Intance().IsShow())
        {
            UIWaitingMask.Intance().Hide();
        }
        else
        {
            UIWaitingMask.Intance().Show();
            Invoke("HideUIWaitingMask", 3f);
        }
    }

    private void HideUIWaitingMask()
    {
        UIWaitingMask.Intance().Hide();
    }

    void testMoveAvatar()
    {
        _stagePlayerAvatarManager.MoveMainPlayerToNextStage();
    }

    public void OnBtnBackToLoginClick()
    {
        TALVOZOSceneManager.SharedSceneManager().PopToLoginScene();
    }

    public void OnShowLogToggleChange()
    {
        Debug.Log("OnShowLogToggleChange");
        if (goKGFDebug == null)
        {
            // The lookup happens only while the field is null, and nothing changes if no object
            // with that name exists.
            goKGFDebug = GameObject.Find("NodeKGFDebug");
        }
        if(goKGFDebug == null)
        {
            return;
        }
        if (UIToggle.current.value)
        {
            goKGFDebug.SetActive(true);
        }
        else
        {
            goKGFDebug.SetActive(false);
        }
    }
    #endregion

    void beginningReward()
    {
    }

	#region ShareTest
	public void OnBtnTestShare()
	{
		TTPLogger.Log("OnBtnTestShare: ");
		ShareContentWrapper.Instance().ShareExceedFriend(88);
	}
	#endregion

	#region EndlessMode
	public void OnBtnEndlessModeClick()
	{
		TTPLogger.Log("OnBtnEndlessModeClick()");
		int stageId = GameDataManager.Instance().GetLastStageId();
		// Same unlock rule as the bag but against OpenEndless, with text 156 as the alert body.
		if(stageId - 1 < TALVOZODefine.OpenEndless){
			GameObject goAlert  = TALVOZOSpriteFactory.sharedPrefabManager().CreateDialogAlert(transform.parent.gameObject);		
			DialogAlert uiControl = goAlert.GetComponent<DialogAlert>();
			
			string title = LocalTextManager.SharedTextManager().GetText(153);
			string info = LocalTextManager.SharedTextManager().GetText(156, TALVOZODefine.OpenEndless.ToString());
			uiControl.Show(title, info, null, null, false, 1.3f);
		}else{
			GameObject goDialog = TTPTools.createDialogObject(gameObject, _factory.prefabDialogEndlessMode, PlayerMapDefine.DIALOG_ZPOS);
			DialogEndlessMode uiControl = goDialog.GetComponent<DialogEndlessMode>();
			// The reference is kept so later score updates reach this dialog.
			_dialogEndless = uiControl;
			uiControl.Show();
		}
	}

	public void UpdateEndlessDialogScore(int stageId){
		// Does nothing until an endless mode dialog has been opened from this scene.
		if(_dialogEndless != null){
			_dialogEndless.UpdateBestScore(stageId);
		}
	}
	#endregion
}
