using System.Collections.Generic;
using WuZiLianZhu;
using UnityEngine;

/// <summary>
/// Town hall at a fixed map point; its badge also counts buildings that can still be built.
/// </summary>
public class TownHallSprite3D : SpriteBuildingBase3D
{
    public override void UpdateBadge()
    {
        List<BuildingBase> bs = GameDataManager.Instance().GetPlayerMap()._buildings;
        List<BuildingConfig> cs = TALVOZOConfigManager.sharedConfigManager().GetBuildingConfigList();
        
        BuildingBase th = (BuildingBase)_model;
        // No badge at all while the hall itself is upgrading or waiting to finish, even if
        // something new could be built.
        if (th._currentState == BuildingState.UPGRADE_IN_PROGRESS ||
            th._currentState == BuildingState.UPGRADE_IN_FINISH) {
            this.ShowBadge(false);
            return;
        }
		
        foreach (BuildingConfig c in cs)
        {
            if (BuildingOperationHelper.IsExistIn(bs, c.id))
            {
                continue;
            }

            if (BuildingOperationHelper.IsBuildingCanBuild(c.id))
            {
                this.ShowBadge(true);
                return;
            }
        }
		
		
        TownHall th2 = (TownHall)_model;
        if (th2.CanUpgrade())
        {
            this.ShowBadge(true);
        }
        else
        {
            this.ShowBadge(false);
        }
    }
    
    public override void UpdatePosition()
    {
        this.transform.localPosition = PlayerMapDefine.MAP_3D_TOWN_HALL_POS;
    }
    
    public override void Init() {
        base.Init();

        uiFunSpName = "BuildIcon";
    }
}
