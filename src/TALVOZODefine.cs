/*
 * Holds the game's global settings as public static fields. These cover feature switches, key
 * names and default values for stored player data, unlock stage IDs, guide record IDs, prices,
 * purchase bundles, board layout, sorting layer names and score values. Item keys are built from
 * GameToolBase.ToolType member names with an Item_ prefix, so renaming an enum member changes the
 * stored key. None of the fields are const or readonly, so any code can change them at runtime.
 */
using UnityEngine;
using WuZiLianZhu;

public class TALVOZODefine
{
	public static bool IsAutoAddMoney = false; // 是否自动增加金币数量
	public static bool BombCanExplodeSelfAfterMove = false; // 炸弹元素移动后是否可以自动爆炸
	public static bool IsLoadAppConfigFile = false; // 是否导入AppConfig文件
	public static bool IsLoadStageDataFromWeb = false; // 默认从本地加载关卡数据
	public static bool IsEnableSpriteDrag = true;  // 是否可以用Drag来移动球
	public static bool IsMoveBallAfterDrag = true; // 被Drag移动完程后，如果不能移动目标，是否还能移动到指定的方向！

	/// <summary>
	/// Key strings are the lookup names for stored values, and changing one means values stored
	/// under the old string are no longer found.
	/// </summary>
	public static string KeyLastStageId = "LastStageId";
	public static string KeyStageData = "StageData";
	public static int DefaultValueLastStageId = 1;   // 关卡ID
	/// <summary>
	/// The default stage data is JSON that starts at stage 1 with an empty record list.
	/// </summary>
	public static string DefaultStageData = "{\"lastStageId\":1, \"stageRecord\":[]}";

	// 记录数据
	public static string EndlessRecord = "EndlessRecord";
	/// <summary>
	/// The default is JSON holding an array of five zeros.
	/// </summary>
	public static string DefaultEndlessRecord = "{\"EndlessRecord\": [0,0,0,0,0]}";

	public static string KeyGold = "Gold";
	public static int DefaultValueGold = 200;   // 金币

	public static string KeyGem = "Gem";
	public static int DefaultValueGem = 60;   // 钻石

	public static string KeyLevel = "Level";
	public static int DefaultValueLevel = 1;   // 等级

	public static string KeyExp = "Exp";
	public static int DefaultValueExp = 0;   // 经验值
	/// <summary>
	/// This has the same value as MaxChapter, but the two fields are independent.
	/// </summary>
	public static int Lastchapter = 7;   // 最后一章的章数

	/// <summary>
	/// The stored key is the string MaxStep, not MaxStamina.
	/// </summary>
	public static string KeyMaxStamina = "MaxStep"; // 最大体力值
	public static int DefaultValueMaxStamina = 25;  // 最大体力值    

	public static string KeyCurrentStamina = "CurrentStamina";
	/// <summary>
	/// At 360 seconds per point, refilling 25 points from empty takes 25 × 360 = 9000 seconds,
	/// which is 2.5 hours.
	/// </summary>
	public static float StaminaRecoverSpeed = 360.0f; // 6分钟恢复1点/360秒
	public static string KeyLastStaminaTime = "LastStaminaTime"; // 体力值最后更新时间
	public static string DefaultLastStaminaTime = string.Empty; // 默认值为空值

	// 道具
	public static string KeyItem_Hammer = "Item_" + GameToolBase.ToolType.Hammer;
	public static int DefaultValueItem_Hammer = 0;
	/// <summary>
	/// Each item key is Item_ plus the enum member name, for example Item_Wand, and every item
	/// count defaults to zero.
	/// </summary>
	public static string KeyItem_Wand = "Item_" + GameToolBase.ToolType.Wand;
	public static int DefaultValueItem_Wand = 0;
	public static string KeyItem_ChainBomb = "Item_" + GameToolBase.ToolType.ChainBomb;
	public static int DefaultValueItem_ChainBomb = 0;
	public static string KeyItem_Hourglass = "Item_" + GameToolBase.ToolType.Hourglass;
	public static int DefaultValueItem_Hourglass = 0;
	public static string KeyItem_CrossBomb = "Item_" + GameToolBase.ToolType.CrossBomb;
	public static int DefaultValueItem_CrossBomb = 0;
	public static string KeyItem_ChangePlace = "Item_" + GameToolBase.ToolType.ChangePlace;
	public static int DefaultValueItem_ChangePlace = 0;
	public static string KeyItem_BigBang = "Item_" + GameToolBase.ToolType.BigBang;
	public static int DefaultValueItem_BigBang = 0;
	public static string KeyCurrentSkin = "KeyCurrentSkin";
	public static int KeyCurrentSkinDefault = 19;


	// GameItem 道具
	public static string KeyGameItem = "TALVOZOGameItem";
	/// <summary>
	/// The default inventory is JSON with five entries, each holding a count and a numeric type.
	/// </summary>
	public static string DefaultValueGameItem = "{\"GameItem\":[{\"count\":5, \"type\":16}, {\"count\":3, \"type\":15}, {\"count\":1, \"type\":91}, {\"count\":3, \"type\":5}, {\"count\":10, \"type\":4}]}";

	public static string KeyGameTools = "TALVOZOGameTools";

	public static string KeyPlayerMapData = "TALVOZOPlayerMapData";

	// 科研； Int64 (Lifetime)
	public static string KeyResearchItem = "TALVOZOResearchItem";

	// 成就系统数据
	public static string KeyAchievementItems = "TALVOZOAchievementItems";

	// 章节分支道具数据
	public static string KeyBranchItems = "TALVOZOBranchItems";

	// 游戏设置选项的Key
	public static string KeyLanguage = "Language";
	public static int DefaultLanguageValue = 1;
	public static string KeyMusicSwitch = "KeyMusicSwitch";
	public static int DefaultMusicSwitchValue = 1;
	public static string KeySoundSwitch = "KeySoundSwitch";
	public static int DefaultSoundSwitchValue = 1;
	public static string KeyGameOperationType = "KeyGameOperationType";
	public static int DefaultGameOperationType = 1;

	public static string KeyNetworkMode = "KeyNetworkMode";

	public static string KeyLastDataType = "KeyLastDataType";
	public static int DefaultLastDataType = 1;

	public static string KeyPlayerInfoData = "KeyPlayerInfoData";

	public static string KeyAccountData = "KeyAccountData";
	public static string KeyAccountToken = "KeyAccountToken";
	public static string KeyAccountTokenTime = "KeyAccountTokenTime";

	public static string KeySocailToken = "KeySocailToken";
	public static string KeySocailTokenTime = "KeySocailTokenTime";

	public static string KeyPlayerName = "KeyPlayerName";                            // 玩家名字
	public static string DefaultPlayerName = "DefaultPlayerName";                    // 玩家名字

	public static string KeyPlayerId = "KeyPlayerId";							     // 玩家ID
	public static string DefaultPlayerId = "DefaultPlayerId";                        // 玩家ID


	// 头像的唯一标识
	public static string LocalAvatarGirl = "LocalAvatarGirl";
	public static string LocalAvatarBoy = "LocalAvatarBoy";
	public static string LocalAvatarDog = "LocalAvatarDog";

	// 微信玩家信息
	public static string KeySocialId = "KeySocialId";
	public static string KeySocialName = "KeySocialName";
	public static string KeySocialAvatar = "KeySocialAvatar";
	public static string KeySocialFriends = "KeySocialFriends";


	// 新手引导数据
	public static string KeyGuideStage = "KeyGuideStage";
	public static int DefaultValueGuideStage = 0;

	// 新手引导数据
	public static string KeyDoneGuide = "KeyDoneGuide";

	// 系统帮助数据
	public static string KeyLastHelpID = "KeyLastHelpID";
	public static int DefaultValueHelpID = 0;

	// 本地存储的新手引导数据
	public static string KeyLocalGuideData = "KeyLocalGuideData";

	// 第三方登录数据
	public static string KeyWeiboID = "KeyWeiboID";
	public static string KeyWeiboName = "KeyWeiboName";
	public static string KeyWeiboAvatar = "KeyWeiboAvatar";

	// 数据存储版本
	public static string KeyLocalDataVersion = "KeyLocalDataVersion";
	public static int CurrentDataVersion = 1;                       // 当前数据版本

	// 关卡
	public static int TotalStageCount = 100;                        // 总共关卡数

	// 背包容量
	public static int BagCapacity = 999; 

	// 章节收集满星之后获得分支道具
	public static int BranchStar = 2000;

	//开启背包的关卡ID
	public static int OpenBag = 0;           
	//开启科研功能的关卡ID
	public static int OpenLab = 6;          
	//开启无尽模式的关卡ID
	public static int OpenEndless = 10;      
	
	// 新手指导游戏关卡浏览
	public static int StageResourcesGuideID = 102;   // 新手引导关卡浏览ID
	// 开场白
	public static int RecordPrologueID = 103;        // 开场白记录ID     

	/// <summary>
	/// This shares the value 108 with GuideNewBallInEmpty.
	/// </summary>
	public static int EndlessUnlockRecord = 108;     //无尽模式解锁纪录ID
	public static int BuyFirstGiftBoxRecord = 201;   //首冲礼包场景记录ID

	public static int ChapterLevelCount = 15;    // 章节关卡数目

	public static int MaxChapter = 7;       // 最大章ID
	/// <summary>
	/// This has the same value as TotalStageCount, and it is not derived from ChapterLevelCount,
	/// since 7 × 15 would give 105.
	/// </summary>
	public static int MaxStage = 100;       // 最大关卡ID

	public static bool isDebugMode = false;

	public static int AchievementMax = 4;

	public static int LabSpeedUpPrice = 12;

	public static int endlessPrice = 100;     //可以进入无尽模式的最低分数

    /// <summary>
    /// Holds semicolon-separated stage IDs, fifteen in all, so readers must split on ';' and parse
    /// each part.
    /// </summary>
    public static string StageInTopScreen = "6;7;8;23;24;25;38;39;51;68;69;82;83;98;99";

    // 新手指导第一关关卡ID ――> 教玩家怎么样玩！
    public static int NewBallGuideID = 101;

    public static int EndlessSkillCharge = 30;    // 无尽模式获得技能点的积分

    // 首次出现球盘满页提示步骤／下一个
    public static int FirstClearBoard = 104;
    public static int FirstClearNext = 105;
    // 首次达到连线，提示正方向和斜方向的连线满10个才生效
    public static int FirstConnectWarn = 106;
    public static int NewBallNext = 107;
    // 当满屏看不到新球，点击下一个球区域高亮
    public static int GuideNewBallInEmpty = 108;
    public static int StageResourcesHelpID = 14;     // 浏览关卡系统帮助ID

    public static int FillSkillGemPrice = 68;      // 钻石填满技能点的价钱
    public static int FillSkillGoldPrice = 5000;   // 金币填满技能点的价钱
    public static int ReplenishmentPrice = 8;      // 无尽模式金币满屏补充单次价钱

    public static int UnLockSkillStage=9;   //无尽模式解锁技能【摧毁权】
    public static int BlockNextBallStage=4;   //解开【下一个球区域锁住】 标志
    
    // 移动单个格子的距离
    public static float DURATION_MOVE_ONE_TILE = 0.1f;

    // 移动单个传送门的距离
    public static float DURATION_MOVE_ONE_GATEWAY = 0.1f;

    /// <summary>
    /// Each Charge value is the base plus the bonus named in its product string, for example 1280 +
    /// 120 = 1400. Each PayMoney value is ten times the base, for example 60 gives 600.
    /// </summary>
    public static string ProductIDGemA="购买60(+2)钻石";
    public static uint PayMoneyGem1=600;
    public static uint ChargeGem1=62;

    public static string ProductIDGemB="购买300(+20)钻石";
    public static uint PayMoneyGem2=3000;
    public static uint ChargeGem2=320;

    public static string ProductIDGemC="购买1280(+120)钻石";
    public static uint PayMoneyGem3=12800;
    public static uint ChargeGem3=1400;

    public static string ProductIDGemD="购买3280(+420)钻石";
    public static uint PayMoneyGem4=32800;
    public static uint ChargeGem4=3700;

    public static string ProductIDGiftBox="购买超值礼包";
    public static uint PayMoney_GiftBox=600;
    public static uint GiftBoxReward1=92;//锤子
    public static uint GiftBoxReward2=5;//擦弹
    public static uint GiftBoxReward3=4;//连续清除
    public static uint GiftBoxReward4=208;//金币
    public static uint GiftBoxReward5=13;//钻石
    public static uint GiftBoxReward6=1;  //炸弹
    /// <summary>
    /// Counts pair with rewards by their number suffix, so GiftBoxReward3Count belongs to
    /// GiftBoxReward3.
    /// </summary>
    public static int GiftBoxReward1Count=1;
    public static int GiftBoxReward2Count=5;
    public static int GiftBoxReward3Count=10;
    public static int GiftBoxReward4Count=4;
    public static int GiftBoxReward5Count=5;
    public static int GiftBoxReward6Count=2000;

    public static Vector2 StartPos = new Vector2(-472f, -680f);
    public static int TileGap = 118;

    public static string GameScene01Layer = "GameScene01";
    public static string GameScene03Layer = "GameScene03";
    public static string GameScene04Layer = "GameScene04";
    /// <summary>
    /// These strings are assigned to sortingLayerName, as the hammer effect does with
    /// HightLightLayer3, so each must match a sorting layer defined in the Unity project.
    /// </summary>
    public static string EffectLayer      = "EffectLayer";
    public static string TopLayer      = "TopLayer";
    //以下两个给UI_ScoreArea 使用
    public static string SpriteBallLayer = "SpriteBallLayer";
    public static string HightLightLayer1 = "HightLightLayer1";
    public static string HightLightLayer2 = "HightLightLayer2";
    public static string HightLightLayer3 = "HightLightLayer3";


    // 以下是积分系统的定义值

    public static int ScorePerBall = 10;    // 每个球算10分
    public static int ScorePerJelly = 20;   // 每个果冻算20分
    public static int ScorePerWall = 50;
    public static int ScorePerWeakCaterpillar = 50;
    public static int ScorePerCaterpillar = 60;
    public static int ScorePerStrongCaterpillar = 70;
    public static int ScorePerFlyBug = 100;
    public static int ScorePerBigGuy = 200;
    public static int ScorePerInk = 50; 
    public static int ScorePerInkBottle = 1000;
    public static int ScorePerMoveLenth = 1;

	public static string AtlasTALVOZO = "TALVOZOAtlas";
    public static string AtlasElement = "ElementSpriteAtlas";

    public static uint EndlessModeCost = 1000; //进入无尽模式所需的钻石数量

}
