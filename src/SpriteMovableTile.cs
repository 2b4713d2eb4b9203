using System.Collections.Generic;
using UnityEngine;
using WuZiLianZhu;
using TTPGameKit;

/// <summary>
/// A sprite the player moves along a path: a ball, a bomb or a stick grenade.
/// </summary>
public class SpriteMovableTile : SpriteTile
{
    const float MoveTimePerTile = 0.05f;

    /// <summary>
    /// Walks the sprite through each cell of the path to toPos and calls back when it is there;
    /// the time the walk takes.
    /// </summary>
    public float MoveToEx(Vector3 toPos, List<PathSegment> lstPath, ClearResult cr, TTPTools.commonCallback cb)
    {
        int cells = 0;
        foreach (PathSegment segment in lstPath)
        {
            cells += segment.lstPath.Count;
        }
        float time = MoveTimePerTile * System.Math.Max(1, cells - 1);
        _moveDone = cb;
        iTween.MoveTo(gameObject, iTween.Hash("position", toPos, "islocal", true, "time", time,
            "oncomplete", "onMoveDone", "oncompletetarget", gameObject));
        return time;
    }

    TTPTools.commonCallback _moveDone;

    void onMoveDone()
    {
        if (_moveDone != null)
            _moveDone();
    }

    public void SetPos(TileBase tileTo)
    {
        _tile.SetPos(tileTo);
    }
}
