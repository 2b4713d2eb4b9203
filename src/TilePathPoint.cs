using UnityEngine;
using WuZiLianZhu;

/// <summary>
/// One cell of the path a picked ball would take: its picture joins the side it comes from to the
/// side it leaves by, and names what is moving.
/// </summary>
public class TilePathPoint : MonoBehaviour
{
    public UISprite spPath;

    public void SetPath(Direction dirFrom, Direction dirTo, TileBase pickTile)
    {
        spPath.spriteName = "Path_" + dirFrom + "_" + dirTo;
    }
}
