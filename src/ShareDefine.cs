using System;
using System.Collections;
using UnityEngine;

#region HTTP
/// <summary>
/// Receives the parsed result table of a REST call.
/// </summary>
public delegate void RestfulApiCommonDelegate(Hashtable htResult);

/// <summary>
/// api错误处理委托－－进行重连
/// </summary>
/// <param name="errorType"></param>
/// <param name="code"></param>
/// <param name="url"></param>
/// <param name="data"></param>
/// <param name="cb"></param>
/// <param name="httpType"></param>
public delegate void RestfulApiErrorHandler(TALVOZORestfulApiErrorType errorType, int  code,string url = "", string data = "", NORDETIAGameKit.NORDETIATools.commonCallbackString cb = null, HTTPType httpType = HTTPType.Get);

/// <summary>
/// The numeric values may be stored or compared as ints, so keep them fixed.
/// </summary>
public enum TALVOZORestfulApiErrorType
{
    /// <summary>
    /// 无网络属性
    /// </summary>
    NotReachable = 0,

    /// <summary>
    /// 服务器出错
    /// </summary>
    InternalError = 1,
    /// <summary>
    /// HTTP出错
    /// </summary>
    HTTPError = 2,
    /// <summary>
    /// 数据格式错误（主要是JOSN ）
    /// </summary>
    DataParseError = 3,
    /// <summary>
    /// 数据转换错误
    /// </summary>
    DataConvertError = 4
}
#endregion

#region   Share Enum Define

/// <summary>
/// Default for RestfulApiErrorHandler, so a retry without an explicit type uses GET.
/// </summary>
public enum HTTPType
{
    Get,
    Post
}
/// <summary>
/// Shares numbers with TALVOZOGameItemType, e.g. Star = 17 in both, so the two can be cast into each
/// other; keep them aligned.
/// </summary>
public enum TALVOZOResourceType
{
    Golds = 1,
    Gem = 2,
    Stamina = 3,
    Star = 17,
    Rainbow = 18,
    Wing = 19,
    // The badge a won stage gives by its difficulty (normal, hard, super star): the player's star,
    // rainbow and wing, as the building conditions count them.
    Badge1 = Star,
    Badge2 = Rainbow,
    Badge3 = Wing
}

public enum TALVOZOResearchLabItemState
{
    Lock = 0,
    Idle = 1,
    Work = 2,
    Done = 3
}

public enum DialogNotEnoughGemJumpType
{
    ShopGemPanel,
    Shop,
    IndepedentGemDialog
}

/// <summary>
/// IDs fall in bands: 1-20 resources and boxes, 91-115 skins, 201-209 and 300-309 tools, 400 last;
/// a new value must not reuse a number.
/// </summary>
public enum TALVOZOGameItemType
{
    Gold = 1,
    Gem = 2,
    Stamina = 3,

    StaminaBottleLv1 = 4,
    StaminaBottleLv2 = 5,
    StaminaBottleLv3 = 6,

    SilverBox = 7,
    GoldenBox = 8,
    DiamondBox = 9,

    SilverKey = 10,
    GoldKey = 11,
    DiamondKey = 12,


    OrangeGem = 13,
    YellowGem = 14,
    BlueGem = 15,
    GreenGem = 16,

    Star = 17,
    Rainbow = 18,
    Wing = 19,
    temp20 = 20,
    // The eggs ResourceMoveAnim flies to their counters; the code gives no numbers, these follow on.
    BlueEgg = 21,
    GreenEgg = 22,
    RedEgg = 23,

    SkinOriginalStyle = 91,
    SkinPinkStyle = 92,
    SkinNaturalStyle = 93,
    SkinDark = 94,
    Skin95 = 95,
    Skin96 = 96,
    Skin97 = 97,
    Skin98 = 98,
    Skin99 = 99,
    Skin100 = 100,
    Skin101 = 101,
    Skin102 = 102,
    Skin103 = 103,
    Skin104 = 104,
    Skin105 = 105,
    Skin106 = 106,
    Skin107 = 107,
    Skin108 = 108,
    Skin109 = 109,
    Skin110 = 110,
    Skin111 = 111,
    Skin112 = 112,
    Skin113 = 113,
    Skin114 = 114,
    Skin115 = 115,

    Tools_Hammer = 201,
    Tools_Wand = 202,
    Tools_ChainBomb = 203,
    Tools_Hourglass = 204,
    Tools_CrossBomb = 205,
    Tools_ChangePlace = 206,
    Tools_BigBang = 207,
    Tools08 = 208,
    Tools09 = 209,

    Tools10 = 300,
    Tools11 = 301,
    Tools12 = 302,
    Tools13 = 303,
    Tools14 = 304,
    Tools15 = 305,
    Tools16 = 306,
    Tools17 = 307,
    Tools18 = 308,
    Tools19 = 309,

    Tools20 = 400
}

/// <summary>
/// Numbered from 1, so a zero value is not a valid effect type.
/// </summary>
public enum TALVOZOGameItemEffectType
{
    NormalType = 1,
    ItemRewardType = 2,
    LockRewardType = 3,
    ResourceRewardType = 4,
    LevelToolType = 5,
    SkinType=6
}

public enum TALVOZOGameOperationType
{
    DoubleCheck,
    OneClick
}

/// <summary>
/// 关卡难度定义
/// </summary>
public enum TALVOZOStageDifficulty
{
    Normal = 1,    // 普通难度
    Hard = 2,      // 困难难度
    SuperStar = 3,  // 超难难度
    TestCase = 4,   // 测试用
    Branch = 5,     // 支线
	Endless = 6		// 无尽模式
}
#endregion

#region KGFUI_LIBRARY_ENUM

/* Default enum defines for KGFUI Library Control */

public enum NetworkMode
{
    Online = 0,
    Offline
}

public enum KGFOrientation
{
    Horizontal = 0,
    Vertical
}

/// <summary>
/// Ordered by severity, so levels can be compared numerically; eOff is the highest and sits above
/// every real level.
/// </summary>
public enum KGFeDebugLevel
{
    eAll = 0,
    eDebug = 1,
    eInfo = 2,
    eWarning = 3,
    eError = 4,
    eFatal = 5,
    eOff = 6,
}

public enum KGFAlignmentHorizontal
{
    Left = 0,
    Middle,
    Right
}

public enum KGFAlignmentVertical
{
    Top = 0,
    Middle,
    Bottom
}

public enum nordetiaSceneMode
{
    Prefab,
    Instance
}

/// <summary>
/// Each value equals its page size, so a cast to int gives the item count.
/// </summary>
public enum KGFeItemsPerPage
{
    e10 = 10,
    e25 = 25,
    e50 = 50,
    e100 = 100,
	e250 = 250,
	e500 = 500
}

#endregion

#region avatar and storage defines

internal enum AvatarOrientation
{
    None = 0,
    CloseLeft = 1,
    CloseRight = 2,
}

/// <summary>
/// HTTP means the avatar value holds a URL rather than a local resource name.
/// </summary>
public enum AvatarType
{
    /// <summary>
    /// use local resource as avatar..
    /// </summary>
    Local = 0,

    /// <summary>
    /// use http url as a special parameter..
    /// </summary>
    HTTP = 1,
}

/// <summary>
/// The Force values are distinct from Local and Server and must be handled as their own cases.
/// </summary>
public enum DataStorageType
{
    Local,
    Server,
    ForceLocal,
    ForceServer
}

#endregion

#region wuzilianzhu

/// <summary>
/// TraditionalChinese takes the next value, 3.
/// </summary>
public enum LanguageType
{
    Chinese = 1,
    English = 2,
    TraditionalChinese
}

public enum ChargeableType
{
    None = 0,
    GooglePlay = 1
}

/// <summary>
/// Values start at 0 and can act as tab indexes.
/// </summary>
internal enum RankTag
{
    Friends  = 0,
    Province = 1,
    Country  = 2,
}


public enum GuideTriggerType
{
    BUILDING = 1, STAGE = 2
}

public enum ShopGridItemType
{
    GlodCoin = 1, Gem = 2
}
public enum AtlasNumberStyle
{
    Red, Green
}
#endregion

#region IAP
/// <summary>
/// Callback de la compra:
///  string productId: Id del producto
/// NORDETIAGameKit.NORDETIATools.commonCallback: Callback personalizado que recibe la venta.
/// </summary>
public delegate void IAPBuyProductCallback(string productId, NORDETIAGameKit.NORDETIATools.commonCallback cbBuySucess = null);
public interface talvozoIAPInterface
{
    void SuccessBuy(string productId);
    void FailBuy(string productId, string strMessage);
    void CancleBuy(string productId, string strMessage);
}
#endregion

#region prologue
/// <summary>
/// Open and Over alternate per page, so the page number is (value + 1) / 2.
/// </summary>
internal enum PrologueProgress
{
    Page1Open = 1,
    Page1Over = 2,
    Page2Open = 3,
    Page2Over = 4,
    Page3Open = 5,
    Page3Over = 6,
}
#endregion

#region NewPreplay Things
/// <summary>
/// Value : Study progress add, Increase Cost Gold and Decrease Cost Time
/// </summary>
public delegate void OnResearchClickDelegate(int toolsID);
/// <summary>
/// Value : Skip progress
/// </summary>
public delegate void OnSkipClickDelegate(int toolsID);
/// <summary>
/// Value : infor the Center Pos
/// </summary>
public delegate void OnShowInfoClickDelegate(int toolsID, Vector3 pos);

public delegate void OnFinishClickDelegate(int toolsID);
#endregion

#region New Mail Panel
/// <summary>
/// Value : infor the whole Mail data
/// </summary>
public delegate void OnFriendMailClickDelegate(WuZiLianZhu.FriendMail data);
public delegate void OnMailRewardClickDelegate(MailItemStruct data);
#endregion

#region week panel
public delegate void cbItemInSignClick(UiItemInSign item);
public delegate void cbItemInWareHouseClick(ItemInWareHouse item);
/// <summary>
/// Item in friend list click
/// </summary>
public delegate void OnFriendItemCbDelegate(ItemInFriend item);
public delegate void SetUserInfoHandler(string name, string avatarData);
#endregion
