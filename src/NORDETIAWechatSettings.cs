/*
 * Holds the WeChat app ID, app secret and last authorization code in a ScriptableObject that is
 * loaded lazily from Resources and exposed through static properties. Each setter writes only when
 * the new value differs, then calls DirtyEditor, whose body is empty.
 */
using UnityEngine;

/// <summary>
/// 微信运行配置代码
/// </summary>
public class NORDETIAWechatSettings : ScriptableObject
{
    /// <summary>
    /// Name passed to Resources.Load; saved values are found only if an asset with this name sits
    /// in a Resources folder.
    /// </summary>
    private const string AssetName = "NORDETIAWechatSettings";
    private const string SettingsPath = "Resources";
    private const string AssetExtension = ".asset";

    /// <summary>
    /// Cache filled on the first access to Instance and reused afterwards.
    /// </summary>
    private static NORDETIAWechatSettings instance;

    /// <summary>
    /// 微信appId
    /// </summary>
    [SerializeField]
    private string appID = "YOUR_WECHAT_APP_ID";

    /// <summary>
    /// 微信appSecret
    /// </summary>
    [SerializeField]
    private string appSecret = "YOUR_WECHAT_APP_SECRET";

    /// <summary>
    /// 授权码
    /// </summary>
    [SerializeField]
    private string accessCode = string.Empty;

    #region Public Properties
    /// <summary>
    /// 微信的AppID
    /// </summary>
    public static string AppID
    {
        get
        {
            return Instance.appID;
        }
        set
        {
            // The comparison skips the write and the dirty call when an identical value is
            // assigned.
            if (Instance.appID != value)
            {
                Instance.appID = value;
                DirtyEditor();
            }
        }
    }

    /// <summary>
    /// 微信的AppSecret
    /// </summary>
    public static string AppSecret
    {
        get
        {
            return Instance.appSecret;
        }
        set
        {
            if (Instance.appSecret != value)
            {
                Instance.appSecret = value;
                DirtyEditor();
            }
        }
    }

    /// <summary>
    /// 授权码
    /// </summary>
    public static string AccessCode
    {
        get
        {
            return Instance.accessCode;
        }
        set
        {
            if (Instance.accessCode != value)
            {
                instance.accessCode = value;
                DirtyEditor();
            }
        }
    }

    private static void DirtyEditor()
    {
    }

    #endregion

    /// <summary>
    /// 微信配置信息有改动
    /// </summary>
    public static void SettingsChanged()
    {
        // Public entry for marking the settings changed, routed through the same hook the setters
        // use.
        DirtyEditor();
    }

    /// <summary>
    /// 获取实例
    /// </summary>
    private static NORDETIAWechatSettings Instance
    {
        get
        {
            if (instance == null)
            {
                // Resources.Load returns null when no asset of that name exists, and the as-cast
                // yields null when the asset is another type.
                instance = Resources.Load(AssetName) as NORDETIAWechatSettings;
                if (instance == null)
                {
                    // The fallback is created in memory with the field defaults shown above.
                    instance = CreateInstance<NORDETIAWechatSettings>();
                }
            }
            return instance;
        }
    }
}
