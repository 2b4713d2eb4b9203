using UnityEngine;

using WuZiLianZhu;

/// <summary>
/// A player's avatar: a local avatar is the sprite of that name, a web avatar is loaded from its URL.
/// </summary>
public class PlayerAvatar : MonoBehaviour
{
    public UISprite spAvatar;
    public WebAvatar webAvatar;

    public void SetAvatar(UserInfo userInfo, bool isShow, int size, int depth)
    {
        gameObject.SetActive(isShow);
        spAvatar.width = size;
        spAvatar.height = size;
        spAvatar.depth = depth;

        bool isWeb = userInfo.AvatarType == AvatarType.HTTP && !string.IsNullOrEmpty(userInfo.AvatarData);
        spAvatar.gameObject.SetActive(!isWeb);
        webAvatar.gameObject.SetActive(isWeb);
        if (isWeb)
        {
            webAvatar.SetWebAvatar(userInfo.AvatarData);
        }
        else
        {
            spAvatar.spriteName = userInfo.AvatarData;
        }
    }
}
