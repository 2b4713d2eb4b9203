/*
 * Drives the login scene. On entry it loads base config and account data and starts the logo after
 * a short delay. Once the Weibo install check answers, it lays out one of three views from the
 * stored account: first install, returning social user, or stored user with binding buttons. Each
 * login button re-initialises share content, config and game data, then gives this controller to a
 * LoginBase subclass chosen by whether user info already exists. Code holding the controller can
 * use the public ShowCreateUserDialog, ShowDataChooseDialog and EnterGame to open dialogs or move
 * on to the map scene. The logo armature is built once, replayed on later entries and stopped on
 * exit.
 */
using UnityEngine;

using TTPGameKit;
using static TTPGameKit.TTPTools;

using WuZiLianZhu;

public class LoginSceneController : ttpSceneControllerBase
{
    public GameObject goGameName;
    public GameObject goNodeFirstInstall;
    public GameObject goNodeFirstInstallAnim;
    public GameObject goNodeSnsUser;
    public GameObject goNodeBinding;
    public LoginPlayerInfo loginPlayerInfo;
    public GameObject goDlgChangePlayerInfo;
    public GameObject prefabDlgDataChoose;

    public GameObject nodeLogo;

    /// <summary>
    /// Created lazily by playLogo through createLogo. It stays null if the DragonBones factory has
    /// no "logo" armature, and then every later playLogo(true) tries to build it again.
    /// </summary>
    DragonBones.UnityArmatureComponent _armatureLogo;

    // debug
    public GameObject goNodeDebug;
    /// <summary>
    /// Found by name in init if the inspector left it empty. It is hidden at start and shown again
    /// by the hidden debug tap counter.
    /// </summary>
    public GameObject goKGFDebug;
    /// <summary>
    /// Counts taps on the invisible debug button and unlocks debug mode once it passes 10.
    /// </summary>
    int _fakeButtonForDebugClickCcount;

    string lastResponse = string.Empty;
    string lastResponseTexture = string.Empty;
    string status = string.Empty;

    // override
    public override void onEnter(int para)
    {
        base.onEnter(para);
        init();
    }

    public override void onExit()
    {
        base.onExit();

        // Only stops the logo animation without destroying it, so on re-entry playLogo replays the
        // existing armature instead of building a new one.
        playLogo(false);
    }

    // game code
    void init()
    {
        initDebug();
        TALVOZOConfigManager.sharedConfigManager().InitBaseConfig();

        // Invoke looks the method up by its name string, so renaming appearAnim breaks this
        // delayed logo start without a compile error.
        Invoke("appearAnim", 0.2f);

        GameDataManager.Instance().Init();
        BoardSkinManager.Instance().Init();

        // The view is built in the callback because the layout depends on account data loaded by
        // GameDataManager.Init just above.
        WeiboWrapper.Instance().CheckInstalledWeiBo(initUIView);

        // Falls back to a scene-wide lookup by name. If no such object exists, both this hide and
        // the later debug unlock just skip it.
        if (goKGFDebug == null)
        {
            goKGFDebug = GameObject.Find("NodeKGFDebug");
        }
        if (goKGFDebug != null)
        {
            goKGFDebug.SetActive(false);
        }

        readLauchOption();
    }

    void appearAnim()
    {
        playLogo(true);
    }

    /// <summary>
    /// Every branch sets all three of goNodeFirstInstall, goNodeBinding and goNodeSnsUser, so no
    /// node from another layout stays visible. The player card sits in the lower row (y -425) for
    /// social users and in the upper row (y -160) in the binding layout.
    /// </summary>
    void initUIView(bool isWeiboInstalled)
    {
        AccountData accountData = GameDataManager.Instance().AccountData;

        if (!accountData.HasUserInfo())
        {
            Debug.Log("userInfo == null First Install");

            //用户个人信息不存在，则为全新安装
            goNodeFirstInstall.SetActive(true);
            // The drop-in animation starts 1 s later, called by name through Invoke.
            Invoke("playNodeFirstInstallAnim", 1.0f);

            goNodeBinding.SetActive(false);
            goNodeSnsUser.SetActive(false);
            loginPlayerInfo.SetIsShow(false);
        }
        else if (accountData.IsSnsUser())
        {
            goNodeFirstInstall.SetActive(false);
            goNodeBinding.SetActive(false);
            goNodeSnsUser.SetActive(false);

            // delay show goNodeSnsUser
            Invoke("showGoNodeUserInfo", 1.6f);
            // The card starts sliding at 1.0 s and takes 0.8 s, so it is most of the way in when
            // the SNS node appears at 1.6 s.
            Invoke("playPlayerInfoAnim1", 1.0f);

            // Placed at the slide's start point so the card does not show at its final spot during
            // the 1 s before the slide begins.
            loginPlayerInfo.gameObject.transform.localPosition = new Vector3(880, -425, 0);
            loginPlayerInfo.SetIsShow(true);
            loginPlayerInfo.SetPlayer(accountData.GetUserInfo(), true);
            loginPlayerInfo.SetStageInfo(accountData.Star, accountData.Rainbow, accountData.Wing);
        }
        //刚下载安装完 或者 不存在 snsuid
        //用绑定界面
        else
        {
            goNodeFirstInstall.SetActive(false);
            goNodeBinding.SetActive(true);
            goNodeSnsUser.SetActive(false);
            Invoke("playPlayerInfoAnim2", 1.0f);

            // Unlike the social branch, the card's position is not set here. It stays where it was
            // until playPlayerInfoAnim2 snaps it to (880, -160) at 1 s.
            loginPlayerInfo.SetPlayer(accountData.GetUserInfo(), false);
            loginPlayerInfo.SetStageInfo(accountData.Star, accountData.Rainbow, accountData.Wing);
            loginPlayerInfo.SetIsShow(true);
        }
    }

    private void playNodeFirstInstallAnim()
    {
        if (goNodeFirstInstallAnim == null)
        {
            return;
        }
        // Starts 480 units below its resting spot and bounces up to local zero over 0.8 s.
        goNodeFirstInstallAnim.transform.localPosition = new Vector3(0, -480, 0);
        Vector3 toPos = Vector3.zero;
        iTween.MoveTo(goNodeFirstInstallAnim, iTween.Hash("position", toPos, "islocal", true, "time", 0.8f, "easetype", iTween.EaseType.easeOutBounce));
    }

    void showGoNodeUserInfo()
    {
        goNodeSnsUser.SetActive(true);
    }

    void playPlayerInfoAnim1()
    {
        Vector3 startPos = new Vector3(880, -425, 0);
        Vector3 endPos = new Vector3(0, -425, 0);

        doPlayPlayerInfoAnim(startPos, endPos);
    }

    /// <summary>
    /// Shared by both card slides. It snaps the card to startPos, then tweens it in local space to
    /// endPos over 0.8 s with a bounce. In both callers only x changes, from 880 to 0.
    /// </summary>
    void doPlayPlayerInfoAnim(Vector3 startPos, Vector3 endPos)
    {
        if (loginPlayerInfo == null)
        {
            return;
        }
        GameObject goPlayerInfo = loginPlayerInfo.gameObject;
        goPlayerInfo.transform.localPosition = startPos;
        iTween.MoveTo(goPlayerInfo, iTween.Hash("position", endPos, "islocal", true, "time", 0.8f, "easetype", iTween.EaseType.easeOutBounce));
    }

    void playPlayerInfoAnim2()
    {
        Vector3 startPos = new Vector3(880, -160, 0);
        Vector3 endPos = new Vector3(0, -160, 0);

        doPlayPlayerInfoAnim(startPos, endPos);
    }

    // 当用户不存在时，创建DlgChangePlayerInfo
    public void ShowCreateUserDialog(string userId, SetUserInfoHandler cb)
    {
        // Hides the waiting mask first, so the dialog is not left behind the mask raised when
        // tourist login started.
        UIWaitingMask.Intance().Hide();

        GameObject go = NGUITools.AddChild(gameObject, goDlgChangePlayerInfo);
        go.transform.localPosition = new Vector3(0, 0, -1000);
        DialogChangePlayerInfo dlg = go.GetComponent<DialogChangePlayerInfo>();
        dlg.Show(cb, userId);
    }

    public void EnterGame()
    {
        TALVOZOSceneManager.SharedSceneManager().PushPlayerMapScene();
    }

    public void ShowDialogError(string tittle, string body)
    {

    }

    // button callback
    public void OnBtnLoginClick(GameObject go)
    {
        // Only the tourist path raises the waiting mask; the Weibo and Wechat buttons go straight
        // to the loading animation.
        UIWaitingMask.Intance().Show();

        // touristLogin is passed as the loading animation's callback, so the login work is driven
        // from UILoading rather than run here.
        UILoading.sharedIntance().PlayShowAnim(touristLogin, true);
    }

    /// <summary>
    /// HasUserInfo is read only after InitGamedata, so the choice of flow uses freshly initialised
    /// data. weiboLogin and wechatLogin repeat the same sequence.
    /// </summary>
    void touristLogin()
    {
        ShareContentWrapper.Instance().Init();

        TALVOZOConfigManager.sharedConfigManager().Init();

        GameDataManager.Instance().InitGamedata();

        // init
        bool hasUserInfo = GameDataManager.Instance().AccountData.HasUserInfo();
        LoginBase login;

        if (hasUserInfo)
        {
            login = new TouristLogin(this);
        }
        else
        {
            login = new TouristFirstTimeLogin(this);
        }

        login.Login();
    }

    public void OnBtnWeiboLoginClick()
    {
        UILoading.sharedIntance().PlayShowAnim(weiboLogin, true);
    }

    void weiboLogin()
    {
        ShareContentWrapper.Instance().Init();

        TALVOZOConfigManager.sharedConfigManager().Init();

        GameDataManager.Instance().InitGamedata();

        // init
        bool hasUserInfo = GameDataManager.Instance().AccountData.HasUserInfo();
        LoginBase login;

        // WeiboLogin reuses the stored token while it is still valid. WeiboFirstTimeLogin always
        // authorises afresh after SDK init.
        if (hasUserInfo)
        {
            login = new WeiboLogin(this);
        }
        else
        {
            login = new WeiboFirstTimeLogin(this);
        }

        login.Login();
    }

    public void OnBtnWechatLogin()
    {
        UILoading.sharedIntance().PlayShowAnim(wechatLogin, true);
    }

    void wechatLogin()
    {
        ShareContentWrapper.Instance().Init();

        TALVOZOConfigManager.sharedConfigManager().Init();

        GameDataManager.Instance().InitGamedata();

        // init
        bool hasUserInfo = GameDataManager.Instance().AccountData.HasUserInfo();
        LoginBase login;

        // Stored user info selects WechatLogin; otherwise WechatFirstTimeLogin is used.
        if (hasUserInfo)
        {
            login = new WechatLogin(this);
        }
        else
        {
            login = new WechatFirstTimeLogin(this);
        }

        login.Login();
    }

    /// <summary>
    /// Resumes a stored social account from the tap-anywhere screen, choosing the flow by the
    /// stored platform. The loading animation gets no callback, so the login starts right here
    /// after data is re-initialised. With no stored user nothing starts, and an unknown platform is
    /// only logged.
    /// </summary>
    public void OnBtnTouchScreenClick(GameObject go)
    {
        UILoading.sharedIntance().PlayShowAnim(null, true);

        ShareContentWrapper.Instance().Init();

        TALVOZOConfigManager.sharedConfigManager().Init();

        GameDataManager.Instance().InitGamedata();

        UserInfo userInfo = GameDataManager.Instance().AccountData.GetUserInfo();
        if (userInfo != null)
        {
            if (userInfo.Platform == SNSPlatform.SinaWeibo)
            {
                // Going through WeiboLogin means a stored, unexpired token is reused instead of
                // re-authorising.
                new WeiboLogin(this).Login();
            }
            else if (userInfo.Platform == SNSPlatform.Wechat)
            {
                new WechatLogin(this).Login();
            }
            else
            {
                TTPLogger.Log("Error Platform: " + userInfo.Platform);
            }
        }

    }

    /// <summary>
    /// Binding runs without the loading animation or waiting mask, after the same share, config and
    /// game-data initialisation as the login buttons.
    /// </summary>
    public void OnBtnBindingWeibo()
    {
        ShareContentWrapper.Instance().Init();

        TALVOZOConfigManager.sharedConfigManager().Init();

        GameDataManager.Instance().InitGamedata();

        new WeiboBinding(this).Login();
    }

    public void OnBtnBindingWechat()
    {
        ShareContentWrapper.Instance().Init();

        TALVOZOConfigManager.sharedConfigManager().Init();

        GameDataManager.Instance().InitGamedata();

        new WechatBinding(this).Login();
    }

    /// <summary>
    /// Each call adds a new dialog instance under this scene. The two choice callbacks are passed
    /// through unchanged, so the caller decides what keeping local or server data means.
    /// </summary>
    public void ShowDataChooseDialog(string tittle, string body, UserInfo localUser, UserInfo serverUser,
        commonCallback cbChooseLocal, commonCallback cbChooseServer)
    {
        GameObject newGo = NGUITools.AddChild(gameObject, prefabDlgDataChoose);
        newGo.transform.localPosition = new Vector3(0, 0, -2000);
        DialogBindingDataChoose dlg = newGo.GetComponent<DialogBindingDataChoose>();
        dlg.Show(tittle, body, localUser, serverUser, cbChooseLocal, cbChooseServer);
    }

    // debug
    void initDebug()
    {
        // Reset on every scene entry, so all eleven taps must happen within one visit.
        _fakeButtonForDebugClickCcount = 0;
        goNodeDebug.SetActive(false);
    }

    public void OnFakeButtonForDebugClick()
    {
        _fakeButtonForDebugClickCcount++;
        // Greater than 10 means the eleventh tap unlocks debug, and every tap after that sets the
        // same state again.
        if (_fakeButtonForDebugClickCcount > 10)
        {
            // The flag is static on TALVOZODefine, so it outlives this scene controller.
            TALVOZODefine.isDebugMode = true;
            goNodeDebug.SetActive(true);
            if (goKGFDebug != null)
            {
                goKGFDebug.SetActive(true);
            }
        }
    }


    // not use
    void cbWeiboInitForBindingDone()
    {
        Debug.Log("cbWeiboInitForBindingDone()");
        WeiboWrapper.Instance().Login(cbWeiboAuthForBindingDone);
    }

    void cbWeiboAuthForBindingDone(ISNSResult result)
    {
        Debug.Log("cbWeiboAuthForBindingDone()");

        if (result.IsSuccess)
        {
            UIWaitingMask.Intance().Show();
            UILoading.sharedIntance().PlayShowAnim(initDataNoPlatformForBinding, true);
        }
        else
        {
            Debug.LogError("Weibo Loing Error: " + result.strErr);
        }
    }

    void initDataNoPlatformForBinding()
    {
        Debug.Log("initDataNoPlatformForBinding()");
        TALVOZOConfigManager.sharedConfigManager().Init();
    }

    void cbLoginForBindingDone()
    {
        Debug.Log("cbLoginForBindingDone()");

        GameDataManager.Instance().BindingWeibo(bindingWeiboSuccess, bindingWeiboDataChoose);
    }

    private void bindingWeiboSuccess()
    {
        Debug.Log("bindingWeiboSuccess()");

        TALVOZOSceneManager.SharedSceneManager().PushPlayerMapScene();
    }

    private void bindingWeiboDataChoose(BindingSNSResult result)
    {
        Debug.Log("bindingWeiboDataChoose()");

        UserInfo localUser = GameDataManager.Instance().AccountData.GetUserInfo();
        localUser.StarCount = localUser.StarCount;
        localUser.RainbowCount = localUser.RainbowCount;
        localUser.WingCount = localUser.WingCount;

        UserInfo weiboUser = new UserInfo();
        weiboUser.Platform = SNSPlatform.SinaWeibo;
        weiboUser.AvatarType = AvatarType.HTTP;
        weiboUser.AvatarData = string.Empty;
        weiboUser.Name = string.Empty;
        weiboUser.StarCount = result.Star;
        weiboUser.RainbowCount = result.Rainbow;
        weiboUser.WingCount = result.Wing;

        GameObject newGo = NGUITools.AddChild(gameObject, prefabDlgDataChoose);
        newGo.transform.localPosition = new Vector3(0, 0, -2000);
        DialogBindingDataChoose dlg = newGo.GetComponent<DialogBindingDataChoose>();
        dlg.Show(localUser, weiboUser, bindingWeiboDataChooseLocal, bindingWeiboDataChooseWeibo);
    }

    private void bindingWeiboDataChooseLocal()
    {
        Debug.Log("bindingWeiboDataChooseLocal");

        string bindingId = string.Empty;
        string bindingName = string.Empty;

        TALVOZOServer.SharedServer().SetCoverData(SNSPlatform.SinaWeibo, bindingId, bindingName, 1, SetCoverDataLocalDone);
    }

    private void bindingWeiboDataChooseWeibo()
    {
        Debug.Log("bindingWeiboDataChooseWeibo");

        string bindingId = string.Empty;
        string bindingName = string.Empty;

        TALVOZOServer.SharedServer().SetCoverData(SNSPlatform.SinaWeibo, bindingId, bindingName, 2, SetCoverDataWeiboDone);
    }

    void SetCoverDataLocalDone(BasicData result)
    {
        Debug.Log("SetCoverDataDone () " + result.IsSuccess);

        if (result.IsSuccess)
        {

        }
        else
        {
            Debug.LogError("SetCoverData Local Error:" + result.strErr);
        }
    }

    void SetCoverDataWeiboDone(BasicData result)
    {
        Debug.Log("SetCoverDataDone () " + result.IsSuccess);

        if (result.IsSuccess)
        {

        }
        else
        {
            Debug.LogError("SetCoverData Weibo Error:" + result.strErr);
        }
    }

    void initDataNoPlatform()
    {
        TALVOZOConfigManager.sharedConfigManager().Init();
    }

    void cbLoginDone()
    {
        UIWaitingMask.Intance().Hide();
    }

    void cbSetPlayerInfoDone()
    {
        TALVOZOSceneManager.SharedSceneManager().PushPlayerMapScene();
    }

    void cbWeiboInitDone()
    {
        WeiboWrapper.Instance().Login(cbWeiboAuthDone);
    }

    void cbWeiboAuthDone(ISNSResult result)
    {
        if (result.IsSuccess)
        {
            UIWaitingMask.Intance().Show();
            UILoading.sharedIntance().PlayShowAnim(initDataWeibo, true);
        }
        else
        {
            Debug.LogError("Weibo Loing Error: " + result.strErr);
        }
    }

    void initDataWeibo()
    {
        TALVOZOConfigManager.sharedConfigManager().Init();
    }

    /// <summary>
    /// The first open builds the armature, later opens replay its "play" animation once, and close
    /// only stops it. A failed build leaves _armatureLogo null, so the next open tries to build
    /// again.
    /// </summary>
    void playLogo(bool isOpen)
    {
        if (isOpen)
        {
            // create
            if (_armatureLogo == null)
            {
                _armatureLogo = createLogo();
            }
            // play again
            else
            {
                _armatureLogo.animation.Play("play", 1);
            }
        }
        else
        {
            if (_armatureLogo != null)
            {
                _armatureLogo.animation.Stop();
            }
        }
    }

    DragonBones.UnityArmatureComponent createLogo()
    {
        int scale = 108;
        DragonBones.UnityArmatureComponent armature = DragonBones.UnityFactory.factory.BuildArmatureComponent("logo");

        if (armature == null)
        {
            Debug.LogWarning("Can NOT Find DragonBone logo ");
            return null;
        }

        GameObject goArmature = armature.gameObject;

        // Setting the parent keeps the world position, so the local position is reset afterwards
        // to put the logo at nodeLogo's origin. Scale is applied to x and y only, keeping the
        // armature's own z scale.
        goArmature.transform.parent = nodeLogo.transform;
        goArmature.transform.localPosition = Vector3.zero;
        goArmature.transform.localScale = new Vector3(scale, scale, goArmature.transform.localScale.z);

        armature.sortingLayerName = TALVOZODefine.GameScene01Layer;
        armature.animation.Play("play", 1);

        return armature;
    }

    // for automation test
    void readLauchOption()
    {
        // A missing key returns PlayerPrefs' default value, so the comparison below simply fails.
        string launchOption = PlayerPrefs.GetString("TalvozoLaunchOption");
        Debug.Log("readLauchOption(): TalvozoLaunchOption: " + launchOption);

        if (launchOption == "automation")
        {
        }
    }
}
