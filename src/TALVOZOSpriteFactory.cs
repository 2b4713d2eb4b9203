using UnityEngine;

/// <summary>
/// The registry of the prefabs that scenes create dialogs and sprites from.
/// </summary>
public class TALVOZOSpriteFactory : MonoBehaviour
{
    public GameObject prefabDialogAlert;
    public GameObject prefabDialogLoadingHelp;
    public GameObject prefabClickBlock;

    static TALVOZOSpriteFactory _sharedPrefabManager;

    public static TALVOZOSpriteFactory sharedPrefabManager()
    {
        return _sharedPrefabManager;
    }

    void Awake()
    {
        _sharedPrefabManager = this;
    }

    public GameObject CreateDialogAlert(GameObject dialogParent)
    {
        return NGUITools.AddChild(dialogParent, prefabDialogAlert);
    }

    public GameObject CreateDialogLoadingHelp(GameObject parent)
    {
        return NGUITools.AddChild(parent, prefabDialogLoadingHelp);
    }

    /// <summary>
    /// A screen-sized collider that takes the touches while a popup animates.
    /// </summary>
    public GameObject CreateClickBlock(GameObject parent)
    {
        return NGUITools.AddChild(parent, prefabClickBlock);
    }
}
