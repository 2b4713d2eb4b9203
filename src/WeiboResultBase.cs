using WuZiLianZhu;

/// <summary>
/// The result of a Weibo sign-in step; authorization also carries the token and its expiry as
/// DateTime ticks (0 when unknown).
/// </summary>
public class WeiboResultBase : ISNSResult
{
    public bool IsSuccess { get; set; }
    public string strErr { get; set; }
    public string Token { get; set; }
    public long ExpireTime { get; set; }
}
