/*
 * Places the entrance sprite at a fixed 3D map position and, after base initialization, sets its
 * function sprite name.
 */
using UnityEngine;
using WuZiLianZhu;

public class EntranceSprite3D : SpriteBuildingBase3D {
	
	public override void UpdatePosition() {		
		transform.localPosition = PlayerMapDefine.MAP_3D_ENTRANCE_POS;
   	}	
	
	public override void Init() {		
        base.Init();		
		uiFunSpName = "Entrance";
	}	
	
}
