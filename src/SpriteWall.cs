/*
 * The picture is Wall_ plus the wall's level, so each level has its own sprite, set again on each
 * SetWallTile.
 */
using System.Collections.Generic;
using UnityEngine;
using WuZiLianZhu;

/// <summary>
/// A wall on a cell.
/// </summary>
public class SpriteWall : SpriteTile
{
    public void SetWallTile(WallTile newTile)
    {
        _tile = newTile;
        goSprite.GetComponent<UISprite>().spriteName = GetSpriteName(newTile);
    }

    public static string GetSpriteName(WallTile wall)
    {
        return "Wall_" + wall.GetLevel();
    }
}
