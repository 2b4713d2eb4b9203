using System.Collections.Generic;
using UnityEngine;
using WuZiLianZhu;

/// <summary>
/// A box standing on a cell.
/// </summary>
public class SpriteBox : SpriteTile
{
    public SpecialTile GetBoxTile()
    {
        return (SpecialTile)_tile;
    }

    public void SetBox(SpecialTile newTile)
    {
        _tile = newTile;
        goSprite.GetComponent<UISprite>().spriteName = "Box";
    }
}
