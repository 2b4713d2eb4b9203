using System.Collections.Generic;
using UnityEngine;
using WuZiLianZhu;

/// <summary>
/// A ball on the board, or the ball the preview, the drag or a goal icon shows; its picture names
/// its colour (and its bomb, for a ball that carries one).
/// </summary>
public class SpriteBall : SpriteMovableTile
{
    public GameObject goTrail;

    protected override void Awake()
    {
        base.Awake();
        goTrail.SetActive(false);
    }

    public BallTile GetBall()
    {
        return (BallTile)_tile;
    }

    public void SetBall(BallTile ball)
    {
        _tile = ball;
        SetDefaultAnim();
    }

    public void SetBallData(BallTile newBall)
    {
        SetBall(newBall);
    }

    public void SetDefaultAnim()
    {
        goSprite.GetComponent<UISprite>().spriteName = GetSpriteName(GetBall());
    }

    public void SetDestinationStat()
    {
        goSprite.GetComponent<UISprite>().spriteName = GetSpriteName(GetBall()) + "_Destination";
    }

    public void SetDragState()
    {
        goSprite.GetComponent<UISprite>().spriteName = GetSpriteName(GetBall()) + "_Drag";
    }

    public void PlayTrail(BallColor color)
    {
        goTrail.SetActive(true);
        goTrail.GetComponent<UISprite>().spriteName = "Trail_" + color;
    }

    public void DelayClearTrail(float time)
    {
        Invoke("clearTrail", time);
    }

    void clearTrail()
    {
        goTrail.SetActive(false);
    }

    public static string GetSpriteName(BallTile ball)
    {
        string name = ball.IsRainbow() ? "Ball_Rainbow" : "Ball_" + ball.GetColor();
        return ball.IsBomb() ? name + "_" + ball.GetBombType() : name;
    }
}
