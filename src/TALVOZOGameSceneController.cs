/*
 * Runs one play session of a board stage where balls move across a grid. It builds a sprite for
 * every tile in the GameLogic board, sends player moves to GameLogic, and turns each StepResult
 * that comes back into timed animations. A player move goes Step → PlayStepAnimation → moveTile →
 * checkFirstClear → cbBallMoveToDone → stepDone, then autoStep → autoStepDone. If nothing was
 * cleared, it continues with afterStep → playAfterStepAnimation → afterStepDone, which drops new
 * tiles and gives input back. Each phase adds up animation lengths and starts coroutines at those
 * offsets, so later phases read the shared _stepResult and phase flags only after earlier ones
 * finish. Sprites are found again by board coordinate under per-kind parent nodes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TTPGameKit;
using KGFPlatform;
using KGFPlatform.KGFErrorLog;
using KGFPlatform.KGFABTest;
using KGFPlatform.KGFAudio;
using KGFPlatform.KGFCloudFuncs;
using KGFPlatform.KGFCloudKit;
using KGFPlatform.KGFCoreKit;
using KGFPlatform.KGFData;
using KGFPlatform.KGFGameUpdate;
using KGFPlatform.KGFi18n;
using KGFPlatform.KGFNative;
using KGFPlatform.KGFNativeToJS;
using KGFPlatform.KGFSdkAppsflyer;
using KGFPlatform.KGFSdkCp;
using KGFPlatform.KGFSdkGAI;
using KGFPlatform.KGFSDKPluginManager;
using KGFPlatform.KGFSdkPush;
using KGFPlatform.KGFSdkTalkingData;
using KGFPlatform.KGFSDKUnityIAP;
using KGFPlatform.KGFServerClient;
using KGFPlatform.KGFStoreKit;
using KGFPlatform.KGFVersionPatch;
using KGFPlatform.KGFOnlineGifts;
using KGFPlatform.KGFRateUs;
using KGFPlatform.KGFRegionAccess;
using KGFPlatform.KGFReporter;
using KGFPlatform.KGFConfCenter;
using KGFPlatform.KGFLongConnection;
using KGFPlatform.KGFShareKit;
using KGFPlatform.KGFUtils.Settings;


using KGFPlatform.KGFi18n.I18NCore;
using KGFPlatform.KGFi18n.I18NCore.Format;
using KGFPlatform.KGFi18n.I18NCore.PluralRules;
using KGFPlatform.KGFi18n.I18NCore.Symbol;
using KGFPlatform.KGFi18n.Config;
using WuZiLianZhu;



/// <summary>
/// Derives from ttpSceneControllerBase, whose onEnter and onExit hooks start and end the session.
/// Unity calls Awake first, so the helper controllers are set up before onEnter builds the stage.
/// </summary>
public class TALVOZOGameSceneController : ttpSceneControllerBase
{
    #region Public Variables

    /// <summary>
    /// Shows the stage id. For a Branch stage id longer than three digits it shows only the
    /// second-to-last digit, and in Endless it shows the endless config's name. All three cases are
    /// set in initUI.
    /// </summary>
    public UILabel lblLevel;
    /// <summary>
    /// Difficulty caption and its badge sprite. initUI picks the atlas, sprite and localized text
    /// for each difficulty, and hides the caption in Endless mode.
    /// </summary>
    public UILabel lblDifficult;
    public UISprite spDifficultBG;

    //GameObject
    public GameObject goLevelBridge;
    /// <summary>
    /// Pipe sprite whose atlas and sprite name come from BoardSkinManager. It is set in initUI and
    /// set again in resetBoardSkin after a skin change.
    /// </summary>
    public UISprite spConduit;

    /// <summary>
    /// Parent of the board-tile sprites. GetBoardTileSpriteByTile scans its children by coordinate,
    /// and ClearBoard and resetBoardSkin return them to the pool.
    /// </summary>
    public GameObject goNodeTile;
    /// <summary>
    /// The two edge nodes are handed to BoardEdgeCreator, which draws the board outline and the
    /// active-area outline under them.
    /// </summary>
    public GameObject goNodeBoardEdge;
    public GameObject goNodeAvtiveAreaEdge;
    public GameObject goNodeJellyTile;
    /// <summary>
    /// Parent of the ball sprites. GetBallByTile scans it, and GetLocalTouchPos converts touches
    /// into its local space.
    /// </summary>
    public GameObject goNodeBall;
    public GameObject goNodeSpecialTile;
    //特殊炸弹
    public GameObject goNodeSpaceBomb;
    public GameObject goNodeWall;
    public GameObject goNodeCoveredTile;
    public GameObject goNodeLivingTile;
    public GameObject goNodeFloorTile;
    public GameObject goNodeFlytoGoalLayer;
    /// <summary>
    /// Input blocker. SetScreenClickable(false) activates it so it swallows touches, and
    /// SetScreenClickable(true) hides it.
    /// </summary>
    public GameObject goCollider;
    public GameObject goNodeSpaceTile;

    public GameObject goBG;
    /// <summary>
    /// Shared parent for transient effects: the conduit animation before new tiles fall, the
    /// hourglass skin effect, and the goal fly-to animation.
    /// </summary>
    public GameObject goEffectNode;
    /// <summary>
    /// Emptied by ClearBoard together with the board layers.
    /// </summary>
    public GameObject goEffectPathNode;

    //public
    public UIGrid gridNodeItem;
    public UIScrollView scrollViewPanel;
    public AnimNumLabel lblAnimScore;

    /// <summary>
    /// Score panel shown only in Endless stage mode; initUI and doDelayUpdateScore feed it.
    /// </summary>
    public UIEndlessMode uiEndlessMode;
    /// <summary>
    /// Countdown label and its timer frame, active only in TimeLimit mode and updated by
    /// timeLimitModeUpdate.
    /// </summary>
    public UILabel lblTimeReamin;
    public GameObject goUITimer;
    public GameObject prefabAtalsNumber;
    public GameObject goNodeGameMenu;

    /// <summary>
    /// Goal panel for non-Endless stages. It plays the intro that starts the game, tracks the clear
    /// goals and plays the completion animation on a win.
    /// </summary>
    public UIStageGoalPanel stageGoalsPanel;
    public GameObject goStageBg;
    public GameObject prefabDialogStageStart;
    public EffectRing effectRing;
    //安全手
    public GameObject goDestinationEffect;
    /// <summary>
    /// A single preview object per kind, reused for every drag. ShowBallDestinationAt rebinds and
    /// places one of them, and HideBallDestination hides them all.
    /// </summary>
    public GameObject goDestinationBall;
    public GameObject goDestinationBomb;
    public GameObject goDestinationStickGrenade;
    /// <summary>
    /// Fade-out marker shown where a drag path stops; showing it can also open the connect guide.
    /// </summary>
    public SpritePathStopAnim pathStopAnim;

    /// <summary>
    /// Objects that follow the finger while a ball or stick grenade is dragged; ShowDragTile places
    /// them.
    /// </summary>
    public GameObject goDragBall;
    public GameObject goDragStickGrenade;

    public GameObject prefabAnimSuccess;
    public GameObject prefabCombo;

    /// <summary>
    /// End-of-game overlay. showEndMask opens it on a win and ClearBoard hides it.
    /// </summary>
    public GameObject goEndMask;
    public GameObject prefabAnimFail;

    /// <summary>
    /// Result dialog prefabs, created at PlayerMapDefine.DIALOG_ZPOS under this object.
    /// </summary>
    public GameObject prefabDialogGameWin;
    public GameObject prefabDialogBranchWin;
    public GameObject prefabDialogGameLose;
    public GameObject prefabDialogEndlessModeFinish;

    /// <summary>
    /// Horizontal and vertical guide lines that cross at the touch point while dragging.
    /// </summary>
    public GameObject goDragAssistAxisX;
    public GameObject goDragAssistAxisY;
    /// <summary>
    /// Shows the next three tiles and provides goFirePos, the world position new tiles fall from.
    /// </summary>
    public UINextTileManager uiNextTileManager;
    public WuZiLianZhu.InGameMenu InGameMenu;

    /// <summary>
    /// Helper controllers. Awake hands each of them this controller; the stage log manager is
    /// created there instead.
    /// </summary>
    public BoardSpriteAnimManager _boardAnimMgr;
    public TALVOZOGameToolsController _gameTools;
    public TALVOZOGameSkillController _gameSkill;
    public PlayerStageLogManager _stageLogMgr;
    #endregion

    #region Private Variables

    /// <summary>
    /// Config of the running stage, set in doStartNewGame. Its mode, star thresholds, time limit,
    /// skill charge and id are read throughout the session.
    /// </summary>
    WuZiLianZhu.StageConfig _stagecofig;

    /// <summary>
    /// Board rules and state, replaced with a fresh instance for each new game in doStartNewGame.
    /// </summary>
    WuZiLianZhu.GameLogic _gameLogic;
    /// <summary>
    /// Latest result from GameLogic, overwritten by every player step, auto step, after step and
    /// wind step, and by SetStepResult. The delayed phases read this field when they fire, so it
    /// holds whichever phase ran last.
    /// </summary>
    WuZiLianZhu.StepResult _stepResult;

    /// <summary>
    /// When true, newGameStepDone and autoStepDone drop no new tiles and only give input back. Set
    /// by doStartGame and SetFreezeNewBall, and cleared at the end of each of those phases and in
    /// useSkillInLose.
    /// </summary>
    bool _isFreezeNewBall;
    /// <summary>
    /// Reset to true for each new game. checkFirstClear turns it off the first time a move clears
    /// balls on Normal stage 1, so the first-clear guide opens at most once per game.
    /// </summary>
    bool _firstClear = true;
    /// <summary>
    /// Marks clears caused by a skill. These clears do not charge the skill bar and are reported to
    /// achievements as skill clears. It is reset at the end of each new-tile decision.
    /// </summary>
    bool _isSkillClear;
    /// <summary>
    /// Stopper flag. When an auto step would drop new tiles while it is set, the drop is skipped
    /// once, the stopper removal animation plays, the flag clears and input returns.
    /// </summary>
    bool _blockNextBall;

    /// <summary>
    /// Set when a phase cleared balls or started a chained wind clear. In that case the next
    /// decision hands control to the player instead of dropping new tiles.
    /// </summary>
    bool _isClearAnyBall;

    /// <summary>
    /// Stage id passed to onEnter. It keys the config lookup, guides, the stopper stage, the skill
    /// unlock and the level label.
    /// </summary>
    int _stageId;
    /// <summary>
    /// Copied from GameDataManager's selected difficulty in initScene. It picks the config source,
    /// label style and record flags.
    /// </summary>
    TALVOZOStageDifficulty _stageDifficulty = TALVOZOStageDifficulty.Normal;

    /// <summary>
    /// Seconds each new tile takes to fall from the fire position. playAfterStepAnimation also uses
    /// it as the base time before wind, clears and the new-ball guide.
    /// </summary>
    private const float NewBallFlyToBoardDuration = 0.4f;

    //游戏积分
    int _gameScore = 0;

    #endregion

    #region Public Variables
    /// <summary>
    /// Input handler built in initScene. Its press and drag methods become the callbacks of every
    /// sprite created here, so it must exist before CreateBoard runs.
    /// </summary>
    [HideInInspector]
    public TALVOZOGameOperation _gameOperation;
    [HideInInspector]
    private GameSceneFactory _gsFactory;
    /// <summary>
    /// Draws the board edges. It is replaced on each CreateBoard and resetBoardSkin, and ClearBoard
    /// uses it to remove them.
    /// </summary>
    private BoardEdgeCreator _edgeCreator;
    /// <summary>
    /// Taken from this same GameObject in Awake. It draws the move preview path and clears it.
    /// </summary>
    private MovePathMangager _movePathManager;

    #endregion 

    #region Logic

    #region De(Constructor) MonoBehaviour Function

    /// <summary>
    /// Runs before onEnter, so the tools, skill and animation helpers are bound before any stage is
    /// built. The animation manager is set up again in doStartNewGame for each game.
    /// </summary>
    void Awake ()
    {
        // MovePathMangager must sit on this same GameObject. Otherwise GetComponent returns null
        // and PreStep and Step throw when they use it.
        _movePathManager = gameObject.GetComponent<MovePathMangager>();
        _gameTools.Init(this);
        _gameSkill.Init(this);
        _boardAnimMgr.Init(this);
        _stageLogMgr = new PlayerStageLogManager();
    }

    /// <summary>
    /// para is the stage id. The whole scene is built before the loading screen starts hiding, and
    /// gameLoadingDone runs when that hide animation ends.
    /// </summary>
    public override void onEnter(int para)
    {
        base.onEnter(para);

        initScene(para);
        UILoading.sharedIntance().PlayHideAnim(gameLoadingDone);
        TTPLogger.Log("loadingDone");

    }

    //----------------------------------------------
    /// <summary>
    /// call it when GameScene disapper
    /// </summary>
    public override void onExit()
    {
        // Sprites go back to the pool and the skill power and goals are cleared before the base
        // class exit runs.
        clearScene();

        base.onExit();
    }

    void clearScene()
    {
        ClearBoard();
        _gameSkill.ClearPower();
        stageGoalsPanel.ClearGoal();

    }

    /// <summary>
    /// Pops through a coroutine so the pop happens on a later frame, after the caller has finished.
    /// RestartGame, for example, writes its log after calling this.
    /// </summary>
    private void popScene()
    {
        StartCoroutine(doPopScene());
    }

    IEnumerator doPopScene()
    {
        // Yielding a plain value makes Unity resume the coroutine on the next frame.
        yield return 1;
        TALVOZOSceneManager.SharedSceneManager().PopGameScene();
    }

    #endregion De(Constructor) MonoBehaviour Function

    #region Public Function

    //--------------------------------
    private void initScene(int stageId)
    {
        // The order matters. The id, difficulty and start log come first because getStageCofig and
        // doStartNewGame read them, and initUI runs last because it needs the config and GameLogic
        // that doStartNewGame creates.
        _stageId = stageId;

        // Difficulty comes from the player's selection in GameDataManager, not from onEnter's
        // argument.
        _stageDifficulty = GameDataManager.Instance().SelectedStageDifficult;

        _stageLogMgr.SetStageStartLog(_stageId,_stageDifficulty);

        _gsFactory = new GameSceneFactory();
        // Must be built before doStartNewGame, whose CreateBoard wires every sprite's callbacks to
        // this object.
        _gameOperation = (new TALVOZOGameOperation()).Init(this);
        StageConfig cfg = getStageCofig();
        doStartNewGame(cfg);
        initUI();
    }

    /// <summary>
    /// Styles the header from the difficulty, then lays out the panels from the stage mode. Each
    /// text difficulty uses the same -76 offset and shows the level bridge. Endless uses a -85
    /// offset, an icon sprite fixed at 80x80, the endless config's name as the label, and hides the
    /// bridge.
    /// </summary>
    void initUI()
    {
        lblLevel.text = _stageId.ToString();

        if (_stageDifficulty == TALVOZOStageDifficulty.Normal)
        {
            goStageBg.transform.localPosition = new Vector3(goStageBg.transform.localPosition.x, -76f, 0f);
            spDifficultBG.atlas = TALVOZOSpriteFactory.sharedPrefabManager().UIAtlasElement;
            lblDifficult.gameObject.SetActive(true);
            spDifficultBG.spriteName = "NormalLabelBG";
            spDifficultBG.MakePixelPerfect();
            lblDifficult.text = LocalTextManager.SharedTextManager().GetText(Comment.TALVOZO_UI_Diff_1);
            goLevelBridge.SetActive(true);
        }
        else if (_stageDifficulty == TALVOZOStageDifficulty.Hard)
        {
            goStageBg.transform.localPosition = new Vector3(goStageBg.transform.localPosition.x, -76f, 0f);
            spDifficultBG.atlas = TALVOZOSpriteFactory.sharedPrefabManager().UIAtlasElement;
            lblDifficult.gameObject.SetActive(true);
            spDifficultBG.spriteName = "HardLabelBG";
            spDifficultBG.MakePixelPerfect();
            lblDifficult.text = LocalTextManager.SharedTextManager().GetText(Comment.TALVOZO_UI_Diff_2);

            goLevelBridge.SetActive(true);
        }
        else if (_stageDifficulty == TALVOZOStageDifficulty.SuperStar)
        {
            goStageBg.transform.localPosition = new Vector3(goStageBg.transform.localPosition.x, -76f, 0f);
            spDifficultBG.atlas = TALVOZOSpriteFactory.sharedPrefabManager().UIAtlasElement;
            lblDifficult.gameObject.SetActive(true);
            spDifficultBG.spriteName = "SuperStarLabelBG";
            spDifficultBG.MakePixelPerfect();
            lblDifficult.text = LocalTextManager.SharedTextManager().GetText(Comment.TALVOZO_UI_Diff_3);

            goLevelBridge.SetActive(true);
        }
        else if (_stageDifficulty == TALVOZOStageDifficulty.Branch)
        {
            goStageBg.transform.localPosition = new Vector3(goStageBg.transform.localPosition.x, -76f, 0f);
            spDifficultBG.atlas = TALVOZOSpriteFactory.sharedPrefabManager().UIAtlasElement;
            lblDifficult.gameObject.SetActive(true);
            spDifficultBG.spriteName = "BranchLabelBG";
            spDifficultBG.MakePixelPerfect();
            lblDifficult.text = LocalTextManager.SharedTextManager().GetText(Comment.TALVOZO_UI_Diff_5);
            string stageNum = _stageId.ToString();

            goLevelBridge.SetActive(true);

            // A Branch id longer than three digits shows only its second-to-last digit. Example:
            // stage 1021 has length 4, so Substring(2, 1) gives "2". Shorter ids keep the full id
            // set above.
            if (stageNum.Length > 3)
            {
                lblLevel.text = stageNum.Substring(stageNum.Length - 2, 1);
            }

        }
        else if (_stageDifficulty == TALVOZOStageDifficulty.Endless)
        {
            goStageBg.transform.localPosition = new Vector3(goStageBg.transform.localPosition.x, -85f, 0f);
            EndlessConfig endlessCfg = WuZiLianZhu.TALVOZOConfigManager.sharedConfigManager().GetEndlessConfigByStageId(_stageId);
            spDifficultBG.atlas = TALVOZOSpriteFactory.sharedPrefabManager().UIAtlasCommon;
            // The icon is looked up as "endlessIcon" plus the stage id, so each endless stage id
            // needs a matching sprite in the common atlas.
            spDifficultBG.spriteName = "endlessIcon" + _stageId;
            spDifficultBG.width = 80;
            spDifficultBG.height = 80;
            lblDifficult.gameObject.SetActive(false);
            lblLevel.text = endlessCfg.Name;

            goLevelBridge.SetActive(false);
        }



        // Shared state after the difficulty branch: menu closed, stopper shown only when this game
        // blocks the next ball, and the endless panel hidden until the mode branch below decides.
        goNodeGameMenu.SetActive(false);
        _boardAnimMgr._spStopper.gameObject.SetActive(GetStopperBlock());
        uiEndlessMode.gameObject.SetActive(false);

        if (effectRing != null)
            effectRing.Hide();

        // Destination previews, drag sprites and guide lines start hidden; they appear only while
        // the player drags.
        HideBallDestination();
        HideDragTile();
        HideDragAssistantAxis();

        spConduit.atlas = BoardSkinManager.Instance().GetBoardAtals();
        spConduit.spriteName = BoardSkinManager.Instance().GetPipeSpriteName();

        // Panel layout follows the stage mode rather than the difficulty. Endless shows the score
        // panel instead of goals, TimeLimit shows goals plus the countdown, and every other mode
        // shows goals only.
        if (_stagecofig.stageMode == TALVOZOStageMode.Endless)
        {
            lblTimeReamin.gameObject.SetActive(false);
            uiEndlessMode.gameObject.SetActive(true);
            // The panel gets the same GameLogic instance that doStartNewGame just created, so it
            // can read the live score.
            uiEndlessMode.Init(_stagecofig, _gameLogic);
            stageGoalsPanel.HideTopMission();

            goUITimer.SetActive(false);
        }
        else if (_stagecofig.stageMode == TALVOZOStageMode.TimeLimit)
        {
            stageGoalsPanel.ShowTopMission();
            uiEndlessMode.gameObject.SetActive(false);
            lblTimeReamin.gameObject.SetActive(true);
            goUITimer.SetActive(true);
        }
        else
        {
            stageGoalsPanel.ShowTopMission();
            uiEndlessMode.gameObject.SetActive(false);
            lblTimeReamin.gameObject.SetActive(false);

            goUITimer.SetActive(false);
        }

    }

    /// <summary>
    /// Endless stages take their config from EndlessMode. Every other difficulty asks the config
    /// manager for this stage id at that difficulty.
    /// </summary>
    WuZiLianZhu.StageConfig getStageCofig()
    {
        StageConfig stageCfg = null;

        if (_stageDifficulty == TALVOZOStageDifficulty.Endless)
        {
            stageCfg = EndlessMode.GetStageConfig(_stageId);
        }
        else
        {
            TALVOZOConfigManager sharedCfgManager = TALVOZOConfigManager.sharedConfigManager();
            stageCfg = sharedCfgManager.getStageConfigEx(_stageId, _stageDifficulty);
        }

        return stageCfg;
    }

    /// <summary>
    /// Starts a game from cfg: a fresh GameLogic, reset per-game flags, board sprites, tool list
    /// and skill state. The sprites are built while the loading screen still covers the scene.
    /// </summary>
    void doStartNewGame(StageConfig cfg)
    {

        _stagecofig = cfg;
        _gameLogic = (new GameLogic()).initWithConfig(_stagecofig);

        _firstClear = true;
        _isFreezeNewBall = false;
        _isSkillClear = false;
        _isClearAnyBall = false;
        // The stopper applies only to the one designated stage on Normal difficulty.
        // SetStopperBlock can switch it on later during play.
        if (TALVOZODefine.BlockNextBallStage == _stageId && _stageDifficulty == TALVOZOStageDifficulty.Normal)
        {
            _blockNextBall = true;

        }
        else
        {
            _blockNextBall = false;
        }

        // Board sprites are created here and then collapsed by HideAllSprite below. They come back
        // when showSpriteAndDelayStartGame asks the animation manager to extend them.
        CreateBoard();
        _gameTools.CreateItemList();
        if (_stagecofig.stageMode == TALVOZOStageMode.Endless)
        {
            // Endless resets skills with a fixed charge, the unlock-stage id and 3 as the last
            // argument. Other modes pass the stage's own skillCharge, its id and 999.
            _gameSkill.ResetSkill(TALVOZODefine.EndlessSkillCharge, TALVOZODefine.UnLockSkillStage, 3);
        }
        else
        {
            _gameSkill.ResetSkill(cfg.skillCharge, _stageId, 999);
            // On Normal difficulty, the stage where the skill unlocks starts with 8 power already
            // added.
            if (_stageId == TALVOZODefine.UnLockSkillStage && _stageDifficulty == TALVOZOStageDifficulty.Normal)
            {
                _gameSkill.AddPower(8);
            }
        }


        HideAllSprite();
        _boardAnimMgr.Init(this);

        TALVOZOSceneManager.SharedSceneManager().HideWatingMask();
    }

    /// <summary>
    /// Called when the loading overlay has finished hiding. Endless hides the goals panel and
    /// starts at once. Other modes hide the next-tile preview and let the goals panel play its
    /// intro, which calls showSpriteAndDelayStartGame when it ends.
    /// </summary>
    void gameLoadingDone()
    {
        if (_stageDifficulty == TALVOZOStageDifficulty.Endless)
        {
            stageGoalsPanel.gameObject.SetActive(false);

            showSpriteAndDelayStartGame();
        }
        else
        {
            hideNextBalls();
            stageGoalsPanel.Init(_stagecofig, _gameLogic._stageGoal.lstClearGoal, showSpriteAndDelayStartGame);
        }

        // Copies the starting score out of GameLogic so _gameScore and the endless panel agree
        // from the start.
        updateScore();
    }

    /// <summary>
    /// Grows the sprites back and blocks input with the local collider for the 0.45 s before
    /// doStartGame. Invoke finds the method by its name string, so renaming doStartGame means
    /// changing the string too.
    /// </summary>
    void showSpriteAndDelayStartGame()
    {
        _boardAnimMgr.ExtendAllSprite();
        float delay = 0.45f;
        SetScreenClickable(false);
        // The shared screen block is lifted here, while this scene's own collider keeps input
        // blocked until a later phase calls SetScreenClickable(true).
        TALVOZOScreenBlock.sharedBlockManager().SetScreenBlock(false);

        Invoke("doStartGame", delay);
    }

    /// <summary>
    /// called after board initialized
    /// </summary>
    void doStartGame()
    {

        // Tutorial guides are looked up only for Normal stages; a guide id of 0 means the stage
        // has none.
        GameGuideManager guideMng = GameGuideManager.SharedGameGuideManagerManager();
        if (_stageDifficulty == TALVOZOStageDifficulty.Normal)
        {
            int guideID = guideMng.GetGameGuideID(_stageId);
            if (guideID != 0)
            {
                guideMng.BeginNewGuide(guideID);
            }
        }

        if (_stagecofig.stageMode == TALVOZOStageMode.TimeLimit)
        {
            // TimeLimit stages count down from para1Value seconds. timeLimitModeUpdate redraws the
            // label on each tick, and timeLimitModeTimeUp ends the game as a loss.
            GameLogicTimer.sharedGameLogicTimer().StartCountDown(_stagecofig.para1Value, timeLimitModeUpdate, timeLimitModeTimeUp);
        }

        // Stages that generate balls at start go straight to afterStep to drop the first tiles.
        // Otherwise newGameStep resolves the initial board. The freeze flag is set after that call
        // but is read only when the delayed newGameStepDone fires, so the player gets control
        // unless nothing can move.
        if (_stagecofig.isGenerateBallAtStartTime)
        {
            afterStep();
        }
        else
        {
            newGameStep();
            _isFreezeNewBall = true;
            UpdateNextBalls();
        }

    }

    /// <summary>
    /// Debug or cheat path: blocks input, runs the normal win sequence and closes the in-game menu.
    /// </summary>
    public void SkipToWin()
    {
        SetScreenClickable(false);
        stageWin();
        InGameMenu.Hide();
    }

    /// <summary>
    /// Endless quits through the finish dialog, whose callback goes home. Other modes pop straight
    /// home with option 1 and log a Quit with the board's empty-tile count.
    /// </summary>
    public void QuitGame()
    {
        if (_stagecofig.stageMode == TALVOZOStageMode.Endless)
        {
            goNodeGameMenu.SetActive(false);
            showEndlessModeFinishDialog();
        }
        else
        {
            TALVOZOSceneManager.PopGameSceneOption = 1;
            TALVOZOSceneManager.SharedSceneManager().PopGameScene();
            _stageLogMgr.SetStageEndLog(_gameLogic._board.GetEmptyTiles().Count,PlayerStageLogManager.TALVOZOGameEndType.Quit);
        }
    }


    /// <summary>
    /// Option 3 makes the scene manager restart the stage. The pop is deferred a frame, so the
    /// Restart log below is written while _gameLogic still holds this game's board.
    /// </summary>
    public void RestartGame()
    {
        TALVOZOSceneManager.PopGameSceneOption = 3;
        popScene();
        _stageLogMgr.SetStageEndLog(_gameLogic._board.GetEmptyTiles().Count, PlayerStageLogManager.TALVOZOGameEndType.Restart);
       
    }

    //创建这一关固定显示的地块
    public void CreateBoard()
    {
        //创建背景地块
        foreach (BoardTile tile in _gameLogic._board._lstBoardTiles)
        {
            // Invisible tiles get no sprite. Enabled and Occupied tiles differ only in the boolean
            // passed to the factory, and every created tile gets the empty-tile press and drag
            // handlers.
            BoardTileType tileType = tile.GetType();
            SpritePressDelegate pressCallBack = _gameOperation.OnEmptyTilePress;
            SpriteDragDelegate dragCallback = _gameOperation.OnEmptyTileDrag;

            if (tileType == BoardTileType.Invisible)
            {
                continue;
            }
            else if (tileType == BoardTileType.Enabled)
            {
                _gsFactory.CreateBoardTile(goNodeTile, tile, true, pressCallBack, dragCallback);
            }
            else if (tileType == BoardTileType.Occupied)
            {
                _gsFactory.CreateBoardTile(goNodeTile, tile, false, pressCallBack, dragCallback);
            }
        }

        //创建别的Sprite

        //生成墙
        foreach (WallTile wall in _gameLogic._board._lstWallTiles)
        {
            createWalllSprite(wall);
        }

        //生成球
        foreach (BallTile newTile in _gameLogic._board._lstBalls)
        {
            createBallSprite(newTile);
        }

        //创建果冻格子
        foreach (JellyTile jt in _gameLogic._board._lstJellyTiles)
        {
            _gsFactory.CreateJellyTile(goNodeJellyTile, jt);
        }

        //创建各个特殊格子
        foreach (SpecialTile st in _gameLogic._board._lstSpecialTiles)
        {
            // Each special kind goes to its own creator. Space bombs live under goNodeSpaceBomb
            // and windmills under the floor node, while the rest go under goNodeSpecialTile, which
            // is why the special-tile lookups scan two parents.
            if (st.IsBomb())
            {
                GameObject objBomb = CreateBomb(st);


            }
            //创建黑洞炸弹
            else if (st.IsSpaceBomb())
            {
                _gsFactory.CreateSpaceBomb(goNodeSpaceBomb, st);
            }
            else if (st.IsStickGrenade())
            {
                // Grenades placed at board build pass false so the mix effect does not play;
                // grenades generated by clears pass true.
                GameObject objStickGrenade = createStickGrenade(st, false);
            }
            else if (st.IsInkBottle())
            {
                GameObject objInkBottle = createInkBottle(st);
            }
            else if (st.IsInk())
            {
                GameObject objInk = createInk(st);
            }
            else if (st.IsWindmill())//新建风车动画
            {
                _gsFactory.CreateWindmill(goNodeFloorTile, st);
            }
            else if(st.IsBox())
            {
                GameObject box = createBox(st);
            }

        }

        foreach (CoveredTile ct in _gameLogic._board._lstCoveredTile)
        {
            GameObject ctObiect = createCoverdTile(ct);
        }

        foreach (LivingTile lt in _gameLogic._board._lstLivingTile)
        {
            GameObject ltObjcet = createlivingTile(lt);
        }

        foreach (FloorTile ft in _gameLogic._board._lstFloorTile)
        {
            //通过传送带子类型的枚举创建什么类型的传送带动画
            _gsFactory.CreateConveyor(goNodeFloorTile, ft);
        }
        
        // Only ClapBoard and Gateway space tiles get sprites; other space-tile subtypes are
        // skipped.
        foreach(SpaceTile spt in _gameLogic._board._lstSpaceTile)
        {
            if(spt.GetSpaceTileType() == SpaceTileType.ClapBoard)
            {
                _gsFactory.CreateClapBoard(goNodeSpaceTile,spt);
            }
            else if(spt.GetSpaceTileType() == SpaceTileType.Gateway)
            {
                _gsFactory.CreateGateway(goNodeSpaceTile,spt);
            }
        }

        // A new edge creator is built for each board, drawing both the board edge and the
        // active-area edge from the board's layout.
        _edgeCreator = new BoardEdgeCreator();
        _edgeCreator.Init(_gameLogic._board, goNodeBoardEdge,goNodeAvtiveAreaEdge);

    }

    /// <summary>
    /// Returns the sprites under every listed board node to the object pool and resets the
    /// overlays, so a following CreateBoard starts from empty parents. The edges are removed
    /// through the edge creator rather than the pool.
    /// </summary>
    public void ClearBoard()
    {
        ObjectPoolManager.DestroyChildPooled(goNodeTile);
        ObjectPoolManager.DestroyChildPooled(goNodeWall);
        ObjectPoolManager.DestroyChildPooled(goNodeBall);
        ObjectPoolManager.DestroyChildPooled(goNodeJellyTile);
        ObjectPoolManager.DestroyChildPooled(goNodeSpecialTile);
        ObjectPoolManager.DestroyChildPooled(goNodeSpaceBomb);
        ObjectPoolManager.DestroyChildPooled(goNodeCoveredTile);
        ObjectPoolManager.DestroyChildPooled(goNodeLivingTile);
        ObjectPoolManager.DestroyChildPooled(goNodeFloorTile);
        ObjectPoolManager.DestroyChildPooled(goEffectPathNode);
        ObjectPoolManager.DestroyChildPooled(goNodeSpaceTile);
        // Input is turned back on and the end mask hidden, so a rebuilt board starts interactive.
        SetScreenClickable(true);
        goEndMask.SetActive(false);

        hideNextBalls();

        _gameOperation.CancelSelectTool(null);

        if (_edgeCreator != null)
            _edgeCreator.ClearNode();
    }
  

    /// <summary>
    /// The create* helpers differ only in the parent node and which _gameOperation handlers the
    /// sprite gets. Balls get the movable-tile handlers, stick grenades their own, and the other
    /// kinds the common-tile handlers.
    /// </summary>
    private GameObject createWalllSprite(WallTile wall)
    {
        SpritePressDelegate pressCallBack = _gameOperation.OnCommonTilePress;
        SpriteDragDelegate dragCallback = _gameOperation.OnCommonTileDrag;
        return _gsFactory.CreateWalllSprite(goNodeWall, wall, pressCallBack, dragCallback);
    }

    private GameObject createBallSprite(BallTile ball)
    {
        SpritePressDelegate pressCallBack = _gameOperation.OnMovableTilePress;
        SpriteDragDelegate dragCallback = _gameOperation.OnMovableTileDrag;
        return _gsFactory.CreateBallSprite(goNodeBall, ball, pressCallBack, dragCallback);
    }

    private GameObject createlivingTile(LivingTile lt)
    {
        SpritePressDelegate pressCallBack = _gameOperation.OnCommonTilePress;
        SpriteDragDelegate dragCallback = _gameOperation.OnCommonTileDrag;
        return _gsFactory.CreatelivingTile(goNodeLivingTile, lt, pressCallBack, dragCallback);
    }

    private GameObject createInk(WuZiLianZhu.SpecialTile ink)
    {
        SpritePressDelegate pressCallBack = _gameOperation.OnCommonTilePress;
        SpriteDragDelegate dragCallback = _gameOperation.OnCommonTileDrag;
        return _gsFactory.CreateInk(goNodeSpecialTile, ink, pressCallBack, dragCallback);
    }

      
    /// <summary>
    /// Bombs are parented to goNodeSpecialTile with the common-tile handlers. It is also used by
    /// delayGenerateNewBomb, createNewGenBallAndFlyToBoard and ClearAndChangeEachOther.
    /// </summary>
    public GameObject CreateBomb(WuZiLianZhu.SpecialTile bombTile)
    {
        SpritePressDelegate pressCallBack = _gameOperation.OnCommonTilePress;
        SpriteDragDelegate dragCallback = _gameOperation.OnCommonTileDrag;
        return _gsFactory.CreateBomb(goNodeSpecialTile, bombTile, pressCallBack, dragCallback);
    }

    /// <summary>
    /// Every grenade sprite is passed to the animation manager's MixGrenade, and isPlayEffect
    /// decides whether the effect plays.
    /// </summary>
    private GameObject createStickGrenade(WuZiLianZhu.SpecialTile stickGrenade, bool isPlayEffect = true)
    {
        SpritePressDelegate pressCallBack = _gameOperation.OnStickGrenadePress;
        SpriteDragDelegate dragCallback = _gameOperation.OnStickGrenadeDrag;

        GameObject go = _gsFactory.CreateStickGrenade(goNodeSpecialTile, stickGrenade, pressCallBack, dragCallback);

        SpriteStickGrenade sp = go.GetComponent<SpriteStickGrenade>();
        _boardAnimMgr.MixGrenade(sp, isPlayEffect);

        return go;
    }

    private GameObject createCoverdTile(WuZiLianZhu.CoveredTile ct)
    {
        SpritePressDelegate pressCallBack = _gameOperation.OnCommonTilePress;
        SpriteDragDelegate dragCallback = _gameOperation.OnCommonTileDrag;
        return _gsFactory.CreateCoverdTile(goNodeCoveredTile, ct, pressCallBack, dragCallback);
    }

    private GameObject createInkBottle(WuZiLianZhu.SpecialTile inkBottle)
    {
        SpritePressDelegate pressCallBack = _gameOperation.OnCommonTilePress;
        SpriteDragDelegate dragCallback = _gameOperation.OnCommonTileDrag;
        return _gsFactory.CreateInkBottle(goNodeSpecialTile, inkBottle, pressCallBack, dragCallback);
    }

    private GameObject createBox(WuZiLianZhu.SpecialTile box)
    {
        SpritePressDelegate pressCallBack = _gameOperation.OnCommonTilePress;
        SpriteDragDelegate dragCallback = _gameOperation.OnCommonTileDrag;
        return _gsFactory.CreateBox(goNodeSpecialTile, box, pressCallBack, dragCallback);
    }

    /// <summary>
    /// Linear scan of the wall node comparing coordinates only; it returns the first match or null.
    /// Every child must carry SpriteWall, because GetComponent's result is used without a null
    /// check.
    /// </summary>
    public GameObject GetWallByTile(WuZiLianZhu.TileBase tb)
    {
        foreach (Transform child in goNodeWall.transform)
        {
            SpriteWall spWall = child.gameObject.GetComponent<SpriteWall>();
            TileBase lookingWall = spWall.GetTile();
            if (lookingWall.IsCoordEqualTo(tb))
            {
                return child.gameObject;
            }
        }

        return null;
    }

    /// <summary>
    /// Matches both coordinate and living type, so living tiles of different types on the same cell
    /// are told apart.
    /// </summary>
    public GameObject GetLivingTileSprite(WuZiLianZhu.LivingTile lt)
    {
        foreach (Transform child in goNodeLivingTile.transform)
        {
            SpriteLiving spLivingTile = child.gameObject.GetComponent<SpriteLiving>();

            LivingTile lookingTile = spLivingTile.GetLivingTile();

            if (lookingTile.IsCoordEqualTo(lt) && lookingTile.GetLivingType() == lt.GetLivingType())
            {
                return child.gameObject;
            }
        }

        return null;
    }

    /// <summary>
    /// Matches coordinate and covered-tile type. A child without SpriteCoveredTile stops the scan
    /// with a log line, and the method then returns null.
    /// </summary>
    public GameObject GetCoveredTileSprite(WuZiLianZhu.CoveredTile ct)
    {
        List<GameObject> lstCloudSprite = new List<GameObject>();

        foreach (Transform child in goNodeCoveredTile.transform)
        {
            SpriteCoveredTile spCT = child.gameObject.GetComponent<SpriteCoveredTile>();
            if (spCT == null)
            {
                TTPLogger.Log("SpriteCoveredTile == null");
                break;
            }

            CoveredTile lookingCT = spCT.GetCoveredTile();
            if (lookingCT.IsCoordEqualTo(ct) && lookingCT.GetType() == ct.GetType())
            {
                return child.gameObject;
            }
        }

        return null;
    }

    /// <summary>
    /// Invisible board tiles have no sprite, so passing one returns null; ActiveMoveArea checks for
    /// that.
    /// </summary>
    public GameObject GetBoardTileSpriteByTile(TileBase tile)
    {
        foreach (Transform child in goNodeTile.transform)
        {
            SpriteTile spTile = child.gameObject.GetComponent<SpriteTile>();
            TileBase looingTile = spTile.GetTile();
            if (looingTile.IsCoordEqualTo(tile))
            {
                return child.gameObject;
            }
        }

        return null;
    }

    /// <summary>
    /// Chooses a branch by the sprite's exact runtime type, so a class derived from one of these
    /// sprite types matches none of the branches. Each branch except the box branch also checks
    /// that st is the same kind, so a bomb and an ink on one cell are not mixed up. Boxes match by
    /// coordinate alone.
    /// </summary>
    public GameObject GetSpecialTileObjectByTile(SpecialTile st)
    {
        foreach (Transform child in goNodeSpecialTile.transform)
        {
            SpriteTile spTile = child.gameObject.GetComponent<SpriteTile>();

            if (spTile.GetType() == typeof(SpriteBomb))
            {
                SpecialTile tile = ((SpriteBomb)spTile).GetBomb();
                if (st.IsBomb() && tile.IsCoordEqualTo(st))
                {
                    return child.gameObject;
                }
            }
            else if (spTile.GetType() == typeof(SpriteStickGrenade))
            {
                SpecialTile tile = ((SpriteStickGrenade)spTile).GetStickGrenade();
                if (st.IsStickGrenade() && tile.IsCoordEqualTo(st))
                {
                    return child.gameObject;
                }
            }
            else if (spTile.GetType() == typeof(SpriteInk))
            {
                SpecialTile tile = ((SpriteInk)spTile).GetInk();
                if (st.IsInk() && tile.IsCoordEqualTo(st))
                {
                    return child.gameObject;
                }
            }
            else if (spTile.GetType() == typeof(SpriteInkBottle))
            {
                SpecialTile tile = ((SpriteInkBottle)spTile).GetInkBottle();
                if (st.IsInkBottle() && tile.IsCoordEqualTo(st))
                {
                    return child.gameObject;
                }
            }
            else if (spTile.GetType() == typeof(SpriteBox))
            {
                SpecialTile tile = ((SpriteBox)spTile).GetBoxTile();
                if (tile.IsCoordEqualTo(st))
                {
                    return child.gameObject;
                }
            }

        }
        //黑洞炸弹出现在另一个nodeTile
        foreach (Transform child in goNodeSpaceBomb.transform)
        {
            SpriteTile spTile = child.gameObject.GetComponent<SpriteTile>();

            if (spTile.GetType() == typeof(SpriteSpaceBomb))
            {
                SpecialTile tile = ((SpriteSpaceBomb)spTile).GetSpaceBomb();

                if (st.IsSpaceBomb() && tile.IsCoordEqualTo(st))
                {
                    return child.gameObject;
                }
            }

        }

        return null;
    }

    /// <summary>
    /// Works like GetSpecialTileObjectByTile, but a sprite matches only when its kind agrees with
    /// the type argument. Any of the three box types selects a SpriteBox at that coordinate.
    /// </summary>
    public GameObject GetSpecialObjectByType(WuZiLianZhu.SpecialTile st, SpecialTileType type)
    {
        foreach (Transform child in goNodeSpecialTile.transform)
        {
            SpriteTile spTile = child.gameObject.GetComponent<SpriteTile>();

            if (spTile.GetType() == typeof(SpriteBomb) && type == SpecialTileType.Bomb)
            {
                SpecialTile tile = ((SpriteBomb)spTile).GetBomb();
                if (st.IsBomb() && tile.IsCoordEqualTo(st))
                {
                    return child.gameObject;
                }
            }
            else if (spTile.GetType() == typeof(SpriteStickGrenade) 
                && type == SpecialTileType.StickGrenade)
            {
                SpecialTile tile = ((SpriteStickGrenade)spTile).GetStickGrenade();
                if (st.IsStickGrenade() && tile.IsCoordEqualTo(st))
                {
                    return child.gameObject;
                }
            }
            else if (spTile.GetType() == typeof(SpriteInk)
                && type == SpecialTileType.Ink)
            {
                SpecialTile tile = ((SpriteInk)spTile).GetInk();
                if (st.IsInk() && tile.IsCoordEqualTo(st))
                {
                    return child.gameObject;
                }
            }
            else if (spTile.GetType() == typeof(SpriteInkBottle)
                && type == SpecialTileType.InkBottle)
            {
                SpecialTile tile = ((SpriteInkBottle)spTile).GetInkBottle();
                if (st.IsInkBottle() && tile.IsCoordEqualTo(st))
                {
                    return child.gameObject;
                }
            }
            else if (spTile.GetType() == typeof(SpriteBox))
            {
                if (type == SpecialTileType.DiamondBox || type == SpecialTileType.GoldenBox || type == SpecialTileType.SilverBox)
                {
                    SpecialTile tile = ((SpriteBox)spTile).GetBoxTile();
                    if (tile.IsCoordEqualTo(st))
                    {
                        return child.gameObject;
                    }
                }
            }
        }
        //黑洞炸弹出现在另一个nodeTile
        foreach (Transform child in goNodeSpaceBomb.transform)
        {
            SpriteTile spTile = child.gameObject.GetComponent<SpriteTile>();

            if (spTile.GetType() == typeof(SpriteSpaceBomb) && type == SpecialTileType.SpaceBomb)
            {
                SpecialTile tile = ((SpriteSpaceBomb)spTile).GetSpaceBomb();

                if (st.IsSpaceBomb() && tile.IsCoordEqualTo(st))
                {
                    return child.gameObject;
                }
            }

        }

        return null;
    }

    /// <summary>
    /// Walks the clear result and every chained bomb result, collecting the non-null covered tiles
    /// so the animation manager refreshes them in one call.
    /// </summary>
    private void updateCoveredTile(WuZiLianZhu.StepResult result)
    {
        List<WuZiLianZhu.CoveredTile> lstUpdateCoveredTile = new List<WuZiLianZhu.CoveredTile>();
        WuZiLianZhu.ClearResult cr = result.clearResult;
        while (cr != null)
        {
            foreach (WuZiLianZhu.CoveredTile ct in cr.lstCoveredTile)
            {
                if (ct != null)
                    lstUpdateCoveredTile.Add(ct);
            }

            cr = cr.bombClearResult;
        }
        _boardAnimMgr.UpdateCoveredTile(lstUpdateCoveredTile);
    }

    /// <summary>
    /// Makes each visible board tile clickable exactly when GameLogic reports it empty, so
    /// empty-tile presses match the board after a clear. Every visible tile must have a sprite, or
    /// the GetComponent call runs on null.
    /// </summary>
    private void updateEmptyTileState()
    {
        foreach (BoardTile bt in _gameLogic._board._lstBoardTiles)
        {
            if (bt.GetType() == BoardTileType.Invisible)
                continue;
            GameObject go = GetBoardTileSpriteByTile(bt);
            if (bt.IsEmpty())
            {
                go.GetComponent<SpriteTile>().SetIsClickable(true);
            }
            else
            {
                go.GetComponent<SpriteTile>().SetIsClickable(false);
            }
        }
    }

    //根据tile在board的位置设定世界坐标，这样调整整个棋盘的位置也方便了许多
    public static Vector3 GetPosByTile(WuZiLianZhu.TileBase tile)
    {
        Vector2 startPos = TALVOZODefine.StartPos;
        float gap = TALVOZODefine.TileGap;

        // Cell centre = StartPos + TileGap × index, with z fixed at -10. Example: if StartPos were
        // (-300, -300) and TileGap 60, tile (2, 3) would map to (-180, -120, -10).
        Vector3 pos = new Vector3(startPos.x + gap * tile.GetX(), startPos.y + gap * tile.GetY(), -10);
        return pos;
    }

    //通过场景中球的坐标得到其在棋盘中的坐标
    public static WuZiLianZhu.TileBase GetTilePosByLocalPos(Vector3 pos)
    {
        Vector2 startPos = TALVOZODefine.StartPos;
        float gap = TALVOZODefine.TileGap;

        // Subtracting half a gap moves the origin to the lower-left edge of cell 0, so truncation
        // picks the cell containing the point. Example with StartPos.x -300 and gap 60: x = -185
        // gives (-185 + 330) / 60 = 2.41, so cell 2, whose centre GetPosByTile puts at -180.
        int posX = (int)((pos.x - (startPos.x - gap / 2.0f)) / gap);
        int posy = (int)((pos.y - (startPos.y - gap / 2.0f)) / gap);

        // Points outside the Board.Size square return null, so callers must handle a release off
        // the board.
        if (posX < 0 || posy < 0 || posX >= WuZiLianZhu.Board.Size || posy >= WuZiLianZhu.Board.Size)
        {
            return null;
        }

        return new WuZiLianZhu.TileBase(posX, posy);
    }

    //把场景中所有图片隐藏掉
    private void HideAllSprite()
    {
        // Sprites are collapsed to zero scale rather than deactivated. The board-tile, space-bomb,
        // floor and space-tile nodes are not touched here.
        foreach (Transform child in goNodeWall.transform)
            child.localScale = Vector3.zero;

        foreach (Transform child in goNodeBall.transform)
        {
            child.localScale = Vector3.zero;
        }

        foreach (Transform child in goNodeJellyTile.transform)
        {
            child.localScale = Vector3.zero;
        }

        foreach (Transform child in goNodeSpecialTile.transform)
        {
            child.localScale = Vector3.zero;
        }

        foreach (Transform child in goNodeCoveredTile.transform)
        {
            child.localScale = Vector3.zero;
        }

        foreach (Transform child in goNodeLivingTile.transform)
        {
            child.localScale = Vector3.zero;
        }
    }

    /// <summary>
    /// Unlike the other lookups it keeps scanning after a match, so if two ball sprites share a
    /// coordinate the last child wins; it returns null when nothing matches.
    /// </summary>
    public GameObject GetBallByTile(WuZiLianZhu.TileBase tb)
    {
        GameObject retBall = null;
        foreach (Transform child in goNodeBall.transform)
        {
            SpriteBall spLookingBall = child.gameObject.GetComponent<SpriteBall>();
            TileBase lookingBall = spLookingBall.GetTile();
            if (lookingBall.IsCoordEqualTo(tb))
            {
                retBall = child.gameObject;

            }
        }
        return retBall;
    }

    private GameObject getJellyByTile(WuZiLianZhu.TileBase tile)
    {
        foreach (Transform child in goNodeJellyTile.transform)
        {
            SpriteTile spTile = child.gameObject.GetComponent<SpriteTile>();

            TileBase looingTile = spTile.GetTile();

            if (looingTile.IsCoordEqualTo(tile))
            {
                return child.gameObject;
            }
        }

        return null;
    }

    /// <summary>
    /// Windmills share the floor node with conveyors, so only children that carry SpriteWindmill
    /// are collected.
    /// </summary>
    List<SpriteWindmill> getAllWindmill()
    {
        List<SpriteWindmill> ret = new List<SpriteWindmill>();
        foreach (Transform child in goNodeFloorTile.transform)
        {
            SpriteWindmill spWindmill = child.gameObject.GetComponent<SpriteWindmill>();
            if (spWindmill != null)
            {
                ret.Add(spWindmill);
            }

        }

        return ret;
    }

   
    public bool IsTileEmpty(WuZiLianZhu.TileBase tb)
    {
        return _gameLogic._board.IsBoardTileEmpty(tb);
    }


    /// <summary>
    /// The horizontal guide keeps its own x and takes the touch's y, and the vertical guide keeps
    /// its y and takes the touch's x, so the two cross at pos. IsGreen picks the green or red tint,
    /// each forced to alpha 0.5.
    /// </summary>
    public void ShowDragAssistantAxis(Vector3 pos, bool IsGreen = true)
    {
        goDragAssistAxisX.SetActive(true);
        goDragAssistAxisY.SetActive(true);
        Color greenColor = TTPTools.HexToColor("91FF9FFF");
        greenColor.a = 0.5f;
        Color redColor = TTPTools.HexToColor("FF9191FF");
        redColor.a = 0.5f;

        Vector3 posX = goDragAssistAxisX.transform.localPosition;
        goDragAssistAxisX.transform.localPosition = new Vector3(posX.x, pos.y, pos.z);
        UISprite spX = goDragAssistAxisX.GetComponent<UISprite>();
        spX.color = IsGreen ? greenColor : redColor;

        Vector3 posY = goDragAssistAxisY.transform.localPosition;
        goDragAssistAxisY.transform.localPosition = new Vector3(pos.x, posY.y, pos.z);
        UISprite spY = goDragAssistAxisY.GetComponent<UISprite>();
        spY.color = IsGreen ? greenColor : redColor;
    }

    public void HideDragAssistantAxis()
    {
        goDragAssistAxisX.SetActive(false);
        goDragAssistAxisY.SetActive(false);
    }

    /// <summary>
    /// The connect guide opens every time this runs while the FirstConnectWarn preference is still
    /// 0; this method does not change that preference.
    /// </summary>
    public void ShowPathStopAnim(Vector3 pos)
    {
        pathStopAnim.ShowFadeOutAnim(pos);
        if (GameDataManager.Instance().GetLocalPrefas(TALVOZODefine.FirstConnectWarn) == 0)
        {
            showConnectGuide();
        }
    }

    void showConnectGuide()
    {
        // The guide dialog is parented to this scene object and placed at its local origin.
        GameObject go = TALVOZOSpriteFactory.sharedPrefabManager().CreateDialogConnectGuide(gameObject);
        DialogConnectGuide dialogCom = go.GetComponent<DialogConnectGuide>();
        dialogCom.Show(null);

        go.transform.localPosition = Vector3.zero;
    }

    public void HidePathStopAnim()
    {
        pathStopAnim.Hide();
    }

    public void ShowEffectRing(Vector3 pos)
    {
        if (effectRing != null)
            effectRing.ShowAt(pos);
    }

    public void HideEffectRing()
    {
        if (effectRing != null)
            effectRing.Hide();
    }

    /// <summary>
    /// 获得目前触摸在huabu中的位置
    /// </summary>
    /// <param name="LastHitPos"></param>
    /// <returns></returns>
    public Vector3 GetLocalTouchPos(Vector3 LastHitPos)
    {
        // Converts a world-space hit point into the ball node's local space, the space the ball
        // sprites are positioned in.
        return goNodeBall.transform.InverseTransformPoint(LastHitPos);
    }

    /// <summary>
    /// Runs GameLogic's new-game step and places its animations on one clock. Wind moves start at
    /// 0.1 s. If anything moved, clears start after the longest move plus a 0.3 s gap, then the
    /// clear time and any chained wind rounds are added. newGameStepDone fires when the total has
    /// passed.
    /// </summary>
    private void newGameStep()
    {
        _stepResult = _gameLogic.NewGameStep();

        float windAnimStartTime = 0.1f;
        StartCoroutine(playWindAnimation(windAnimStartTime, _stepResult));
        float windMoveTime = getMoveSpriteTime(_stepResult.lstWindmillChangeResult, 0.12f);

        // Example: a windmill moving a ball 3 cells takes 3 × 0.12 = 0.36 s, so clears start at
        // 0.1 + 0.36 + 0.3 = 0.76 s. When nothing moves they start at 0.1 s.
        windAnimStartTime += windMoveTime == 0 ? 0 : windMoveTime + 0.3f;
        windAnimStartTime += playClearAnimByStepResult(_stepResult, windAnimStartTime);
        bool hasClearBall = false;
        // HasClearBall starts from false and sets the flag by reference. Another wind round runs
        // only when more than one ball was cleared and windmills remain on the board.
        HasClearBall(_stepResult.clearResult, ref hasClearBall);
        if (hasClearBall)
        {
            List<TileBase> lstWindmill = _gameLogic._board.GetWindmill();
            if (lstWindmill.Count > 0)
            {
                windAgainAuto(ref windAnimStartTime);
                _isClearAnyBall = true;
            }
        }

        StartCoroutine(newGameStepDone(windAnimStartTime));

    }

    /// <summary>
    /// Waits for the new-game animations, then drops the first tiles or gives control to the
    /// player. The first time the board has nothing movable, a guide runs before the drop and its
    /// callback calls afterStep.
    /// </summary>
    IEnumerator newGameStepDone(float delay)
    {
        yield return new WaitForSeconds(delay);
        // && binds tighter than ||, so this reads: (nothing cleared and not frozen) or nothing
        // movable.
        if ((!_isClearAnyBall && !_isFreezeNewBall || !_gameLogic.HasBallToOperate()))
        {
            if (!_gameLogic.HasBallToOperate() && GameDataManager.Instance().GetLocalPrefas(TALVOZODefine.GuideNewBallInEmpty) == 0)
            {
                GameGuideManager guideMng = GameGuideManager.SharedGameGuideManagerManager();
                guideMng.BeginNewGuide(TALVOZODefine.GuideNewBallInEmpty, guideNewBallInEmpty);
            }
            else
            {
                afterStep();
            }
        }
        else
        {
            SetScreenClickable(true);
        }

        // The flags are reset after use so they affect only this one phase.
        _isClearAnyBall = false;
        _isFreezeNewBall = false;
        _isSkillClear = false;
    }

    /// <summary>
    /// Asks GameLogic what moving the ball to the tile would do, without committing, and draws the
    /// preview path; Step commits the move.
    /// </summary>
    public PreStepResult PreStep(GameObject goBall, GameObject goEmptyTile)
    {
        TileBase tileFrom = goBall.GetComponent<SpriteMovableTile>().GetTile();
        TileBase tileTo = goEmptyTile.GetComponent<SpriteTile>().GetTile();

        PreStepResult preResult = _gameLogic.PreStep(tileFrom, tileTo);
        _movePathManager.DrawPreStepPath(preResult);
        return preResult;

    }

    public PreStepResult PreStepStickGrenade(GameObject goStickGrenade, GameObject goTile)
    {
        TileBase tileFrom = goStickGrenade.GetComponent<SpriteStickGrenade>().GetTile();
        TileBase tileTo = goTile.GetComponent<SpriteTile>().GetTile();

        PreStepResult preResult = _gameLogic.PreStepStickGrenade(tileFrom, tileTo);
        _movePathManager.DrawPreStepPath(preResult);
        return preResult;
    }

    public void ClearPreStepPath()
    {
        _movePathManager.ClearPreStepPath(false);
    }

    /// <summary>
    /// Uses an exact type check. Ball tiles show the ball preview, bombs and stick grenades show
    /// their own preview, and any other tile shows nothing.
    /// </summary>
    public void ShowBallDestinationAt(Vector3 pos, WuZiLianZhu.TileBase tile)
    {
        if (tile.GetType() == typeof(BallTile))
        {
            goDestinationBall.SetActive(true);
            goDestinationBall.transform.localPosition = pos;

            SpriteBall sp = goDestinationBall.GetComponent<SpriteBall>();
            sp.SetBall((BallTile)tile);
            sp.SetDestinationStat();
        }
        else if (tile.GetType() == typeof(SpecialTile))
        {
            SpecialTile st = (SpecialTile)tile;
            if (st.IsBomb())
            {
                goDestinationBomb.SetActive(true);
                goDestinationBomb.transform.localPosition = pos;

                SpriteBomb spBomb = goDestinationBomb.GetComponent<SpriteBomb>();
                spBomb.SetDestinationStat(st);
            }
            else if (st.IsStickGrenade())
            {
                goDestinationStickGrenade.SetActive(true);
                goDestinationStickGrenade.transform.localPosition = pos;

                SpriteStickGrenade sp = goDestinationStickGrenade.GetComponent<SpriteStickGrenade>();
                sp.SetDestinationStat(st);
            }

        }

    }

    public void RestoreAllBallAnim()
    {
        foreach (Transform child in goNodeBall.transform)
        {
            SpriteBall spBall = child.gameObject.GetComponent<SpriteBall>();
            spBall.SetDefaultAnim();
        }
    }

    public void HideBallDestination()
    {
        goDestinationEffect.SetActive(false);

        goDestinationBall.SetActive(false);
        goDestinationBomb.SetActive(false);
        goDestinationStickGrenade.SetActive(false);
    }

    /// <summary>
    /// The dragged ball is put on the top sort layer so it draws above the board. A stick grenade
    /// only moves its drag object, and other special tiles show nothing.
    /// </summary>
    public void ShowDragTile(Vector3 pos, WuZiLianZhu.TileBase tile)
    {
        if (tile.GetType() == typeof(BallTile))
        {
            BallTile ball = (BallTile)tile;
            goDragBall.SetActive(true);
            goDragBall.transform.localPosition = pos;

            SpriteBall sp = goDragBall.GetComponent<SpriteBall>();
            sp.SetBall(ball);
            sp.SetSortLayer(TALVOZODefine.TopLayer, 1);
            sp.SetDragState();
        }
        else if (tile.GetType() == typeof(SpecialTile))
        {
            SpecialTile st = (SpecialTile)tile;
            if (st.IsStickGrenade())
            {
                goDragStickGrenade.SetActive(true);
                goDragStickGrenade.transform.localPosition = pos;
            }
        }

    }

    public void HideDragTile()
    {
        goDragBall.SetActive(false);
        goDragStickGrenade.SetActive(false);
    }

    /// <summary>
    /// When active, every board tile is first tinted red, then the tint is removed from each cell
    /// the tile can reach; deactivating removes every tint. Invisible tiles have no sprite, hence
    /// the null checks.
    /// </summary>
    public void ActiveMoveArea(bool active, TileBase tile)
    {
        if (active)
        {
            foreach (BoardTile boardTile in _gameLogic._board._lstBoardTiles)
            {
                GameObject goBoardTileSprite = GetBoardTileSpriteByTile(boardTile);
                if (goBoardTileSprite != null)
                {
                    SpriteTile st = goBoardTileSprite.GetComponent<SpriteTile>();
                    st.goSpriteRed.SetActive(true);
                }
            }

            List<TileBase> lstActive = new List<TileBase>();

            lstActive = _gameLogic.GetMoveArea(tile);

            //得到可移动球区域的附加区域（即能成五个的串）
            SpecialTile stickGrenade = _gameLogic._board.GetStickGrenade(tile);
            // The extra cells from GetMovableTileArea are added only when the selected tile is not
            // a stick grenade.
            if (stickGrenade == null)
            {
                List<TileBase> lstMovableTileArea = new List<TileBase>();
                lstMovableTileArea = _gameLogic.GetMovableTileArea(tile);
                lstActive.AddRange(lstMovableTileArea);
            }



            foreach (TileBase boardTile in lstActive)
            {
                GameObject goBoardTileSprite = GetBoardTileSpriteByTile(boardTile);
                if (goBoardTileSprite != null)
                {
                    SpriteTile st = goBoardTileSprite.GetComponent<SpriteTile>();
                    st.goSpriteRed.SetActive(false);
                }
            }
        }
        else
        {
            foreach (BoardTile boardTile in _gameLogic._board._lstBoardTiles)
            {
                GameObject goBoardTileSprite = GetBoardTileSpriteByTile(boardTile);
                if (goBoardTileSprite != null)
                {
                    SpriteTile st = goBoardTileSprite.GetComponent<SpriteTile>();
                    st.goSpriteRed.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Commits a player move. It clears the highlight and preview, counts the step for the log,
    /// saves the last step in GameLogic, runs the step that matches the dragged sprite's exact
    /// type, then starts the move animation and returns the result.
    /// </summary>
    public StepResult Step(GameObject goBall, GameObject goEmptyTile)
    {
        ActiveMoveArea(false, null);
        _isClearAnyBall = false;
        _movePathManager.ClearPreStepPath(true);


        SpriteMovableTile spMovableTile = goBall.GetComponent<SpriteMovableTile>();

        WuZiLianZhu.TileBase tileTo = goEmptyTile.GetComponent<SpriteTile>().GetTile();
        _stageLogMgr.AddStageStep();
        // SaveLastStep runs before the step changes the board, so the saved state is the board as
        // it was before this move.
        _gameLogic.SaveLastStep();
        if (spMovableTile.GetType() == typeof(SpriteBall))
        {
            BallTile tileFrom = ((SpriteBall)spMovableTile).GetBall();
            _stepResult = _gameLogic.StepBall(tileFrom, tileTo);
        }
        else if (spMovableTile.GetType() == typeof(SpriteBomb))
        {
            SpecialTile stTileFrom = ((SpriteBomb)spMovableTile).GetBomb();
            _stepResult = _gameLogic.StepSpecialTile(stTileFrom, tileTo);
        }
        else if (spMovableTile.GetType() == typeof(SpriteStickGrenade))
        {
            SpecialTile stTileFrom = ((SpriteStickGrenade)spMovableTile).GetStickGrenade();
            _stepResult = _gameLogic.StepSpecialTile(stTileFrom, tileTo);
        }

       
            PlayStepAnimation(_stepResult, goBall);
     

        return _stepResult;
    }

    /// <summary>
    /// Input stays blocked from here until a later phase turns it back on. A null result, or one
    /// missing either end, is logged and ignored, leaving input as it was.
    /// </summary>
    public void PlayStepAnimation(WuZiLianZhu.StepResult result, GameObject goBall = null, bool addCombo = true)
    {
        if (result == null)
        {
            TTPLogger.LogWarning("result == null");
            return;
        }
        if (result.tileFrom == null || result.tileTo == null)
        {
            TTPLogger.LogWarning("result.tileFrom == null || result.tileTo == null");
            return;
        }

        SetScreenClickable(false);

        //　执行小球移动
        float moveBallTime = moveTile(result.tileFrom, result.tileTo, result.lstPathSegment, result.clearResult, checkFirstClear);
        // The moved ball sprite is rebound to the destination tile's data right after its move
        // starts.
        resetTileData(goBall, result.tileTo);
    }

    /// <summary>
    /// Runs when the move animation ends. On Normal stage 1, the first move that clears balls
    /// pauses for the first-clear guide, whose callback continues through cbBallMoveToDone like the
    /// normal path.
    /// </summary>
    private void checkFirstClear()
    {
        if (_firstClear && _stepResult.clearResult.lstBall.Count > 0
            && _stageId == 1 && _stageDifficulty == TALVOZOStageDifficulty.Normal)
        {
            _firstClear = false;
            GameGuideManager guideMng = GameGuideManager.SharedGameGuideManagerManager();
            guideMng.BeginNewGuide(TALVOZODefine.FirstClearBoard, firstClearDone);
        }
        else
        {
            cbBallMoveToDone();
        }
    }
    private void firstClearDone()
    {
        GameGuideManager guideMng = GameGuideManager.SharedGameGuideManagerManager();
        guideMng.BeginNewGuide(TALVOZODefine.FirstClearNext);
        GameDataManager.Instance().SetLocalPrefas(TALVOZODefine.FirstClearBoard, 1);
        cbBallMoveToDone();
    }

    /// <summary>
    /// Plays the step's clear animation starting now and runs stepDone once that animation's length
    /// has passed.
    /// </summary>
    private void cbBallMoveToDone()
    {
        float clearTime = playClearAnimByStepResult(_stepResult, 0);


        StartCoroutine(stepDone(clearTime));
    }
    /// <summary>
    /// A player move never loses directly: a Lose status still runs autoStep, and the auto step's
    /// result decides the outcome. Endless skips the goal update.
    /// </summary>
    private IEnumerator stepDone(float delay)
    {
        yield return new WaitForSeconds(delay);
        if (_stagecofig.stageMode != TALVOZOStageMode.Endless)
        {
            updateStageGoal();
        }
        updateAchievement();
        if (_stepResult.clearResult.lstBall.Count > 0)
        {
            _isClearAnyBall = true;
        }
        if (_stepResult.gameStatus == TALVOZOGameStatus.Lose)
        {
            autoStep();
        }
        else if (_stepResult.gameStatus == TALVOZOGameStatus.Win)
        {
            stageWin();
        }
        else
        {
            autoStep();
        }
    }
    /// <summary>
    /// Starts the movable sprite along the path and returns the move duration. With no path the
    /// callback runs at once and 0 is returned, so the flow continues without animation. The sprite
    /// is found at tileFrom before SetPos moves it to tileTo.
    /// </summary>
    private float moveTile(WuZiLianZhu.TileBase tileFrom, WuZiLianZhu.TileBase tileTo, List<WuZiLianZhu.PathSegment> lstPath, 
        WuZiLianZhu.ClearResult cr, TTPGameKit.TTPTools.commonCallback cb = null)
    {
        TTPLogger.Log("moveTile(): "+ tileFrom.GetCoordString()+ " - " + tileTo.GetCoordString());

        if (lstPath == null)
        {
            if(cb != null)
            {
                cb();
            }
            return 0;
        }

        GameObject objTileFrom = null;
        if (tileFrom.GetType() == typeof(BallTile))
        {
            objTileFrom = GetBallByTile(tileFrom);
        }
        else if (tileFrom.GetType() == typeof(SpecialTile))
        {
            SpecialTile st = (SpecialTile)tileFrom;
            objTileFrom = GetSpecialTileObjectByTile(st);
        }


        // tileFrom must be a ball or special tile that has a sprite; any other kind leaves
        // objTileFrom null here.
        SpriteMovableTile spMovableTile = objTileFrom.GetComponent<SpriteMovableTile>();
        Vector3 toPos = GetPosByTile(tileTo);

        List<Vector3> lstTileMovePos = new List<Vector3>();

        foreach (TileBase pathTile in lstPath[0].lstPath)
        {
            Vector3 pos = GetPosByTile(pathTile);
            lstTileMovePos.Add(pos);
        }

        float time = spMovableTile.MoveToEx(toPos, lstPath, cr, cb);


        spMovableTile.SetPos(tileTo);

        string name = spMovableTile.gameObject.name;
        // The rename expects the name to end in a three-character "x_y" suffix. Example:
        // "SpriteBall3_4" moved to (5, 6) becomes "SpriteBall5_6".
        name = name.Substring(0, name.Length - 3) + tileTo.GetX() + "_" + tileTo.GetY();
        spMovableTile.gameObject.name = name;

        if (spMovableTile.GetType() == typeof(SpriteBall))
        {
            SpriteBall spBall = (SpriteBall)spMovableTile;
            // Only balls leave a trail, tinted with the ball's colour and cleared once the move
            // time has passed.
            spBall.PlayTrail(spBall.GetBall().GetColor());
            spBall.DelayClearTrail(time);
        }

        return time;
    }

    /// <summary>
    /// Runs GameLogic's automatic step and schedules its phases in order: conveyors at 0, wind
    /// after the longest conveyor move plus 0.25 s, living tiles and clouds after the longest wind
    /// move plus 0.3 s, then clears, ink generation and chained wind rounds.
    /// </summary>
    private void autoStep()
    {
        _stepResult = _gameLogic.AutoStep();

        float conveyorStartTime = 0;
        StartCoroutine(playConveyorAnimation(conveyorStartTime, _stepResult));
        float conveyorMoveTime = getMoveSpriteTime(_stepResult.lstConveyorChangeResult, 0.3f);
        // Example: conveyor moves of up to 2 cells take 2 × 0.3 = 0.6 s, so wind starts at 0.85 s.
        // A 1-cell wind move (0.12 s) then pushes living-tile and cloud moves to 1.27 s.
        conveyorStartTime += conveyorMoveTime == 0 ? 0 : conveyorMoveTime + 0.25f;

        float windAnimStartTime = conveyorStartTime;
        StartCoroutine(playWindAnimation(windAnimStartTime, _stepResult));
        float windMoveTime = getMoveSpriteTime(_stepResult.lstWindmillChangeResult, 0.12f);

        windAnimStartTime += windMoveTime == 0 ? 0 : windMoveTime + 0.3f;
        StartCoroutine(playOtherMoveAnimation(windAnimStartTime, _stepResult));

        // Adds a fixed 0.3 s before clears whenever any living or covered tile sprites exist, to
        // leave time for their moves.
        if (goNodeLivingTile.transform.childCount > 0 || goNodeCoveredTile.transform.childCount > 0)
        {
            windAnimStartTime += 0.3f;
        }

        windAnimStartTime += playClearAnimByStepResult(_stepResult, windAnimStartTime);
        // New ink is created once the clear animations are done.
        StartCoroutine(generateNewInk(windAnimStartTime));

        bool hasClearBall = false;
        HasClearBall(_stepResult.clearResult, ref hasClearBall);
        if (hasClearBall)
        {
            List<TileBase> lstWindmill = _gameLogic._board.GetWindmill();
            if (lstWindmill.Count > 0)
            {
                windAgainAuto(ref windAnimStartTime);
                _isClearAnyBall = true;
            }
        }
        StartCoroutine(autoStepDone(windAnimStartTime));
    }

    /// <summary>
    /// Decides what follows an auto step once its animations have finished: a loss, a win, a
    /// new-tile drop, or handing control to the player.
    /// </summary>
    IEnumerator autoStepDone(float delay)
    {
        yield return new WaitForSeconds(delay);
        updateStageGoal();
        updateAchievement();

        if (_stepResult.clearResult.lstBall.Count > 0)
        {
            _isClearAnyBall = true;
        }


        if (_stepResult.gameStatus == TALVOZOGameStatus.Lose)
        {
            // On Normal stages before the skill unlocks, a no-space alert opens and its callback
            // runs gameLose. Later stages go to the skill controller with useSkillInLose and
            // gameLose as callbacks, offering to use the skill if the bar is full or to buy it
            // otherwise.
            if (_stageId < TALVOZODefine.UnLockSkillStage && _stageDifficulty == TALVOZOStageDifficulty.Normal)
            {
                GameObject go = NGUITools.AddChild(transform.parent.gameObject, TALVOZOSpriteFactory.sharedPrefabManager().prefabDialogNoSpace);
                go.transform.localPosition = new Vector3(0, 0, -400f);
                DialogAlert dlg = go.GetComponent<DialogAlert>();
                dlg.Show(null, null, gameLose, null, false, 2.5f);
            }
            else if (_gameSkill.SkillIsFill())
            {
                _gameSkill.ShowUseSkill(useSkillInLose, gameLose);
            }
            else
            {
                _gameSkill.ShowBuySkill(useSkillInLose, gameLose);
            }
        }
        else if (_stepResult.gameStatus == TALVOZOGameStatus.Win)
        {
            stageWin();
        }
        else
        {
            // With nothing cleared and tiles not frozen, new tiles drop unless something steps in.
            // An empty board runs the GuideNewBallInEmpty guide once, the stopper uses itself up
            // and returns input instead of a drop, and the first drop ever goes through the
            // NewBallGuideID guide.
            if ((!_isClearAnyBall && !_isFreezeNewBall))
            {
                if (!_gameLogic.HasBallToOperate())
                {
                    if (GameDataManager.Instance().GetLocalPrefas(TALVOZODefine.GuideNewBallInEmpty) == 0)
                    {
                        GameGuideManager guideMng = GameGuideManager.SharedGameGuideManagerManager();
                        guideMng.BeginNewGuide(TALVOZODefine.GuideNewBallInEmpty, guideNewBallInEmpty);
                    }
                    else
                    {
                        afterStep();
                    }
                }
                else if (_blockNextBall)
                {
                    _blockNextBall = false;
                    _boardAnimMgr.StopperRemoveAnim();
                    SetScreenClickable(true);
                }
                else if (GameDataManager.Instance().GetLocalPrefas(TALVOZODefine.NewBallGuideID) == 0)
                {
                    GameGuideManager guideMng = GameGuideManager.SharedGameGuideManagerManager();
                    guideMng.BeginNewGuide(TALVOZODefine.NewBallGuideID, afterStep);
                }
                else
                {
                    afterStep();
                }
            }
            else if (!_gameLogic.HasBallToOperate())
            {
                // Even after a clear or a freeze, new tiles still drop when nothing on the board
                // can move.
                if (GameDataManager.Instance().GetLocalPrefas(TALVOZODefine.GuideNewBallInEmpty) == 0)
                {
                    GameGuideManager guideMng = GameGuideManager.SharedGameGuideManagerManager();
                    guideMng.BeginNewGuide(TALVOZODefine.GuideNewBallInEmpty, guideNewBallInEmpty);
                }
                else
                {
                    afterStep();
                }
            }
            else
            {
                SetScreenClickable(true);
            }

            // The flags are reset only on the in-progress path; the win and lose paths leave them
            // for useSkillInLose or the end dialogs.
            _isClearAnyBall = false;
            _isFreezeNewBall = false;
            _isSkillClear = false;
        }



    }

    IEnumerator playConveyorAnimation(float delay, WuZiLianZhu.StepResult result)
    {
        yield return new WaitForSeconds(delay);
        if (result != null)
        {
            moveSprite(result.lstConveyorChangeResult, 0.3f);
            _boardAnimMgr.PlayConveyorAnim();
        }

    }
    /// <summary>
    /// GameLogic fills lstAnimInkBottle with the bottles that produced ink. Each new ink gets a
    /// sprite, and those bottles then animate.
    /// </summary>
    IEnumerator generateNewInk(float delay)
    {
        yield return new WaitForSeconds(delay);
        List<SpecialTile> lstAnimInkBottle = new List<SpecialTile>();
        List<SpecialTile> lstInk = _gameLogic.generateAllInk(ref lstAnimInkBottle);
        if (lstInk != null)
        {
            foreach (SpecialTile tile in lstInk)
            {
                createInk(tile);
            }
        }
        _boardAnimMgr.PlayInkBottleAnim(lstAnimInkBottle);
    }

    /// <summary>
    /// Marks the new-ball guide as seen, so later drops skip the guide branches in autoStepDone and
    /// playAfterStepAnimation.
    /// </summary>
    void firstNewBallDone()
    {
        GameDataManager.Instance().SetLocalPrefas(TALVOZODefine.NewBallGuideID, 1);
    }
    /// <summary>
    /// The empty-board guide's callback drops the tiles and records that the guide was seen.
    /// </summary>
    void guideNewBallInEmpty()
    {
        afterStep();
        GameDataManager.Instance().SetLocalPrefas(TALVOZODefine.GuideNewBallInEmpty, 1);
    }
    /// <summary>
    /// Asks GameLogic for the new tiles, plays the conduit animation, and waits its reported length
    /// before the tiles fall.
    /// </summary>
    private void afterStep()
    {

        _stepResult = _gameLogic.AfterStep();

        //播放火焰手柄动画
        float time = uiNextTileManager.PlayConduitAnim(goEffectNode, false);

        StartCoroutine(playAfterStepAnimation(time, _stepResult));

    }

    IEnumerator playAfterStepAnimation(float delay, WuZiLianZhu.StepResult result)
    {
        yield return new WaitForSeconds(delay);
        if (result != null)
        {
            // The preview is hidden once the tiles fall; afterStepDone refills it with
            // UpdateNextBalls.
            hideNextBalls();

            float newBallFlyToBoardTime = NewBallFlyToBoardDuration;
            // Until the new-ball guide has been seen, up to three landed sprites are collected for
            // guideNewBallNext to highlight. Both branches read lstNewTiles[0], so the list must
            // not be empty.
            if (GameDataManager.Instance().GetLocalPrefas(TALVOZODefine.NewBallGuideID) == 0)
            {
                List<GameObject> lstNewBall = new List<GameObject>();
                Vector3 posNewBall = uiNextTileManager.goFirePos.position;
                TileBase newTile = result.lstNewTiles[0];
                // Every new tile starts from the same fire position and falls for
                // NewBallFlyToBoardDuration.
                GameObject goNewBall = createNewGenBallAndFlyToBoard(newTile, posNewBall, playWelcomeAnim);
                lstNewBall.Add(goNewBall);

                if (result.lstNewTiles.Count >= 2)
                {
                    TileBase secondNewTile = result.lstNewTiles[1];
                    Vector3 secondPosNewBall = uiNextTileManager.goFirePos.position;
                    GameObject secondGoNewBall = createNewGenBallAndFlyToBoard(secondNewTile, secondPosNewBall, playWelcomeAnim);
                    lstNewBall.Add(secondGoNewBall);
                }

                if (result.lstNewTiles.Count >= 3)
                {
                    TileBase thirdNewTile = result.lstNewTiles[2];
                    Vector3 thirdPosNewBall = uiNextTileManager.goFirePos.position;
                    GameObject thirdGoNewBall = createNewGenBallAndFlyToBoard(thirdNewTile, thirdPosNewBall, playWelcomeAnim);
                    lstNewBall.Add(thirdGoNewBall);
                }

                StartCoroutine(guideNewBallNext(newBallFlyToBoardTime, lstNewBall));
            }
            else
            {
                Vector3 posNewBall = uiNextTileManager.goFirePos.position;
                TileBase newTile = result.lstNewTiles[0];
                createNewGenBallAndFlyToBoard(newTile, posNewBall, playWelcomeAnim);

                if (result.lstNewTiles.Count >= 2)
                {
                    TileBase secondNewTile = result.lstNewTiles[1];
                    Vector3 secondPosNewBall = uiNextTileManager.goFirePos.position;
                    createNewGenBallAndFlyToBoard(secondNewTile, secondPosNewBall, playWelcomeAnim);
                }

                if (result.lstNewTiles.Count >= 3)
                {
                    TileBase thirdNewTile = result.lstNewTiles[2];
                    Vector3 thirdPosNewBall = uiNextTileManager.goFirePos.position;
                    createNewGenBallAndFlyToBoard(thirdNewTile, thirdPosNewBall, playWelcomeAnim);
                }
            }



            // Example: tiles land at 0.4 s, so wind starts at 0.5 s. A 2-cell wind move (0.24 s)
            // plus the fixed 0.15 s puts the clear at 0.89 s.
            newBallFlyToBoardTime += 0.1f;//time gap

            float windAnimStartTime = newBallFlyToBoardTime;

            StartCoroutine(playWindAnimation(windAnimStartTime, _stepResult));
            float windMoveTime = getMoveSpriteTime(_stepResult.lstWindmillChangeResult, 0.12f);

            // Unlike the other phases, the wind time and the 0.15 s gap are added even when
            // nothing moved.
            windAnimStartTime += windMoveTime;

            windAnimStartTime += 0.15f;
            // The clear animation is scheduled only when balls were cleared, so results without
            // cleared balls skip playClearAnimByStepResult here.
            if (result.clearResult != null && result.clearResult.lstBall != null && result.clearResult.lstBall.Count > 0)
            {
                windAnimStartTime += playClearAnimByStepResult(_stepResult, windAnimStartTime);
            }

            bool hasClearBall = false;
            HasClearBall(_stepResult.clearResult, ref hasClearBall);
            if (hasClearBall)
            {
                List<TileBase> lstWindmill = _gameLogic._board.GetWindmill();
                if (lstWindmill.Count > 0)
                {
                    windAgainAuto(ref windAnimStartTime);
                    _isClearAnyBall = true;
                }
            }
            StartCoroutine(afterStepDone(windAnimStartTime));
        }
        else
        {
            TTPLogger.LogWarning("result == null");
        }
    }

    /// <summary>
    /// Landing callback. New sprites fall on sort order 1 and drop back to 0 on the ball layer once
    /// they are on the board.
    /// </summary>
    void playWelcomeAnim(GameObject go)
    {
        SpriteTile spTile = go.GetComponent<SpriteTile>();
        if (spTile != null)
        {
            spTile.SetSortLayer(TALVOZODefine.SpriteBallLayer, 0);
        }


    }
    /// <summary>
    /// Last phase of a turn. It refreshes goals, achievements, the next-tile preview and space
    /// bombs, then ends the game, offers a skill, or gives input back. updateStageGoal itself
    /// returns early in Endless mode.
    /// </summary>
    IEnumerator afterStepDone(float delay)
    {
        yield return new WaitForSeconds(delay);
 
        updateStageGoal();
        updateAchievement();

        UpdateNextBalls();
        _boardAnimMgr.UpdateSpaceBomb(_gameLogic._board);

        if (_stepResult.gameStatus == TALVOZOGameStatus.Lose)
        {
            if (_stageId < TALVOZODefine.UnLockSkillStage && _stageDifficulty == TALVOZOStageDifficulty.Normal)
            {
                GameObject go = NGUITools.AddChild(transform.parent.gameObject, TALVOZOSpriteFactory.sharedPrefabManager().prefabDialogNoSpace);
                go.transform.localPosition = new Vector3(0, 0, -400f);
                DialogAlert dlg = go.GetComponent<DialogAlert>();
                dlg.Show(null, null, gameLose, null, false, 2.5f);
            }
            else if (_gameSkill.SkillIsFill())
            {
                _gameSkill.ShowUseSkill(useSkillInLose, gameLose);
            }
            else
            {
                _gameSkill.ShowBuySkill(useSkillInLose, gameLose);
            }
        }
        else if (_stepResult.gameStatus == TALVOZOGameStatus.Win)
        {
            stageWin();
        }
        else
        {
            SetScreenClickable(true);
        }

    }

    /// <summary>
    /// The preview always holds exactly three tiles. Any other count is logged and the preview
    /// keeps its old contents.
    /// </summary>
    public void UpdateNextBalls()
    {
        List<TileBase> lstNextBalls = _gameLogic.getNextGenerateTiles();

        if (lstNextBalls == null || lstNextBalls.Count != 3)
        {
            TTPLogger.LogWarning("lstNextBalls error");
            return;
        }

        uiNextTileManager.UpdateNextTiles(lstNextBalls);
    }

    /// <summary>
    /// create小球，并进行坠落动画的生成
    /// </summary>
    /// <param name="tile"></param>
    /// <param name="pos"></param>
    /// <returns></returns>
    private GameObject createNewGenBallAndFlyToBoard(TileBase tile, Vector3 pos, FlyToCompleteDelegate cb)
    {
        // Special tiles other than bombs, ink bottles and boxes, and tile types other than balls,
        // specials, walls and living tiles, create no sprite and return null.
        GameObject go = null;
        if (tile.GetType() == typeof(BallTile))
        {
            BallTile ball = (BallTile)tile;
            go = createBallSprite(ball);

            SpriteBall sp = go.GetComponent<SpriteBall>();
            // Sort order 1 keeps the falling sprite above settled balls until playWelcomeAnim
            // resets it on landing.
            sp.SetSortLayer(TALVOZODefine.SpriteBallLayer, 1);
            // FallTo runs from the fire position to the board position that the factory has
            // already given the sprite.
            sp.FallTo(pos, go.transform.localPosition, NewBallFlyToBoardDuration, cb);

          
        }
        else if (tile.GetType() == typeof(SpecialTile))
        {
            SpecialTile st = (SpecialTile)tile;
            if (st.IsBomb())
            {
                go = CreateBomb(st);

                SpriteBomb sbBomb = go.GetComponent<SpriteBomb>();
                sbBomb.FallTo(pos, go.transform.localPosition, NewBallFlyToBoardDuration,cb);
               

            }
            else if (st.IsInkBottle()) 
            {
                go = createInkBottle(st);
                SpriteInkBottle spInkBottle = go.GetComponent<SpriteInkBottle>();
                spInkBottle.FallTo(pos, go.transform.localPosition, NewBallFlyToBoardDuration, cb);
            }
            else if(st.IsBox())
            {
                go = createBox(st);

                SpriteBox spBox = go.GetComponent<SpriteBox>();
                spBox.FallTo(pos, go.transform.localPosition, NewBallFlyToBoardDuration, cb);
            }
        }
        else if (tile.GetType() == typeof(WallTile))
        {
            go = createWalllSprite((WallTile)tile);
            SpriteWall sp = go.GetComponent<SpriteWall>();
            sp.FallTo(pos, go.transform.localPosition, NewBallFlyToBoardDuration, cb);
        }
        else if (tile.GetType() == typeof(LivingTile))
        {
            go = createlivingTile((LivingTile)tile);
            SpriteLiving sp = go.GetComponent<SpriteLiving>();
            sp.FallTo(pos, go.transform.localPosition, NewBallFlyToBoardDuration, cb);
        }

        return go;
    }

    private void hideNextBalls()
    {
        uiNextTileManager.HideNextBalls();
    }

    /// <summary>
    /// Starts three coroutines from one delay: board clearing at delayTime, then new bombs and the
    /// board refresh once the clear animation has run. It returns only the animation length, not
    /// delay plus length, so callers add it to their own clock.
    /// </summary>
    private float playClearAnimByStepResult(WuZiLianZhu.StepResult result, float delayTime, bool addCombo = true)
    {

        StartCoroutine(delayClearObjectOnBoard(delayTime, result, addCombo));
        float animationTime = getAnimationDuration(result.clearResult);
        StartCoroutine(delayGenerateNewBomb(delayTime + animationTime, result.clearResult));
        StartCoroutine(updateBoard(delayTime + animationTime, result));
        return animationTime;
    }

    IEnumerator updateBoard(float delay, WuZiLianZhu.StepResult result)
    {
        yield return new WaitForSeconds(delay);
        updateCoveredTile(result);
        updateEmptyTileState();

    }

    /// <summary>
    /// True when any clear list is non-empty or a chained bomb result exists; getAnimationDuration
    /// uses it to give empty clears zero time.
    /// </summary>
    private bool hasClearAnything(WuZiLianZhu.ClearResult clearResult)
    {
        if (clearResult.lstWallTile.Count > 0)
        {
            return true;
        }
        if (clearResult.lstBall.Count > 0)
        {
            return true;
        }
        if (clearResult.lstJelly.Count > 0)
        {
            return true;
        }
        if (clearResult.lstCoveredTile.Count > 0)
        {
            return true;
        }
        if (clearResult.lstSpecialTile.Count > 0)
        {
            return true;
        }
        if (clearResult.lstDeadLivingTile.Count > 0)
        {
            return true;
        }
        if (clearResult.lstExplodeBomb.Count > 0)
        {
            return true;
        }
        if (clearResult.bombClearResult != null)
        {
            return true;
        }
        if (clearResult.lstBeAttackedLivingTile.Count > 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 0 when nothing was cleared, otherwise 0.5 s plus the explosion time of each link that leads
    /// to another bomb result. Example: a clear whose bombs cause one chained result that causes
    /// nothing further adds one GetBombExplodeTime to the 0.5 s.
    /// </summary>
    private float getAnimationDuration(WuZiLianZhu.ClearResult clearResult)
    {
        float animationTime = 0;

        if (!hasClearAnything(clearResult))
        {
            return animationTime;
        }

        animationTime = 0.5f;

        WuZiLianZhu.ClearResult cr = clearResult;
        while (cr != null)
        {
            if (cr.bombClearResult != null)
            {
                animationTime += _boardAnimMgr.GetBombExplodeTime(cr.lstExplodeBomb);
                cr = cr.bombClearResult;
            }
            else
                break;
        }

        return animationTime;
    }

    IEnumerator playWindAnimation(float delay, WuZiLianZhu.StepResult result)
    {
        yield return new WaitForSeconds(delay);
        if (result != null)
        {
            moveSprite(result.lstWindmillChangeResult, 0.12f);
        }
    }

    /// <summary>
    /// After the delay, moves every living tile that is alive and every cloud to its new position.
    /// </summary>
    IEnumerator playOtherMoveAnimation(float delay, WuZiLianZhu.StepResult result)
    {
        yield return new WaitForSeconds(delay);

        float livingTileMoveTime = moveLivingTile();

        float cloudMoveTime = moveCloud();
    }

    /// <summary>
    /// Returns the time reported by the last living tile moved; dead tiles are skipped.
    /// </summary>
    private float moveLivingTile()
    {
        float moveSpriteTime = 0;
        foreach (Transform child in goNodeLivingTile.transform)
        {
            SpriteLiving spLiving = child.gameObject.GetComponent<SpriteLiving>();
            if (spLiving.IsDead())
            {
                continue;
            }
            moveSpriteTime = spLiving.MoveToNewPos();
        }
        return moveSpriteTime;
    }

    /// <summary>
    /// Only covered tiles of type Cloud move here.
    /// </summary>
    private float moveCloud()
    {
        float moveSpriteTime = 0;
        foreach (Transform child in goNodeCoveredTile.transform)
        {
            SpriteCoveredTile spCT = child.gameObject.GetComponent<SpriteCoveredTile>();

            if (spCT.GetCoveredTile().GetTileType() == WuZiLianZhu.CoveredTileType.Cloud)
            {
                moveSpriteTime = spCT.MoveToNewPos();
            }
        }
        return moveSpriteTime;
    }

    /// <summary>
    /// Animates each change result. The cleared tile at index i moves to the new tile at the same
    /// index of the matching list, so each pair of lists must match in length and order. Tween time
    /// is the board distance times durationByTile.
    /// </summary>
    private void moveSprite(List<WuZiLianZhu.ChangeResult> lstChangeResult, float durationByTile = 0.2f)
    {
        Dictionary<TileBase, SpriteWall> tmpDicSpWall = new Dictionary<TileBase, SpriteWall>();
        Dictionary<TileBase, SpriteJellyTile> tmpDicSpJelly = new Dictionary<TileBase, SpriteJellyTile>();
        Dictionary<TileBase, SpriteBall> tmpDicSpBall = new Dictionary<TileBase, SpriteBall>();
        Dictionary<TileBase, SpriteTile> tmpDicSpSpecial = new Dictionary<TileBase, SpriteTile>();
        Dictionary<TileBase, SpriteCoveredTile> tmpDicSpCT = new Dictionary<TileBase, SpriteCoveredTile>();
        Dictionary<TileBase, SpriteLiving> tmpDicLt = new Dictionary<TileBase, SpriteLiving>();

        foreach (WuZiLianZhu.ChangeResult cr in lstChangeResult)
        {
            int enumIdx = 0;
            foreach (WuZiLianZhu.WallTile wallTile in cr.lstClearWallTile)
            {
                WuZiLianZhu.WallTile wallNewTile = cr.lstNewWallTile[enumIdx];

                GameObject wallSprite = GetWallByTile(wallTile);
                SpriteWall spWall = wallSprite.GetComponent<SpriteWall>();
                // Sprites are rebound to their new tiles only after every lookup in this loop has
                // run. Rebinding inside the loop could let a later coordinate lookup find a sprite
                // that has already been moved into that cell.
                tmpDicSpWall[wallNewTile] = spWall;

                Vector3 toPos = GetPosByTile(wallNewTile);

                // Example: a wall that moves a board distance of 2 with durationByTile 0.12 tweens
                // linearly for 0.24 s.
                float time = WuZiLianZhu.Board.Distance(wallTile, wallNewTile) * durationByTile;

                iTween.MoveTo(wallSprite,
                               iTween.Hash("position", toPos, "islocal", true, "time", time, "easetype", iTween.EaseType.linear));
                enumIdx++;
            }

            enumIdx = 0;
            foreach (WuZiLianZhu.JellyTile jellyTile in cr.lstClearJelly)
            {
                WuZiLianZhu.JellyTile jellyNewTile = cr.lstNewJelly[enumIdx];

                GameObject jellySprite = getJellyByTile(jellyTile);
                SpriteJellyTile spJelly = jellySprite.GetComponent<SpriteJellyTile>();
                tmpDicSpJelly[jellyNewTile] = spJelly;

                Vector3 toPos = GetPosByTile(jellyNewTile);

                float time = WuZiLianZhu.Board.Distance(jellyTile, jellyNewTile) * durationByTile;
                iTween.MoveTo(jellySprite,
                               iTween.Hash("position", toPos, "islocal", true, "time", time, "easetype", iTween.EaseType.linear));
                enumIdx++;
            }

            enumIdx = 0;
            foreach (WuZiLianZhu.BallTile ball in cr.lstClearBall)
            {
                WuZiLianZhu.BallTile ballNewTile = cr.lstNewBall[enumIdx];
                GameObject ballSprite = GetBallByTile(ball);
                SpriteBall spBall = ballSprite.GetComponent<SpriteBall>();
                tmpDicSpBall[ballNewTile] = spBall;

                Vector3 toPos = GetPosByTile(ballNewTile);

                float time = WuZiLianZhu.Board.Distance(ball, ballNewTile) * durationByTile;

                iTween.MoveTo(ballSprite,
                               iTween.Hash("position", toPos, "islocal", true, "time", time, "easetype", iTween.EaseType.linear));
                enumIdx++;
            }

            enumIdx = 0;
            foreach (WuZiLianZhu.SpecialTile st in cr.lstClearBomb)
            {
                WuZiLianZhu.SpecialTile stNewTile = cr.lstNewBomb[enumIdx];
                GameObject bombSprite = GetSpecialTileObjectByTile(st);
                SpriteMovableTile spMovableTile = bombSprite.GetComponent<SpriteMovableTile>();
                tmpDicSpSpecial[stNewTile] = spMovableTile;

                Vector3 toPos = GetPosByTile(stNewTile);

                float time = WuZiLianZhu.Board.Distance(st, stNewTile) * durationByTile;

                iTween.MoveTo(bombSprite,
                               iTween.Hash("position", toPos, "islocal", true, "time", time, "easetype", iTween.EaseType.linear));
                enumIdx++;
            }

            enumIdx = 0;
            foreach (WuZiLianZhu.CoveredTile ct in cr.lstClearCovered)
            {
                WuZiLianZhu.CoveredTile ctNew = cr.lstNewCovered[enumIdx];
                GameObject ctSprite = GetCoveredTileSprite(ct);
                SpriteCoveredTile spCoveredTile = ctSprite.GetComponent<SpriteCoveredTile>();
                tmpDicSpCT[ctNew] = spCoveredTile;

                Vector3 toPos = GetPosByTile(ctNew.GetOriginaCloudlPos()) + new Vector3(0, 0, -10);//cloud层级比覆盖格层级高，移动时直接使其移到原位，等cloud移动完在填入新的覆盖格

                float time = WuZiLianZhu.Board.Distance(ct, ctNew) * durationByTile;

                iTween.MoveTo(ctSprite,
                               iTween.Hash("position", toPos, "islocal", true, "time", time, "easetype", iTween.EaseType.linear));
                enumIdx++;
            }

            enumIdx = 0;
            foreach(WuZiLianZhu.LivingTile lt in cr.lstClearLiving)
            {
                WuZiLianZhu.LivingTile ltNew = cr.lstNewLiving[enumIdx];

                GameObject livingSprite = GetLivingTileSprite(lt);
                SpriteLiving spLivingTile = livingSprite.GetComponent<SpriteLiving>();
                tmpDicLt[ltNew] = spLivingTile;

                // Living tiles tween to the position from GetOriginalPos rather than to ltNew's
                // own coordinates.
                Vector3 toPos = GetPosByTile(ltNew.GetOriginalPos());

                float time = WuZiLianZhu.Board.Distance(lt, ltNew) * durationByTile;

                iTween.MoveTo(livingSprite,
                               iTween.Hash("position", toPos, "islocal", true, "time", time, "easetype", iTween.EaseType.linear));
                enumIdx++;
            }
        }

        
        // Second pass: each moved sprite takes its new tile data and a name that carries the new
        // coordinates.
        foreach (KeyValuePair<TileBase, SpriteWall> kv in tmpDicSpWall)
        {
            WuZiLianZhu.WallTile newWall = (WuZiLianZhu.WallTile)kv.Key;
            SpriteWall spWall = kv.Value;
            spWall.SetWallTile(newWall);
            spWall.gameObject.name = "SpriteWall" + newWall.GetX() + "_" + newWall.GetY();
        }

        foreach (KeyValuePair<TileBase, SpriteJellyTile> kv in tmpDicSpJelly)
        {
            WuZiLianZhu.JellyTile newJelly = (WuZiLianZhu.JellyTile)kv.Key;
            SpriteJellyTile spJelly = kv.Value;
            spJelly.SetJellyTile(newJelly);
            spJelly.gameObject.name = "SpriteJelly" + newJelly.GetX() + "_" + newJelly.GetY();
        }

        foreach (KeyValuePair<TileBase, SpriteBall> kv in tmpDicSpBall)
        {
            WuZiLianZhu.BallTile newBall = (WuZiLianZhu.BallTile)kv.Key;
            SpriteBall spBall = kv.Value;
            spBall.SetBallData(newBall);
            spBall.gameObject.name = "SpriteBall" + newBall.GetX() + "_" + newBall.GetY();
        }
        
        // Special sprites are cast by the new tile's kind. Space bombs can appear here because
        // GetSpecialTileObjectByTile also scans the space-bomb node.
        foreach (KeyValuePair<TileBase, SpriteTile> kv in tmpDicSpSpecial)
        {
            WuZiLianZhu.SpecialTile newTile = (WuZiLianZhu.SpecialTile)kv.Key;
            if (newTile.IsBomb())
            {
                SpriteBomb spBomb = (SpriteBomb)kv.Value;
                spBomb.SetBomb(newTile);
                spBomb.gameObject.name = "SpriteBomb" + newTile.GetX() + "_" + newTile.GetY();
            }
            //黑洞炸弹移动
            else if (newTile.IsSpaceBomb())
            {
                SpriteSpaceBomb spBomb = (SpriteSpaceBomb)kv.Value;
                spBomb.setSpaceBomb(newTile);
                spBomb.gameObject.name = "SpaceBomb" + newTile.GetX() + "_" + newTile.GetY();
            }
            else if (newTile.IsStickGrenade())
            {
                SpriteStickGrenade sp = (SpriteStickGrenade)kv.Value;
                sp.SetStickGrenade(newTile);
                sp.gameObject.name = "SpriteStickGrenade" + newTile.GetX() + "_" + newTile.GetY();
            }
            else if (newTile.IsInkBottle())
            {
                SpriteInkBottle sp = (SpriteInkBottle)kv.Value;
                sp.SetInkBottle(newTile);
                sp.gameObject.name = "SpriteInkBottle" + newTile.GetX() + "_" + newTile.GetY();
            }
            else if (newTile.IsInk())
            {
                SpriteInk sp = (SpriteInk)kv.Value;
                sp.SetInk(newTile);
                sp.gameObject.name = "SpriteInk" + newTile.GetX() + "_" + newTile.GetY();
            }
        }
        foreach (KeyValuePair<TileBase, SpriteCoveredTile> kv in tmpDicSpCT)
        {
            WuZiLianZhu.CoveredTile newTile = (WuZiLianZhu.CoveredTile)kv.Key;
            SpriteCoveredTile spCT = kv.Value;
            spCT.SetCoveredTile(newTile);
            spCT.gameObject.name = "SpriteCoverdTile" + newTile.GetX() + "_" + newTile.GetY();
        }

        foreach(KeyValuePair<TileBase,SpriteLiving> kv in tmpDicLt)
        {
            WuZiLianZhu.LivingTile newTile = (WuZiLianZhu.LivingTile)kv.Key;
            SpriteLiving spLt = kv.Value;
            spLt.SetLivingTile(newTile);
            spLt.gameObject.name = "SpriteLivingTile" + newTile.GetX() + "_" + newTile.GetY();
        }
    }

    /// <summary>
    /// Logs every ball sprite's name next to its bound coordinate, at error level.
    /// </summary>
    private void debugBallData()
    {
        foreach (Transform child in goNodeBall.transform)
        {
            SpriteBall spBall = child.gameObject.GetComponent<SpriteBall>();
            TileBase tb = spBall.GetTile();

            TTPLogger.LogError("" + child.name + "|||" + tb.GetX() + "_" + tb.GetY());
        }
    }

    /// <summary>
    /// Returns the longest single move across all change results, because the sprites move at the
    /// same time. Example: moves of 1 and 3 cells at 0.12 s per cell give 0.36 s; an empty list
    /// gives 0.
    /// </summary>
    private float getMoveSpriteTime(List<WuZiLianZhu.ChangeResult> lstChangeResult, float durationByTile = 0.2f)
    {
        float time = 0;
        foreach (WuZiLianZhu.ChangeResult cr in lstChangeResult)
        {
            int enumIdx = 0;
            foreach (WuZiLianZhu.WallTile wallNewTile in cr.lstNewWallTile)
            {
                WuZiLianZhu.WallTile wallTile = cr.lstClearWallTile[enumIdx];
                float moveTime = WuZiLianZhu.Board.Distance(wallTile, wallNewTile) * durationByTile;
                if (moveTime > time)
                {
                    time = moveTime;
                }
                enumIdx++;
            }

            enumIdx = 0;
            foreach (WuZiLianZhu.BallTile ballNewTile in cr.lstNewBall)
            {
                WuZiLianZhu.BallTile ball = cr.lstClearBall[enumIdx];
                float moveTime = WuZiLianZhu.Board.Distance(ball, ballNewTile) * durationByTile;
                if (moveTime > time)
                {
                    time = moveTime;
                }
                enumIdx++;
            }

            enumIdx = 0;
            foreach (WuZiLianZhu.JellyTile jellyNewTile in cr.lstNewJelly)
            {
                WuZiLianZhu.JellyTile jelly = cr.lstClearJelly[enumIdx];
                float moveTime = WuZiLianZhu.Board.Distance(jelly, jellyNewTile) * durationByTile;
                if (moveTime > time)
                {
                    time = moveTime;
                }
                enumIdx++;
            }

            enumIdx = 0;
            foreach (WuZiLianZhu.SpecialTile stNewTile in cr.lstNewBomb)
            {
                WuZiLianZhu.SpecialTile st = cr.lstClearBomb[enumIdx];
                float moveTime = WuZiLianZhu.Board.Distance(st, stNewTile) * durationByTile;
                if (moveTime > time)
                {
                    time = moveTime;
                }
                enumIdx++;
            }

            enumIdx = 0;
            foreach (WuZiLianZhu.CoveredTile ctNewTile in cr.lstNewCovered)
            {
                WuZiLianZhu.CoveredTile ct = cr.lstClearCovered[enumIdx];
                float moveTime = WuZiLianZhu.Board.Distance(ct, ctNewTile) * durationByTile;
                if (moveTime > time)
                {
                    time = moveTime;
                }
                enumIdx++;
            }

            enumIdx = 0;
            foreach (WuZiLianZhu.LivingTile ltNewTile in cr.lstNewLiving)
            {
                WuZiLianZhu.LivingTile lt = cr.lstClearLiving[enumIdx];
                float moveTime = WuZiLianZhu.Board.Distance(lt, ltNewTile) * durationByTile;
                if (moveTime > time)
                {
                    time = moveTime;
                }
                enumIdx++;
            }
        }
        return time;
    }

    /// <summary>
    /// Runs one more wind step and extends delayTime by reference: a 0.1 s gap, then the longest
    /// wind move plus 0.3 s if anything moved, then the clear time. It recurses while each round
    /// clears more than one ball and windmills remain, so the caller's clock ends after the last
    /// round.
    /// </summary>
    private void windAgainAuto(ref float delayTime)
    {
        _stepResult = _gameLogic.WindStep();
        delayTime = delayTime + 0.1f;
        StartCoroutine(playWindAnimation(delayTime, _stepResult));
        float windMoveTime = getMoveSpriteTime(_stepResult.lstWindmillChangeResult, 0.12f);

        delayTime = delayTime + (windMoveTime == 0 ? 0 : windMoveTime + 0.3f);

        delayTime += playClearAnimByStepResult(_stepResult, delayTime);

        bool hasClearBall = false;
        HasClearBall(_stepResult.clearResult, ref hasClearBall);
        if (hasClearBall)
        {
            List<TileBase> lstWindmill = _gameLogic._board.GetWindmill();
            if (lstWindmill.Count > 0)
            {
                windAgainAuto(ref  delayTime);
                _isClearAnyBall = true;
            }
        }

    }

    /// <summary>
    /// Reports whether the clear removed balls. One result counts only when it holds more than one
    /// ball. When it holds none or one, the chain of bomb results is followed only if bombs
    /// exploded and left a result. Otherwise the flag is forced back to false. So callers see true only if some link
    /// of the chain cleared two or more balls.
    /// </summary>
    private void HasClearBall(WuZiLianZhu.ClearResult clearResult, ref bool hasClearBall)
    {
        if (clearResult.lstBall.Count > 1)
        {
            hasClearBall = true;
            return;
        }
        else
        {
            if (clearResult.lstExplodeBomb.Count > 0 && clearResult.bombClearResult != null)
            {
                HasClearBall(clearResult.bombClearResult, ref hasClearBall);
            }
            else
            {
                hasClearBall = false;
                return;
            }

        }
    }
    #endregion

    #region Delay Functions
    /// <summary>
    /// Walks the clear chain once the clear animation is done and creates sprites for new bombs,
    /// space bombs and stick grenades, each with the same generate sound. Other new special kinds
    /// get no sprite here.
    /// </summary>
    IEnumerator delayGenerateNewBomb(float delay, WuZiLianZhu.ClearResult cr)
    {
        yield return new WaitForSeconds(delay);
        WuZiLianZhu.ClearResult thisCr = cr;
        while (thisCr != null)
        {
            if (thisCr.lstNewSpecialTile != null && thisCr.lstNewSpecialTile.Count > 0)
            {
                foreach (SpecialTile st in thisCr.lstNewSpecialTile)
                {
                    if (st.IsBomb())
                    {
                        // New plain bombs play a debut animation; new stick grenades play the mix
                        // effect through createStickGrenade instead.
                        GameObject objNewBomb = CreateBomb(st);
                        SpriteBomb sp = objNewBomb.GetComponent<SpriteBomb>();
                        sp.PlayDebutAnim();

                        //特殊道具发生时播放该音效
                        SoundEffectManager.sharedSoundManager().PlaySoundEffect("Generate",0.6f, 0.1f);
                    }
                    else if (st.IsSpaceBomb())
                    {
                        _gsFactory.CreateSpaceBomb(goNodeSpaceBomb, st);
                        //特殊道具发生时播放该音效
                        SoundEffectManager.sharedSoundManager().PlaySoundEffect("Generate", 0.6f, 0.1f);
                    }
                    else if (st.IsStickGrenade())
                    {
                        GameObject objStickGrenade = createStickGrenade(st, true);
                        //特殊道具发生时播放该音效
                        SoundEffectManager.sharedSoundManager().PlaySoundEffect("Generate", 0.6f, 0.1f);
                    }
                }
            }

            if (thisCr.bombClearResult == null)
            {
                break;
            }
            thisCr = thisCr.bombClearResult;
        }
    }

    /// <summary>
    /// Applies one link of a clear chain. It adds score, shows a combo popup when the combo is
    /// above 1 and balls cleared, and animates walls, jellies, balls, specials and living tiles. If
    /// bombs explode, it schedules itself again for the chained result.
    /// </summary>
    IEnumerator delayClearObjectOnBoard(float delay, WuZiLianZhu.StepResult stepResult, bool addCombo = true)
    {
        yield return new WaitForSeconds(delay);

        // Bubble scores over cleared objects appear only in Endless mode.
        bool isShowBubbleScore = (_stagecofig.stageMode == TALVOZOStageMode.Endless);

        _gameLogic.AddScore(stepResult, addCombo);
        updateScore();

        if (_gameLogic.GetCombo() > 1 && stepResult.clearResult.lstBall.Count > 0)
        {
            createCombo(_gameLogic.GetCombo());
        }

        WuZiLianZhu.ClearResult cr = stepResult.clearResult;

        // When the clear set off a chain, this link's jellies and walls are attacked directly.
        // Otherwise the board's walls, jellies, dead living tiles and covered tiles are refreshed
        // from GameLogic.
        if (cr.bombClearResult != null)
        {
            _boardAnimMgr.AttackJellys(cr.lstJelly);
            _boardAnimMgr.AttackWalls(cr.lstWallTile);
        }
        else
        {
            _boardAnimMgr.UpdateWall(_gameLogic._board.GetWallTiles(), isShowBubbleScore);
            _boardAnimMgr.UpdateJellyTiles(_gameLogic._board.GetJellyTiles());
            _boardAnimMgr.UpdateDeadLiving(isShowBubbleScore);
            updateCoveredTile(stepResult);
        }

        _boardAnimMgr.DestroyBall(cr.lstBall, isShowBubbleScore);
        // Clears caused by a skill do not charge the skill bar.
        if (!_isSkillClear)
            chargeSkill(cr.lstBall);

        _boardAnimMgr.AttackSpeicalTile(cr.lstSpecialTile, cr.lstBeAttackedSpecialTile,isShowBubbleScore);
        _boardAnimMgr.AttackLiving(cr.lstBeAttackedLivingTile);

        if (cr.lstExplodeBomb.Count > 0)
        {
            // The next link waits the space-bomb and explosion animation lengths, and addCombo
            // carries through the whole chain.
            float delayTimeBombExplode = SpriteSpaceBomb.Duration + SpaceBombExplodeAnimMono.Duration;
            _boardAnimMgr.BombExplode(cr.lstExplodeBomb, cr.bombClearResult);

            if (cr.bombClearResult != null)
            {
                // A bare StepResult holding only the chained clear result is enough for the
                // recursive call, which reads nothing else.
                WuZiLianZhu.StepResult sr = new WuZiLianZhu.StepResult();
                sr.clearResult = cr.bombClearResult;
                StartCoroutine(delayClearObjectOnBoard(delayTimeBombExplode, sr,addCombo));
            }
        }
    }
    #endregion

    #region Private Function

    /// <summary>
    /// Only ball sprites are rebound; a null object or another sprite type is left unchanged. For a
    /// ball, newTile must be a BallTile.
    /// </summary>
    private void resetTileData(GameObject goObj, WuZiLianZhu.TileBase newTile)
    {
        if (goObj != null && goObj.GetComponent<SpriteBall>())
        {
            SpriteBall sp = goObj.GetComponent<SpriteBall>();
            sp.SetBallData((BallTile)newTile);
        }
    }

    /// <summary>
    /// Replaces sprites instead of tweening them. Each cleared tile's sprite goes back to the pool
    /// first, then new sprites are created for the new tiles, so the lookups run before any new
    /// sprite shares their coordinates.
    /// </summary>
    public void ClearAndChangeEachOther(WuZiLianZhu.TileBase firstTitle, WuZiLianZhu.TileBase lastTitle, WuZiLianZhu.ChangeResult changeResult)
    {
        //destroy sprites and recreate them as new
        foreach (WuZiLianZhu.WallTile wallTile in changeResult.lstClearWallTile)
        {
            GameObject wallObj = GetWallByTile(wallTile);
            ObjectPoolManager.DestroyPooled(wallObj);
        }

        foreach (WuZiLianZhu.JellyTile jellyTile in changeResult.lstClearJelly)
        {
            GameObject jellyObj = getJellyByTile(jellyTile);
            ObjectPoolManager.DestroyPooled(jellyObj);
        }

        foreach (WuZiLianZhu.BallTile ball in changeResult.lstClearBall)
        {
            GameObject ballObj = GetBallByTile(ball);
            ObjectPoolManager.DestroyPooled(ballObj);
        }

        foreach (WuZiLianZhu.SpecialTile st in changeResult.lstClearBomb)
        {
            GameObject stObj = GetSpecialTileObjectByTile(st);
            ObjectPoolManager.DestroyPooled(stObj);
        }
        foreach (WuZiLianZhu.CoveredTile ct in changeResult.lstClearCovered)
        {
            GameObject ctObj = GetCoveredTileSprite(ct);
            ObjectPoolManager.DestroyPooled(ctObj);
        }

        foreach (WuZiLianZhu.LivingTile lt in changeResult.lstClearLiving)
        {
            GameObject ltObj = GetLivingTileSprite(lt);
            ObjectPoolManager.DestroyPooled(ltObj);
        }

        foreach (WuZiLianZhu.WallTile wallTile in changeResult.lstNewWallTile)
        {
            // When the change holds exactly two new jellies, neither walls nor jellies are
            // recreated; any other count recreates both.
            if (changeResult.lstNewJelly.Count != 2)
            {
                createWalllSprite(wallTile);
            }
        }

        foreach (WuZiLianZhu.BallTile ball in changeResult.lstNewBall)
        {
            createBallSprite(ball);
        }

        foreach (WuZiLianZhu.JellyTile jellyTile in changeResult.lstNewJelly)
        {
            if (changeResult.lstNewJelly.Count != 2)
            {
                _gsFactory.CreateJellyTile(goNodeJellyTile, jellyTile);
            }
        }

        // New special tiles use the same per-kind creators as CreateBoard, and grenades play the
        // mix effect by default.
        foreach (WuZiLianZhu.SpecialTile st in changeResult.lstNewBomb)
        {
            if (st.IsBomb())
            {
                CreateBomb(st);
            }
            else if (st.IsSpaceBomb())
            {
                _gsFactory.CreateSpaceBomb(goNodeSpaceBomb, st);
            }
            else if (st.IsStickGrenade())
            {
                createStickGrenade(st);
            }
            else if (st.IsInkBottle())
            {
                createInkBottle(st);
            }
            else if (st.IsInk())
            {
                createInk(st);
            }
        }

        foreach (WuZiLianZhu.CoveredTile ct in changeResult.lstNewCovered)
        {
            createCoverdTile(ct);
        }

        foreach (WuZiLianZhu.LivingTile lt in changeResult.lstNewLiving)
        {
            createlivingTile(lt);
        }

    }

    #endregion
    #region Endless Mode Functions

    /// <summary>
    /// The countdown reaching zero counts as a loss.
    /// </summary>
    public void timeLimitModeTimeUp()
    {
        gameLose();
    }

    /// <summary>
    /// Example: remain 125.7 casts to 125, giving 2 minutes and (int)(125.7 - 120) = 5 seconds,
    /// shown as "02:05".
    /// </summary>
    public void timeLimitModeUpdate(float remain)
    {
        int min = (int)remain / 60;
        int sec = (int)(remain - min * 60);

        lblTimeReamin.text = string.Format("{0:D2}", min) + ":" + string.Format("{0:D2}", sec);

    }

    private void countRemainTimeLableToZero(float time)
    {
    }
    #endregion

    #region Show Dialog

    /// <summary>
    /// Starts the win sequence: success animation at dialog depth, the goals' completion animation,
    /// two sounds and the end mask. When the animation ends it opens showDialogWin, which saves the
    /// record.
    /// </summary>
    void stageWin()
    {
        GameObject goSuccess = NGUITools.AddChild(gameObject, prefabAnimSuccess);

        stageGoalsPanel.PlayGoalsCompleteAnim(0.7f);
        SoundEffectManager.sharedSoundManager().PlaySoundEffect("Hint", 0.7f, 0.25f);
        SoundEffectManager.sharedSoundManager().PlaySoundEffect("Spark", 0.5f, 0.36f);
        showEndMask(true);

        Vector3 animSuccessPos = goSuccess.transform.localPosition;
        goSuccess.transform.localPosition = new Vector3(animSuccessPos.x, animSuccessPos.y, PlayerMapDefine.DIALOG_ZPOS);
        goSuccess.GetComponent<AnimSuccess>().Play(showDialogWin);

        _gameOperation.CancelSelectTool(null);
    }

    /// <summary>
    /// Thresholds are checked from highest to lowest. Example: a score of at least star3 gets 3
    /// stars; below star1 gives 0.
    /// </summary>
    private int getStar()
    {
        if (_gameScore >= _stagecofig.star3)
            return 3;
        if (_gameScore >= _stagecofig.star2)
            return 2;
        if (_gameScore >= _stagecofig.star1)
            return 1;
        return 0;
    }

    /// <summary>
    /// A new record starts with this run's score. An existing one keeps the higher of the old and
    /// new best. Hard and SuperStar flags are only ever set to true here, never cleared. The star
    /// field keeps the most stars a win's score earned.
    /// </summary>
    private void saveStageRecord()
    {
        GameDataManager dataManager = GameDataManager.Instance();

        TALVOZOStageRecord stageRecord = dataManager.GetStageRecord(_stagecofig.id);
        if (stageRecord == null)
        {
            stageRecord = new TALVOZOStageRecord();
            stageRecord.id = _stagecofig.id;
            stageRecord.bestScore = _gameScore;
            stageRecord.star = getStar();
            stageRecord.hard = false;
            stageRecord.superStar = false;
        }
        else
        {
            int star = getStar();
            stageRecord.star = star > stageRecord.star ? star : stageRecord.star;
            stageRecord.bestScore = _gameScore > stageRecord.bestScore ? _gameScore : stageRecord.bestScore;
            if (_stageDifficulty == TALVOZOStageDifficulty.Hard)
            {
                stageRecord.hard = true;
            }
            else if (_stageDifficulty == TALVOZOStageDifficulty.SuperStar)
            {
                stageRecord.superStar = true;
            }
        }

        // Where the record goes depends on the stage: Branch stages complete as branch stages, the
        // newest stage completes as new progress, and replayed stages only store the record.
        if (_stageDifficulty == TALVOZOStageDifficulty.Branch)
        {
            dataManager.CompleteBranchStage(stageRecord);
        }
        else if (_stageId == dataManager.GetLastStageId())
        {
            dataManager.CompleteNewStage(stageRecord);
        }
        else
        {
            dataManager.SetStageRecord(stageRecord);
        }

    }

    /// <summary>
    /// Adds score to the controller's total after a delay, pushes the sum back into GameLogic, and
    /// updates the endless panel.
    /// </summary>
    private void delayUpdateScore(float delay, int score)
    {
        StartCoroutine(doDelayUpdateScore(delay, score));
    }

    IEnumerator doDelayUpdateScore(float delay, int score)
    {
        yield return new WaitForSeconds(delay);
        _gameScore += score;
        _gameLogic.SetScore(_gameScore);
        if (_stagecofig.stageMode == TALVOZOStageMode.Endless)
        {
            uiEndlessMode.UpdateScore(_gameScore);
        }
    }

    /// <summary>
    /// The dialog is built before saveStageRecord runs, so it receives the record as it was before
    /// this win. Branch wins use their own dialog. A win on the newest stage passes no record, and
    /// a replay passes the selected stage's stored record.
    /// </summary>
    void showDialogWin()
    {
        int curBestStage = GameDataManager.Instance().SelectedStage;
        int lastStageID = GameDataManager.Instance().GetLastStageId();

        if (_stageDifficulty == TALVOZOStageDifficulty.Branch)
        {
            GameObject goDlg = TTPGameKit.TTPTools.createDialogObject(gameObject, prefabDialogBranchWin, PlayerMapDefine.DIALOG_ZPOS);
            DialogBranchWin dlgCom = goDlg.GetComponent<DialogBranchWin>();
            dlgCom.Show(_stagecofig, _stageDifficulty, null, _gameScore, delegateGoToHome, delegateRepeat, delegateNextStage);
        }
        else if (curBestStage == lastStageID)
        {
            GameObject goDlg = TTPGameKit.TTPTools.createDialogObject(gameObject, prefabDialogGameWin, PlayerMapDefine.DIALOG_ZPOS);
            DialogGameWin dlgCom = goDlg.GetComponent<DialogGameWin>();
            dlgCom.Show(_stagecofig, _stageDifficulty, null, _gameScore, delegateGoToHome, delegateRepeat, delegateNextStage);
        }
        else
        {
            GameObject goDlg = TTPGameKit.TTPTools.createDialogObject(gameObject, prefabDialogGameWin, PlayerMapDefine.DIALOG_ZPOS);
            DialogGameWin dlgCom = goDlg.GetComponent<DialogGameWin>();
            TALVOZOStageRecord stageRecord = GameDataManager.Instance().GetStageRecord(curBestStage);

            dlgCom.Show(_stagecofig, _stageDifficulty, stageRecord, _gameScore, delegateGoToHome, delegateRepeat, delegateNextStage);
        }

        saveStageRecord();
        _stageLogMgr.SetStageEndLog(_gameLogic._board.GetEmptyTiles().Count, PlayerStageLogManager.TALVOZOGameEndType.Sucess);
    }

    /// <summary>
    /// If the mask has an Animator, its Open state is played at 2.5x speed.
    /// </summary>
    private void showEndMask(bool isPlay)
    {
        goEndMask.SetActive(isPlay);
        if (goEndMask.GetComponent<Animator>())
        {
            Animator animator = goEndMask.GetComponent<Animator>();
            animator.Play("Open");
            animator.speed = 2.5f;
        }
    }
    private void showEndlessModeFinishDialog()
    {
        GameObject goDlg = TTPGameKit.TTPTools.createDialogObject(gameObject, prefabDialogEndlessModeFinish, PlayerMapDefine.DIALOG_ZPOS);
        DialogEndlessModeFinish dlgCom = goDlg.GetComponent<DialogEndlessModeFinish>();
        dlgCom.Show(_stagecofig, _gameLogic, delegateGoToHome);
    }

    /// <summary>
    /// Endless has no fail screen and opens the finish dialog instead. Other modes play the fail
    /// animation at dialog depth, log a Lose, and show the lose dialog when the animation ends.
    /// </summary>
    public void gameLose()
    {
        if (_stagecofig.stageMode == TALVOZOStageMode.Endless)
        {
            GameDataManager dataManager = GameDataManager.Instance();
            int score = _gameLogic.GetScore();

            List<int> lstEndlessRecord = dataManager.GetEndlessRecord();
            if (EndlessMode.IsInBestScore(score, lstEndlessRecord))
            {
            }
            showEndlessModeFinishDialog();

            return;
        }

        GameObject go = NGUITools.AddChild(gameObject, prefabAnimFail);

        Vector3 animFailPos = go.transform.localPosition;
        go.transform.localPosition = new Vector3(animFailPos.x, animFailPos.y, PlayerMapDefine.DIALOG_ZPOS);
        go.GetComponent<AnimationController>().play(showDialogLose);
        _stageLogMgr.SetStageEndLog(_gameLogic._board.GetEmptyTiles().Count, PlayerStageLogManager.TALVOZOGameEndType.Lose);
    }

    void showDialogLose()
    {
        GameObject goDlg = TTPGameKit.TTPTools.createDialogObject(gameObject, prefabDialogGameLose, PlayerMapDefine.DIALOG_ZPOS);

        int nextStageID = _stageId;
        goDlg.GetComponent<DialogGameLose>().Show(_stagecofig, delegateGoToHome, delegateRepeat);
    }

    /// <summary>
    /// PopGameSceneOption tells the scene manager where to go after the pop. This controller uses 1
    /// for home and quit, 2 for the next stage and 3 for restart.
    /// </summary>
    void delegateNextStage()
    {
        TALVOZOSceneManager.PopGameSceneOption = 2;
        TTPLogger.Log("delegateNextStage()");
        popScene();

    }

    void delegateRepeat()
    {
        TTPLogger.Log("delegateRepeat()");
        RestartGame();
    }

    void delegateGoToHome()
    {
        TTPLogger.Log("delegateLevel()");
        TALVOZOSceneManager.PopGameSceneOption = 1;
        popScene();
    }

    /// <summary>
    /// The goal panel is updated only when this step's clear contains something a goal counts;
    /// Endless has no goals.
    /// </summary>
    void updateStageGoal()
    {
        if (_stagecofig.stageMode == TALVOZOStageMode.Endless)
            return;

        if (stageGoalsPanel.HasGoalInAllClear(_stepResult.clearResult))
            stageGoalsPanel.UpdateGoal(_gameLogic._stageGoal.lstClearGoal, playShakeResidualGoals);

    }

    void updateAchievement()
    {
        AchievementManager.Instance().CheckElementInClearResult(_stepResult.clearResult, _isSkillClear);
    }

    public void FlyAnimateCallBack(WuZiLianZhu.SpriteTile st)
    {
        stageGoalsPanel.PlayClearGoalAnimate(st, goEffectNode);
    }


    /// <summary>
    /// For each remaining goal of type Jelly or Stone, every sprite under the jelly node shakes
    /// after delay; a null list does nothing.
    /// </summary>
    void playShakeResidualGoals(List<TALVOZOStageClearGoal> lstGoal, float delay)
    {
        if (lstGoal == null)
            return;

        foreach (TALVOZOStageClearGoal goal in lstGoal)
        {
            if (goal.type == (int)TALVOZOClearModeType.Jelly)
            {
                foreach (Transform child in goNodeJellyTile.transform)
                {
                    SpriteTile sp = child.GetComponent<SpriteTile>();
                    sp.DelayPlayShakeRotaion(delay);
                }
            }
            else if (goal.type == (int)TALVOZOClearModeType.Stone)
            {
                foreach (Transform child in goNodeJellyTile.transform)
                {
                    SpriteTile sp = child.GetComponent<SpriteTile>();
                    sp.DelayPlayShakeRotaion(delay);
                }
            }
        }


    }
    #endregion

    #region Screen Touch Control
    /// <summary>
    /// Inverted on purpose: clickable means the blocking collider is off.
    /// </summary>
    public void SetScreenClickable(bool isClickable)
    {
        goCollider.SetActive(!isClickable);
    }
    #endregion

    /// <summary>
    /// GameLogic owns the real score. This copies it into _gameScore, which getStar and the dialogs
    /// read, and updates the endless panel.
    /// </summary>
    private void updateScore()
    {
        _gameScore = _gameLogic.GetScore();
        if (_stagecofig.stageMode == TALVOZOStageMode.Endless)
        {
            uiEndlessMode.UpdateScore(_gameScore);
        }
    }

    public List<BallTile> GetSuggestionBalls()
    {
        return _gameLogic.GetSuggestionBalls();
    }

    /// <summary>
    /// Turns the stopper on for the rest of the game, until an auto step uses it up.
    /// </summary>
    public void SetStopperBlock()
    {
        _blockNextBall = true;
    }

    public bool GetStopperBlock()
    {
        return _blockNextBall;
    }
    public void SetFreezeNewBall(bool isFreeze)
    {
        _isFreezeNewBall = isFreeze;
    }
    public void SetSkillClear()
    {
        _isSkillClear = true;
    }

    IEnumerator guideNewBallNext(float delay, List<GameObject> lstHightLight)
    {
        yield return new WaitForSeconds(delay);

        GameGuideManager guideMng = GameGuideManager.SharedGameGuideManagerManager();
        guideMng.BeginNewGuide(TALVOZODefine.NewBallNext, firstNewBallDone);
        guideMng.ResetHightLight(lstHightLight);
    }

    /// <summary>
    /// Blocks input right away rather than when the delayed animation starts, so no move can begin
    /// during the wait.
    /// </summary>
    public void DelayPlayStepAnimation(float delay, WuZiLianZhu.StepResult result, GameObject goBall = null, bool addCombo = true)
    {
        SetScreenClickable(false);
        StartCoroutine(playStepAnimation(delay, result, goBall, addCombo));
    }

    IEnumerator playStepAnimation(float delay, WuZiLianZhu.StepResult result, GameObject goBall = null, bool addCombo = true)
    {
        yield return new WaitForSeconds(delay);
        PlayStepAnimation(result, goBall, addCombo);
    }

    public WuZiLianZhu.GameLogic GetLogic()
    {
        return _gameLogic;
    }

    public WuZiLianZhu.StageConfig GetStageConfig()
    {
        return _stagecofig;
    }

    //ugly code, set value in order to use StepResult
    public void SetStepResult(StepResult newStepResult)
    {
        // checkFirstClear, cbBallMoveToDone and stepDone read _stepResult rather than a parameter,
        // so a caller animating its own result must store it here first.
        _stepResult = newStepResult;
    }

    public StepResult GetStepResult()
    {
        return _stepResult;
    }

    /// <summary>
    /// The combo popup stays for 3 s, and the count is passed to achievements for combo records.
    /// </summary>
    void createCombo(int comboCount)
    {
        GameObject go = NGUITools.AddChild(gameObject, prefabCombo);

        DialogGameCombo combo = go.GetComponent<DialogGameCombo>();
        combo.Show(comboCount, 3f);

        AchievementManager.Instance().CheckComboRecord(comboCount);
    }

    //************************使用道具

    #region Public Functions

    public void UpdateSkin()
    {
        // Plays the hourglass effect for 1 s and swaps the skin after 0.38 s; resetBoardSkin is
        // invoked by its name string.
        GameObject hourGlassEffect = TALVOZOSpriteFactory.sharedPrefabManager().prefabHourglassScreenEffect;
        GameObject go = NGUITools.AddChild(goEffectNode, hourGlassEffect);

        Destroy(go, 1.0f);
        Invoke("resetBoardSkin", 0.38f);
    }

    /// <summary>
    /// Rebuilds only what the board skin draws: the pipe sprite, the edges and all board-tile
    /// sprites. Balls and the other layers keep their sprites.
    /// </summary>
    public void resetBoardSkin()
    {

        spConduit.atlas = BoardSkinManager.Instance().GetBoardAtals();
        spConduit.spriteName = BoardSkinManager.Instance().GetPipeSpriteName();

        _edgeCreator = new BoardEdgeCreator();
        _edgeCreator.Init(_gameLogic._board, goNodeBoardEdge, goNodeAvtiveAreaEdge);

        ObjectPoolManager.DestroyChildPooled(goNodeTile);
        foreach (BoardTile bt in _gameLogic._board._lstBoardTiles)
        {
            BoardTileType tileType = bt.GetType();
            SpritePressDelegate pressCallBack = _gameOperation.OnEmptyTilePress;
            SpriteDragDelegate dragCallback = _gameOperation.OnEmptyTileDrag;

            if (tileType == BoardTileType.Invisible)
            {
                continue;
            }
            else if (tileType == BoardTileType.Enabled)
            {
                _gsFactory.CreateBoardTile(goNodeTile, bt, true, pressCallBack, dragCallback);
            }
            else if (tileType == BoardTileType.Occupied)
            {
                _gsFactory.CreateBoardTile(goNodeTile, bt, false, pressCallBack, dragCallback);
            }
        }
    }

    /// <summary>
    /// Charges power from the world positions of the cleared balls' sprites, so each listed ball
    /// must still have a sprite when this runs.
    /// </summary>
    private void chargeSkill(List<WuZiLianZhu.BallTile> lstBt)
    {
        List<Vector3> lstClearPos = new List<Vector3>();
        foreach (BallTile bt in lstBt)
        {
            GameObject goBall = GetBallByTile(bt);
            lstClearPos.Add(goBall.transform.position);
        }
        _gameSkill.ChargePower(lstClearPos);
    }

    /// <summary>
    /// Continue path after a loss offer: the step status goes back to InProgress, the phase flags
    /// are cleared and input is turned back on.
    /// </summary>
    private void useSkillInLose()
    {
        SetScreenClickable(true);
        _stepResult.gameStatus = TALVOZOGameStatus.InProgress;
        _isClearAnyBall = false;
        _isFreezeNewBall = false;
        _isSkillClear = false;
        TTPLogger.Log("useSkillInLose");
    }

    public void BtnTestClick()
    {
        addRandScore();
    }

    /// <summary>
    /// Random.Range with integers excludes the upper bound, so 50 to 99 points are added before the
    /// score display refreshes.
    /// </summary>
    void addRandScore()
    {
        int score = UnityEngine.Random.Range(50, 100);
        _gameLogic.AddScore(score);
        updateScore();
    }

    #endregion 

    #endregion
}
