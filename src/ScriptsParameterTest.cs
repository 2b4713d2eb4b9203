/*
 * Supplies fixed test data for social login. Awake publishes the component as a static singleton.
 * The getters return Weibo account info and a Weibo friend-id JSON string chosen by the
 * Inspector-selected WeiboTestAccount, plus one fixed WeChat account. Shared returns null until
 * some instance has run Awake, and when there are several instances the last one to wake wins.
 */
using UnityEngine;

public class ScriptsParameterTest : MonoBehaviour
{

    public float parameter1;

    public float parameter2;

    public float parameter3;

    public string str1 = string.Empty;

    /// <summary>
    /// Selects which fixed account and friend list the Weibo getters return.
    /// </summary>
    public TestAccount WeiboTestAccount = TestAccount.LiJunyong;

    /// <summary>
    /// Set in Awake; public and static so that any code can reach the active instance.
    /// </summary>
    public static ScriptsParameterTest mInst = null;

    public static ScriptsParameterTest Shared()
    {
        return mInst;
    }

    /// <summary>
    /// Builds a successful result whose Id, Name and AvatarUrl come from the branch that matches
    /// WeiboTestAccount. An enum value with no matching branch leaves those fields unset while
    /// IsSuccess stays true.
    /// </summary>
    public WeiboWrapper.WeiboAccountInfoResult GetWeiboTestAcccount()
    {
        // Read once, so every branch test sees the same selection.
        var testAccount = WeiboTestAccount;
        var result = new WeiboWrapper.WeiboAccountInfoResult();
        result.IsSuccess = true;
        if (testAccount == TestAccount.WangChenzhong)
        {
            result.Id = "1671400917";
            result.Name = "demo_user_1";
            result.AvatarUrl = "http://avatars.example/weibo/demo_user_1.jpg";
        }
        else if (testAccount == TestAccount.LiJunyong)
        {
            result.Id = "5623806381";
            result.Name = "demo_user_2";
            result.AvatarUrl = "http://avatars.example/weibo/demo_user_2.jpg";
        }
        else if (testAccount == TestAccount.GongTianchi)
        {

            result.Id = "1970935344";
            result.Name = "demo_user_3";
            result.AvatarUrl = "http://avatars.example/weibo/demo_user_3.jpg";
        }
        else if (testAccount == TestAccount.Wangjin)
        {
            result.Id = "1775999045";
            result.Name = "demo_user_4";
            result.AvatarUrl = "http://avatars.example/weibo/demo_user_4.jpg";
        }
        else if (testAccount == TestAccount.ShengFeng)
        {
            result.Id = "1767874051";
            result.Name = "demo_user_5";
            result.AvatarUrl = "http://avatars.example/weibo/demo_user_5.jpg";
        }
        else if (testAccount == TestAccount.YuXuan)
        {
            result.Id = "2997492297";
            result.Name = "demo_user_6";
            result.AvatarUrl = "http://avatars.example/weibo/demo_user_6.jpg";
        }
        return result;
    }

    /// <summary>
    /// Returns a new successful WeChat result with the same fixed values on every call, independent
    /// of WeiboTestAccount.
    /// </summary>
    public WechatWrapper.WechatAccountInfoResult GetWechatTestAccount()
    {
        return new WechatWrapper.WechatAccountInfoResult
        {
            IsSuccess = true,
            Id = "oRpIcxI4d6zWwO4RN2bxY5Rk5-P0",
            Name = "测试用户",
            AvatarUrl = "http://avatars.example/wechat/demo_user.jpg"
        };
    }

    /// <summary>
    /// Returns a Weibo-style friend-ids JSON string for the selected account. next_cursor and
    /// previous_cursor are 0, so the list is a single page, and total_number is larger than the
    /// number of ids listed. An unmatched value yields the empty string.
    /// </summary>
    public string GetTestAccountFriends()
    {
        var testAccount = WeiboTestAccount;
        string result = string.Empty;

        if (testAccount == TestAccount.WangChenzhong)
            result = "{\"next_cursor\":0,\"total_number\":463,\"previous_cursor\":0,\"ids\":[1775999045,1767874051,1904178193,2495561795,2850809427,5174400490,1937248592,5387897948,2808306097,1732772815,1647683910,1049198655,1846816274,3330730940,2391804484,1680900184,5902899911,1158180841,2098258053,1981860630,1277127435,2296240160,1402035482,5804890501,1218353337,1910672761,1189615035,1999086305,1663045971,1765982180,2103197132,1404272730,1161133861,1718436033,1496883447,1344386244,1670421223,5540535839,5745465793,2169129705,5747171175,1774978073,3175927054,5699800467,5699800473,1640571365,1802539785,3815912368,2799203267,5321120406,5574737580,5652802037,1837351697,1676273495,2499262997,5608433557,1642351362,3821226424,3821221395,5342268417,1497176560,1678604821,5540064543,3901429666,5034547905,2073061681,1641492310,1891502860,5394206608,5381568771,2050899237,1747724431,2824142045,1696826523,5149620964,5057274059,1901604195,2627051245,2806771085,2895705497,3330266210,1400582340,1692769643,5175429989,1854260585,3082733410,3514363544,1277167947,1603281707,1959394755,1934685821,1456466965,2968634427,1599471461,2061220533,1296760080,1654175945,1777984105,3782332577,1082676907,3732568017,1007843782,1738138311,3458539380,3661431943,2537882762,1651799567,1191220232,1156382374,1266334070,1914686462,1256060793,1713768400,2172093041,1842158375,1194991743,1496070307,1650690660,1846898813,1235457821,1564334263,1692587121,1937728414,3486407040,2210132365,1898160013,1718792531,3092861042,1071727923,1808814424,3058598011,1064824732,2332920021,1839805640,2691255973,1820769753,2887339314,2834256503]}";
        else if (testAccount == TestAccount.LiJunyong)
            result = " {\"next_cursor\":0,\"total_number\":21,\"previous_cursor\":0,\"ids\":[1671400917,1755370981,6022415715,5862682953,1339188924,2817815042,2980104394]}";
        else if (testAccount == TestAccount.GongTianchi)
            result = "{\"next_cursor\":0,\"total_number\":15,\"previous_cursor\":0,\"ids\":[\"5178832047\", \"5617180703\", \"6033900962\", \"5345419385\", \"3031466504\"]}";
        else if (testAccount == TestAccount.Wangjin)
            result = "{\"next_cursor\":0,\"total_number\":74,\"previous_cursor\":0,\"ids\":[1671400917,5067607858,3206603957,1839167003,5520108380,5658705537,1767874051,5749042654,2877514924,1317052044,1788487793,1691761292,1197362373,2511729615,1195908387,1196235387,1794951602,1494848464,2482557597,1237869662,2386507674,2192158727,2719150250]}";
        else if (testAccount == TestAccount.ShengFeng)
            result = "{\"next_cursor\":0,\"total_number\":187,\"previous_cursor\":0,\"ids\":[1671400917,6100366381,5752608653,5126161537,2671109275,1910672761,2055618465,5256834441,1974576991,3208194081,5357651574,1786860821,1271258395,2968634427,1692713400,1775999045,2014011464,1926076805,1783925411,5628510197,1958065421,5649045092,3908887030,5397917159,2611747047,5662699109,2611998693,3216424045,2320543350,2894154761,1923729445,2362470852,1841854933,2279031160,1773485662,1760283694,2093287822,1869070257,1078007814,2181049667,2709577332,1193250954,1783286485,1195210033,1195379710,1665256992,1197755162,2145291155,1670071920,1826792401,1891502860,1642420854,1140554177,1642351362,2620088394,2608693591]}";
        else if (testAccount == TestAccount.YuXuan)
            result = "{\"next_cursor\":0,\"total_number\":15,\"previous_cursor\":0,\"ids\":[\"6187368396\", \"2627784562\", \"1810274375\", \"3759418731\", \"5217208290\"]}\n\n";

        return result;
    }

    /// <summary>
    /// Declaration order sets the underlying values, so reordering changes what an already
    /// serialized WeiboTestAccount selects.
    /// </summary>
    public enum TestAccount
    {
        WangChenzhong,
        ShengFeng,
        LiJunyong,
        Wangjin,
        YuXuan,
        GongTianchi,
    };

    private void Awake()
    {
        // Registers this component as the shared instance returned by Shared.
        mInst = this;
    }
}
