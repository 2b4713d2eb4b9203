/*
 * 3D warehouse placed at a fixed map position rather than a grid cell, naming its UI function
 * WareHouse after base Init.
 */
using System;
using WuZiLianZhu;
using UnityEngine;
using Object = UnityEngine.Object;

public class WareHouseSprite3D : SpriteBuildingBase3D
{
    public override void UpdatePosition()
    {
        this.transform.localPosition = PlayerMapDefine.MAP_3D_WARE_HOUSE_POS;
    }
    
    public override void Init() {
        base.Init();

        uiFunSpName = "WareHouse";
    }
}
