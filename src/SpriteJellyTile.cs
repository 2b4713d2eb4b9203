using System.Collections.Generic;
using UnityEngine;
using WuZiLianZhu;

/// <summary>
/// A jelly under a cell.
/// </summary>
public class SpriteJellyTile : SpriteTile
{
    public void SetJellyTile(JellyTile newTile)
    {
        _tile = newTile;
        goSprite.GetComponent<UISprite>().spriteName = "Jelly_" + newTile.GetLevel();
    }

    /// <summary>
    /// Marks the jelly while a move's path crosses it.
    /// </summary>
    public void setPath(bool isPath)
    {
        goSpriteRed.SetActive(isPath);
    }
}
