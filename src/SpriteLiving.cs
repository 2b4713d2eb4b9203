/*
 * Picks the picture Living_ plus the living type and the blood, so each pair of type and blood
 * value has its own sprite; in this class the picture changes only when SetLivingTile runs.
 */
using System.Collections.Generic;
using UnityEngine;
using WuZiLianZhu;
using DragonBones;

/// <summary>
/// A creature on the board.
/// </summary>
public class SpriteLiving : SpriteTile
{
    public Armature _armature;

    public LivingTile GetLivingTile()
    {
        return (LivingTile)_tile;
    }

    public void SetLivingTile(LivingTile newTile)
    {
        _tile = newTile;
        goSprite.GetComponent<UISprite>().spriteName = GetSpriteName(newTile);
    }

    public static string GetSpriteName(LivingTile living)
    {
        return "Living_" + living.GetLivingType() + "_" + living.GetBlood();
    }

    public bool IsDead()
    {
        return GetLivingTile().IsDead();
    }
}
