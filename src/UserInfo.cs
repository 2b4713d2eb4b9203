/*
 * Round-trips the player through a Hashtable and the MiniJSON extensions: ToJson writes each
 * property under a short key, with enums as ints, and SetByJson reads the same keys back.
 */
using System.Collections;

using WuZiLianZhu;

/// <summary>
/// A player as the game shows one: the account's own user, and the players of friend lists and ranks.
/// Saved as JSON text.
/// </summary>
public class UserInfo
{
    public string Id                { get; set; }
    public string Name              { get; set; }
    public AvatarType AvatarType    { get; set; }
    public string AvatarData        { get; set; }
    public SNSPlatform Platform     { get; set; }
    public string BindingId         { get; set; }
    public int CrtSkin              { get; set; }
    public int Level                { get; set; }
    public int LastStageId          { get; set; }
    public long LastLoginTime       { get; set; }
    public int StarCount            { get; set; }
    public int RainbowCount         { get; set; }
    public int WingCount            { get; set; }

    public string ToJson()
    {
        Hashtable ht = new Hashtable();
        ht["id"] = Id;
        ht["name"] = Name;
        ht["avatarType"] = (int)AvatarType;
        ht["avatar"] = AvatarData;
        ht["platform"] = (int)Platform;
        ht["bindingId"] = BindingId;
        ht["crtSkin"] = CrtSkin;
        ht["level"] = Level;
        ht["lastStageId"] = LastStageId;
        ht["lastLoginTime"] = LastLoginTime;
        ht["star"] = StarCount;
        ht["rainbow"] = RainbowCount;
        ht["wing"] = WingCount;
        // The keys here must match the ones SetByJson reads; for example, StarCount is stored as
        // star.
        return ht.toJson();
    }

    public void SetByJson(string userInfoJson)
    {
        Hashtable ht = MiniJsonExtensions.hashtableFromJson(userInfoJson);
        Id = (string)ht["id"];
        Name = (string)ht["name"];
        // Numbers from the parser may not be ints, so they go through Convert: a missing key gives
        // null, which Convert turns into 0, while a missing text field stays null. Any int is
        // taken as an enum value, with no range check.
        AvatarType = (AvatarType)System.Convert.ToInt32(ht["avatarType"]);
        AvatarData = (string)ht["avatar"];
        Platform = (SNSPlatform)System.Convert.ToInt32(ht["platform"]);
        BindingId = (string)ht["bindingId"];
        CrtSkin = System.Convert.ToInt32(ht["crtSkin"]);
        Level = System.Convert.ToInt32(ht["level"]);
        LastStageId = System.Convert.ToInt32(ht["lastStageId"]);
        LastLoginTime = System.Convert.ToInt64(ht["lastLoginTime"]);
        StarCount = System.Convert.ToInt32(ht["star"]);
        RainbowCount = System.Convert.ToInt32(ht["rainbow"]);
        WingCount = System.Convert.ToInt32(ht["wing"]);
    }
}
