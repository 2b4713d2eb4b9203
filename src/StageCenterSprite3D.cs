/*
 * 3D stage-center building placed at a fixed map position whatever its cell id, which also picks
 * up a child named Label in each new prefab instance to show the last stage number.
 */
using System;
using WuZiLianZhu;
using UnityEngine;
using Object = UnityEngine.Object;

public class StageCenterSprite3D : SpriteBuildingBase3D
{
    public UILabel lblLastStageID;
    
    public override Vector3 GetPositionByCid(int cid, int size)
    {
        return PlayerMapDefine.MAP_3D_STAGE_CENTER_POS;
    }

    public void UpdateStageID(int id)
    {
        if (lblLastStageID != null)
            lblLastStageID.text = string.Empty + id;
    }
    
    /// <summary>
    /// Runs the base node lookup first, then takes the UILabel of the direct child named Label for
    /// UpdateStageID.
    /// </summary>
    protected override void initBuildingObject() {
        base.initBuildingObject();
        foreach (Transform go in _goBuildingAll.transform) {
            if (go.gameObject.name == "Label") {
                lblLastStageID = go.gameObject.GetComponent<UILabel>();
                break;
            }
        }
    }

    public override void Init() {
        base.Init();

        uiFunSpName = "StageCenter";
    }
}
