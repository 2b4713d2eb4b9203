/// <summary>
/// What the game shares to the social network; the content is made when something is shared, so
/// there is nothing to prepare at login.
/// </summary>
public class ShareContentWrapper
{
    static ShareContentWrapper _instance;

    public static ShareContentWrapper Instance()
    {
        if (_instance == null)
        {
            _instance = new ShareContentWrapper();
        }
        return _instance;
    }

    public void Init()
    {
    }
}
