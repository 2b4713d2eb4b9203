using System.Collections.Generic;
using UnityEngine;
using WuZiLianZhu;

/// <summary>
/// A drop of ink on the board.
/// </summary>
public class SpriteInk : SpriteTile
{
    public SpecialTile GetInk()
    {
        return (SpecialTile)_tile;
    }

    public void SetInk(SpecialTile newTile)
    {
        _tile = newTile;
        goSprite.GetComponent<UISprite>().spriteName = "Ink";
    }
}
