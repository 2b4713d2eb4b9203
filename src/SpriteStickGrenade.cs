/*
 * The picture is StickGrenade_ plus the tile's direction; SetDestinationStat swaps in the one
 * fixed destination picture and leaves the stored tile as it was.
 */
using System.Collections.Generic;
using UnityEngine;
using WuZiLianZhu;

/// <summary>
/// A stick grenade the player moves like a ball.
/// </summary>
public class SpriteStickGrenade : SpriteMovableTile
{
    public SpecialTile GetStickGrenade()
    {
        return (SpecialTile)_tile;
    }

    public void SetStickGrenade(SpecialTile newTile)
    {
        _tile = newTile;
        goSprite.GetComponent<UISprite>().spriteName = "StickGrenade_" + newTile.GetDirection();
    }

    public void SetDestinationStat(SpecialTile st)
    {
        goSprite.GetComponent<UISprite>().spriteName = "StickGrenade_Destination";
    }
}
