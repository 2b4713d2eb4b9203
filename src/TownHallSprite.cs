/*
 * Sets the town hall badge: it shows when any configured building not yet on the player's map can
 * now be built, and otherwise only if the town hall itself can upgrade.
 */
using System.Collections.Generic;
using WuZiLianZhu;
using UnityEngine;

public class TownHallSprite : SpriteBuildingBase
{
    public override void UpdateBadge()
    {
        List<BuildingBase> bs = GameDataManager.Instance().GetPlayerMap()._buildings;
        List<BuildingConfig> cs = TALVOZOConfigManager.sharedConfigManager().GetBuildingConfigList();
        foreach (BuildingConfig c in cs)
        {
            // Buildings already placed are skipped, so only new constructions count.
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
}
