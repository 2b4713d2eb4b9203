using System.Collections.Generic;
using UnityEngine;
using WuZiLianZhu;

/// <summary>
/// A windmill, which blows the pieces in its direction.
/// </summary>
public class SpriteWindmill : SpriteTile
{
    public void SetWindmill(SpecialTile newTile)
    {
        _tile = newTile;
        goSprite.GetComponent<UISprite>().spriteName = "Windmill_" + newTile.GetDirection();
    }
}
