/*
 * 3D stamina room pinned to a fixed map position instead of a grid cell, naming its UI function
 * StaminaRoom after base Init.
 */
using System;
using WuZiLianZhu;
using UnityEngine;
using Object = UnityEngine.Object;

public class StaminaRoomSprite3D : SpriteBuildingBase3D
{
    public override void UpdatePosition()
    {
        this.transform.localPosition = PlayerMapDefine.MAP_3D_STAMINA_ROOM_POS;
    }
    
    public override void Init() {
        base.Init();

        uiFunSpName = "StaminaRoom";
    }
}
