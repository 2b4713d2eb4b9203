/*
 * 3D town hall fixed at its own map position, naming its UI function BuildIcon. Its badge stays
 * hidden during an upgrade; otherwise it shows when a configured building not yet on the map can
 * be built, or when the town hall can upgrade.
 */
using System.Collections.Generic;
using WuZiLianZhu;
using UnityEngine;

public class TownHallSprite3D : SpriteBuildingBase3D
{
    public override void UpdateBadge()
    {
        List<BuildingBase> bs = GameDataManager.Instance().GetPlayerMap()._buildings;
        List<BuildingConfig> cs = TALVOZOConfigManager.sharedConfigManager().GetBuildingConfigList();
        
        // The upgrade check comes first, so neither a new building nor an available upgrade shows
        // the badge mid-upgrade.
        BuildingBase building = (BuildingBase)_model;
        if (building._currentState == BuildingState.UPGRADE_IN_PROGRESS ||
            building._currentState == BuildingState.UPGRADE_IN_FINISH) {
            this.ShowBadge(false);
            return;
        }
		
        foreach (BuildingConfig c in cs)
        {
            // Configs already on the map are skipped; the first buildable one shows the badge and
            // ends the search.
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
		
		
        TownHall townHall = (TownHall)_model;
        if (townHall.CanUpgrade())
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
