/// <summary>
/// The board skins the player owns draw the board and frame the avatar; a skin's sprites are named
/// after its id, so there is nothing to load.
/// </summary>
public class BoardSkinManager
{
    static BoardSkinManager _instance;

    public static BoardSkinManager Instance()
    {
        if (_instance == null)
        {
            _instance = new BoardSkinManager();
        }
        return _instance;
    }

    public void Init()
    {
    }

    public string GetAvatarSpriteName(int crtSkin)
    {
        return "AvatarFrame" + crtSkin;
    }
}
