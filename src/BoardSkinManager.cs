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

    /// <summary>
    /// The board's pictures (tiles, edges, the conduit) are in the atlas of the player's skin.
    /// </summary>
    public UIAtlas GetBoardAtals()
    {
        return TALVOZOSpriteFactory.sharedPrefabManager().UIAtlasElement;
    }

    public string GetPipeSpriteName()
    {
        return "Pipe" + GameDataManager.Instance().GetAccountData().GetCrtSkin();
    }

    public string GetTileSpriteName()
    {
        return "Tile" + GameDataManager.Instance().GetAccountData().GetCrtSkin();
    }
}
