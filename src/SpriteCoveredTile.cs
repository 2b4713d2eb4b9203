using System.Collections.Generic;
using UnityEngine;
using WuZiLianZhu;

/// <summary>
/// A covered cell (a cloud over it).
/// </summary>
public class SpriteCoveredTile : SpriteTile
{
    public CoveredTile GetCoveredTile()
    {
        return (CoveredTile)_tile;
    }

    public void SetCoveredTile(CoveredTile newTile)
    {
        _tile = newTile;
        goSprite.GetComponent<UISprite>().spriteName = "Covered_" + newTile.GetTileType();
    }
}
