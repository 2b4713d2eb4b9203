/*
 * Fills the two player panels, wires the two buttons to the given callbacks and opens the dialog.
 * A click closes the dialog first and then runs the chosen callback. The four-argument Show keeps
 * the dialog's own title and body text; the six-argument one sets them first.
 */
using UnityEngine;
using TTPGameKit;

using WuZiLianZhu;

/// <summary>
/// When the social account being bound already has data on the server, the player sees both
/// players and chooses the data to keep: this device's or the server's.
/// </summary>
public class DialogBindingDataChoose : TTPDialogBase
{
    public UILabel lblBody;
    public LoginPlayerInfo localPlayerInfo;
    public LoginPlayerInfo serverPlayerInfo;
    public GameObject btnChooseLocal;
    public GameObject btnChooseServer;

    TTPTools.commonCallback _cbChooseLocal;
    TTPTools.commonCallback _cbChooseServer;

    public void Show(string tittle, string body, UserInfo localUser, UserInfo serverUser, TTPTools.commonCallback cbChooseLocal, TTPTools.commonCallback cbChooseServer)
    {
        lblTitle.text = tittle;
        lblBody.text = body;
        Show(localUser, serverUser, cbChooseLocal, cbChooseServer);
    }

    public void Show(UserInfo localUser, UserInfo serverUser, TTPTools.commonCallback cbChooseLocal, TTPTools.commonCallback cbChooseServer)
    {
        _cbChooseLocal = cbChooseLocal;
        _cbChooseServer = cbChooseServer;
        showPlayer(localPlayerInfo, localUser);
        showPlayer(serverPlayerInfo, serverUser);
        // Assigning onClick replaces any earlier handler, so showing the dialog again does not
        // stack clicks.
        UIEventListener.Get(btnChooseLocal).onClick = chooseLocalClick;
        UIEventListener.Get(btnChooseServer).onClick = chooseServerClick;
        doShowDialog();
    }

    void showPlayer(LoginPlayerInfo playerInfo, UserInfo userInfo)
    {
        // The second argument is true only when the user is bound to a social platform.
        playerInfo.SetPlayer(userInfo, userInfo.Platform != SNSPlatform.NoPlatform);
        playerInfo.SetStageInfo(userInfo.StarCount, userInfo.RainbowCount, userInfo.WingCount);
    }

    void chooseLocalClick(GameObject go)
    {
        close();
        _cbChooseLocal();
    }

    void chooseServerClick(GameObject go)
    {
        close();
        _cbChooseServer();
    }
}
