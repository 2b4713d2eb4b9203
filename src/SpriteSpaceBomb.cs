using System.Collections.Generic;
using UnityEngine;
using WuZiLianZhu;

/// <summary>
/// A space bomb.
/// </summary>
public class SpriteSpaceBomb : SpriteTile
{
    // How long the space bomb's swallow plays before its explosion.
    public const float Duration = 0.5f;

    public SpecialTile GetSpaceBomb()
    {
        return (SpecialTile)_tile;
    }

    public void setSpaceBomb(SpecialTile newTile)
    {
        _tile = newTile;
        goSprite.GetComponent<UISprite>().spriteName = "SpaceBomb";
    }
}
