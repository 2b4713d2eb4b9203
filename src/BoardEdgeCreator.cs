/*
 * Init walks every tile once and checks the four neighbours of each visible one; every side whose
 * neighbour is not visible gets its own edge sprite under the board-edge node. ClearNode returns
 * the children of both nodes to the object pool, so Init can run again for a new board.
 */
using UnityEngine;
using WuZiLianZhu;

/// <summary>
/// Draws the board's border: an edge piece on each side of a visible cell that faces a hidden cell
/// or the board's end.
/// </summary>
public class BoardEdgeCreator
{
    GameObject _goNodeBoardEdge;
    GameObject _goNodeAvtiveAreaEdge;

    /// <summary>
    /// Each side's name is also the suffix of its edge sprite, as in Edge_ColUp.
    /// </summary>
    static readonly Direction[] Sides = { Direction.ColUp, Direction.ColDown, Direction.RowLeft, Direction.RowRight };

    public void Init(Board board, GameObject goNodeBoardEdge, GameObject goNodeAvtiveAreaEdge)
    {
        _goNodeBoardEdge = goNodeBoardEdge;
        _goNodeAvtiveAreaEdge = goNodeAvtiveAreaEdge;
        foreach (BoardTile tile in board._lstBoardTiles)
        {
            if (!tile.IsVisible())
                continue;
            foreach (Direction side in Sides)
            {
                TileBase next = Board.Next(tile, side);
                if (board.IsVisible(next.GetX(), next.GetY()))
                    continue;
                GameObject go = NGUITools.AddChild(goNodeBoardEdge, TALVOZOSpriteFactory.sharedPrefabManager().prefabBoardEdge);
                go.name = "BoardEdge" + tile.GetCoordString() + side;
                // All edges of one tile share the tile's position; only the sprite name tells the
                // sides apart.
                go.transform.localPosition = TALVOZOGameSceneController.GetPosByTile(tile);
                go.GetComponent<UISprite>().spriteName = "Edge_" + side;
            }
        }
    }

    public void ClearNode()
    {
        ObjectPoolManager.DestroyChildPooled(_goNodeBoardEdge);
        ObjectPoolManager.DestroyChildPooled(_goNodeAvtiveAreaEdge);
    }
}
