using System.Collections.Generic;

/// <summary>
/// A mail of the mail list; lstReward holds the rewards its mailContent carries.
/// </summary>
public class MailItemStruct
{
    public int id;
    public int mailType;
    public int sender;
    public string title;
    public string body;
    public string mailContent;
    public int crateTime;
    public int status;
    public List<TALVOZORewardItemData> lstReward;
}
