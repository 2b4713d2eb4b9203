/*
 * Fills the login screen's player card. SetPlayer draws the skin-specific frame, avatar, name and
 * Weibo badge, SetStageInfo writes the three counters, and SetIsShow toggles the whole card by
 * activating its GameObject.
 */
using UnityEngine;

using WuZiLianZhu;

public class LoginPlayerInfo : MonoBehaviour
{
    public PlayerAvatar playerAvatar;
    public GameObject goWeiboIcon;
    public UILabel lblName;
    public UISprite spFrame;

    public UILabel lblStarCount;
    public UILabel lblRainbowCount;
    public UILabel lblWingCount;

    // avatar
    public void SetPlayer(UserInfo userInfo, bool isWeibo)
    {
        spFrame.spriteName = BoardSkinManager.Instance().GetAvatarSpriteName(userInfo.CrtSkin);
        playerAvatar.SetAvatar(userInfo, true, 220, 17);
        showWeiboIcon(isWeibo);

        lblName.text = userInfo.Name;
    }

    public void SetIsShow(bool isShow)
    {
        gameObject.SetActive(isShow);
    }

    private void showWeiboIcon(bool isWeibo)
    {
        goWeiboIcon.SetActive(isWeibo);
    }

    // data
    public void SetStageInfo(int star, int rainbow, int wing)
    {
        // Each counter is shown as "x " followed by the number, so a star count of 12 gives "x
        // 12".
        lblStarCount.text = "x " + star;
        lblRainbowCount.text = "x " + rainbow;
        lblWingCount.text = "x " + wing;
    }
}
