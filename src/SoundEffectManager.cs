using UnityEngine;

using WuZiLianZhu;

/// <summary>
/// Plays the named sound effects (Resources/Sound/&lt;name&gt;) when the player has sound on.
/// </summary>
public class SoundEffectManager
{
    static SoundEffectManager _sharedSoundManager;

    public static SoundEffectManager sharedSoundManager()
    {
        if (_sharedSoundManager == null)
        {
            _sharedSoundManager = new SoundEffectManager();
        }
        return _sharedSoundManager;
    }

    /// <summary>
    /// The last argument is the effect's offset into its animation; the clip itself plays at once.
    /// </summary>
    public void PlaySoundEffect(string name, float volume, float delay)
    {
        if (GameDataManager.Instance().OptionData.GetSoundSwitch())
        {
            NGUITools.PlaySound(Resources.Load<AudioClip>("Sound/" + name), volume, 1f);
        }
    }
}
