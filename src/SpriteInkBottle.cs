using System.Collections.Generic;
using UnityEngine;
using WuZiLianZhu;

/// <summary>
/// An ink bottle, which spills ink on the cells around it.
/// </summary>
public class SpriteInkBottle : SpriteTile
{
    public SpecialTile GetInkBottle()
    {
        return (SpecialTile)_tile;
    }

    public void SetInkBottle(SpecialTile newTile)
    {
        _tile = newTile;
        goSprite.GetComponent<UISprite>().spriteName = "InkBottle";
    }
}
