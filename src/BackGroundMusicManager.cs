/// <summary>
/// The background music, on or off as the player's option says.
/// </summary>
public class BackGroundMusicManager
{
    static BackGroundMusicManager _sharedMusicManager;

    public static BackGroundMusicManager sharedMusicManager()
    {
        if (_sharedMusicManager == null)
        {
            _sharedMusicManager = new BackGroundMusicManager();
        }
        return _sharedMusicManager;
    }

    bool _isPlaying;

    public void MusicSwitch(bool musicSwitch)
    {
        _isPlaying = musicSwitch;
    }
}
