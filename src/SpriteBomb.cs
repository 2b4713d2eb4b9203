using System.Collections.Generic;
using UnityEngine;
using WuZiLianZhu;

/// <summary>
/// A bomb the player moves like a ball.
/// </summary>
public class SpriteBomb : SpriteMovableTile
{
    public SpecialTile GetBomb()
    {
        return (SpecialTile)_tile;
    }

    public void SetBomb(SpecialTile newTile)
    {
        _tile = newTile;
        goSprite.GetComponent<UISprite>().spriteName = "Bomb";
    }

    public void SetDestinationStat(SpecialTile st)
    {
        goSprite.GetComponent<UISprite>().spriteName = "Bomb_Destination";
    }

    /// <summary>
    /// The bomb grows in when it first lands.
    /// </summary>
    public void PlayDebutAnim()
    {
        transform.localScale = Vector3.zero;
        iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.one, "time", 0.3f));
    }
}
