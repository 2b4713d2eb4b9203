using UnityEngine;
using NORDETIAGameKit;
using TTPGameKit;

using WuZiLianZhu;

/// <summary>
/// The game's start and its scenes. The first scene holds it: it wakes what every scene shares (the
/// loading screen, the waiting mask, the Weibo sign-in, the prefab registry) and pushes the login
/// scene. Scenes are prefabs on the kit's scene stack under the first scene's panel.
/// </summary>
public class TALVOZOSceneManager : MonoBehaviour
{
    /// <summary>
    /// Set by the game scene before it pops: 1 back to the map, 2 next stage, 3 restart.
    /// </summary>
    public static int PopGameSceneOption;

    public GameObject prefabLoginScene;
    public GameObject prefabPlayerMapScene;
    public GameObject prefabGameScene;

    public UILoading uiLoading;
    public UIWaitingMask uiWaitingMask;
    public WeiboWrapper weiboWrapper;
    public TALVOZOSpriteFactory spriteFactory;
    public AppEvents appEvents;

    static TALVOZOSceneManager _sharedSceneManager;

    public static TALVOZOSceneManager SharedSceneManager()
    {
        return _sharedSceneManager;
    }

    void Awake()
    {
        _sharedSceneManager = this;
        nordetiaSceneManager.sharedSceneManager().Init(gameObject);
    }

    void Start()
    {
        pushLoginScene();
    }

    void pushLoginScene()
    {
        nordetiaSceneManager.sharedSceneManager().pushScene<LoginSceneController>(prefabLoginScene, 0);
    }

    void popAllScenes()
    {
        while (nordetiaSceneManager.sharedSceneManager().topScene != null)
        {
            nordetiaSceneManager.sharedSceneManager().popScene();
        }
    }

    /// <summary>
    /// The map takes the login scene's place.
    /// </summary>
    public void PushPlayerMapScene()
    {
        popAllScenes();
        nordetiaSceneManager.sharedSceneManager().pushScene<PlayerMapSceneController>(prefabPlayerMapScene, 0);
    }

    /// <summary>
    /// The game scene covers the map; para is the stage id.
    /// </summary>
    public void PushGameScene(int stageId)
    {
        nordetiaSceneManager.sharedSceneManager().pushScene<TALVOZOGameSceneController>(prefabGameScene, stageId);
    }

    /// <summary>
    /// The map shows again (its onResume plays the stage's reward and, by PopGameSceneOption, takes
    /// the camera home or to the current stage); option 3 then plays the same stage again, the
    /// stage the player chose (GameDataManager.SelectedStage).
    /// </summary>
    public void PopGameScene()
    {
        nordetiaSceneManager.sharedSceneManager().popScene();
        if (PopGameSceneOption == 3)
        {
            PushGameScene(GameDataManager.Instance().SelectedStage);
        }
    }

    public void PopToLoginScene()
    {
        popAllScenes();
        pushLoginScene();
    }

    public void HideWatingMask()
    {
        UIWaitingMask.Intance().Hide();
    }
}
