using UnityEngine;

/// <summary>
/// The registry of the prefabs that scenes create dialogs and sprites from.
/// </summary>
public class TALVOZOSpriteFactory : MonoBehaviour
{
    public GameObject prefabDialogAlert;
    public GameObject prefabDialogLoadingHelp;
    public GameObject prefabClickBlock;

    // The map's 3D buildings, the building any other type is made from, and the map's effects.
    public GameObject prefabSpriteMapTile;
    public GameObject prefabSpriteTownHall3D;
    public GameObject prefabSpriteStageCenter3D;
    public GameObject prefabStaminaRooom3D;
    public GameObject prefabGoldMine3D;
    public GameObject prefabWareHouse3D;
    public GameObject prefabAdHouse3D;
    public GameObject prefabAchievementIsland3D;
    public GameObject prefabRankCenter3D;
    public GameObject prefabResearchLab3D;
    public GameObject prefabEntrance3D;
    public GameObject prefabPostOffice3D;
    public GameObject prefabBuildingCommon;
    public GameObject prefabPopResource;
    public GameObject prefabLevelUp;
    public GameObject prefabResourceIcon;

    // The game scene's board sprites, the path it draws, its dialogs and effects, and the atlases of
    // its labels.
    public GameObject prefabBoardTile;
    public GameObject prefabBallTile;
    public GameObject prefabAnyBall;
    public GameObject prefabWall;
    public GameObject prefabJellyTile;
    public GameObject prefabLivingTile;
    public GameObject prefabInk;
    public GameObject prefabInkBottle;
    public GameObject prefabBomb;
    public GameObject prefabStickGrenade;
    public GameObject prefabSpaceBomb;
    public GameObject prefabBox;
    public GameObject prefabWindmill;
    public GameObject prefabCoveredTile;
    public GameObject prefabFloorTile;
    public GameObject prefabSpaceTile;
    public GameObject prefabBoardEdge;
    public GameObject prefabPathEffect;
    public GameObject prefabDialogNoSpace;
    public GameObject prefabDialogSkin;
    public GameObject prefabDialogConnectGuide;
    public GameObject prefabHourglassScreenEffect;
    public UIAtlas UIAtlasCommon;
    public UIAtlas UIAtlasElement;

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

    public GameObject CreateBuildingCommon(GameObject goNodeBuilding)
    {
        return NGUITools.AddChild(goNodeBuilding, prefabBuildingCommon);
    }

    /// <summary>
    /// The "+value" that pops up over a collected building (UIPopResourceItem).
    /// </summary>
    public GameObject CreatePopResource(GameObject parent)
    {
        return NGUITools.AddChild(parent, prefabPopResource);
    }

    /// <summary>
    /// The dialog of a finished upgrade (DialogUpgradeComplete).
    /// </summary>
    public GameObject CreateLevelUp(GameObject parent)
    {
        return NGUITools.AddChild(parent, prefabLevelUp);
    }

    /// <summary>
    /// A collected resource's icon that flies to its counter (ResourceMoveAnim).
    /// </summary>
    public GameObject CreateResourceIcon(GameObject parent)
    {
        return NGUITools.AddChild(parent, prefabResourceIcon);
    }

    /// <summary>
    /// A screen-sized collider that takes the touches while a popup animates.
    /// </summary>
    public GameObject CreateClickBlock(GameObject parent)
    {
        return NGUITools.AddChild(parent, prefabClickBlock);
    }

    /// <summary>
    /// The first move's hint that a ball moves along a free path (DialogConnectGuide).
    /// </summary>
    public GameObject CreateDialogConnectGuide(GameObject parent)
    {
        return NGUITools.AddChild(parent, prefabDialogConnectGuide);
    }
}
