/*
 * Places the rank center sprite at a fixed 3D map position and, after base initialization, sets
 * its function sprite name.
 */
using UnityEngine;
using WuZiLianZhu;


public class RankCenterSprite3D : SpriteBuildingBase3D {
	
	public override void UpdatePosition() {
		
		transform.localPosition = PlayerMapDefine.MAP_3D_RANKCENTER_POS;
   	}	
	
	public override void Init() {		
        base.Init();		
		uiFunSpName = "RankCenter";
	}	
	
}
