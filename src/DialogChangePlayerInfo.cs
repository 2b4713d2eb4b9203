using UnityEngine;

/// <summary>
/// Names a new player and picks one of the local avatars. A name that is empty or holds a sensitive
/// word is refused with a hint; an accepted one goes to the callback and the dialog closes.
/// </summary>
public class DialogChangePlayerInfo : TTPDialogBase
{
    public UILabel lblUserId;
    public UIInput inputName;
    public UILabel lblHint;
    public UISprite spAvatar;
    public GameObject btnAvatarGirl;
    public GameObject btnAvatarBoy;
    public GameObject btnAvatarDog;
    public SentiWordsTools sentiWordsTools;

    SetUserInfoHandler _cbSetUserInfo;

    public void Show(SetUserInfoHandler cb, string userId)
    {
        _cbSetUserInfo = cb;
        lblUserId.text = userId;
        lblHint.text = string.Empty;
        spAvatar.spriteName = TALVOZODefine.LocalAvatarGirl;
        UIEventListener.Get(btnAvatarGirl).onClick = go => spAvatar.spriteName = TALVOZODefine.LocalAvatarGirl;
        UIEventListener.Get(btnAvatarBoy).onClick = go => spAvatar.spriteName = TALVOZODefine.LocalAvatarBoy;
        UIEventListener.Get(btnAvatarDog).onClick = go => spAvatar.spriteName = TALVOZODefine.LocalAvatarDog;
        doShowDialog();
    }

    public override void btnOkClick(GameObject go)
    {
        string name = inputName.value.Trim();
        string sentiWord = sentiWordsTools.CheckSentiWords(name);
        if (name.Length == 0)
        {
            lblHint.text = "请输入名字";
        }
        else if (sentiWord != null)
        {
            lblHint.text = "名字不能包含“" + sentiWord + "”";
        }
        else
        {
            close();
            _cbSetUserInfo(name, spAvatar.spriteName);
        }
    }
}
