/*
 * Places the post office sprite at a fixed 3D map position and, after base initialization, sets
 * its function sprite name.
 */
using UnityEngine;
using WuZiLianZhu;

public class PostOfficeSprite3D : SpriteBuildingBase3D {
	
	public override void UpdatePosition() {
		
		transform.localPosition = PlayerMapDefine.MAP_3D_POSTOFFICE_POS;
   	}	
	
	public override void Init() {		
        base.Init();		
		uiFunSpName = "PostOffice";
	}	
	
}
