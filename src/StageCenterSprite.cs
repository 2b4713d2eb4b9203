/*
 * Building sprite that shows the last stage number and always sits at the fixed stage-center
 * position, whatever cell id it is given.
 */
using System;
using WuZiLianZhu;
using UnityEngine;
using Object = UnityEngine.Object;

public class StageCenterSprite : SpriteBuildingBase
{
    public UILabel lblLastStageID;
    
    public void UpdateStageID(int id)
    {
        if (lblLastStageID != null)
            lblLastStageID.text = string.Empty + id;
    }

    public override Vector3 GetPositionByCid(int cid, int size)
    {
        return PlayerMapDefine.MAP_3D_STAGE_CENTER_POS;
    }
}
