/*
 * Draws and removes the preview path a picked ball will take to its destination on the board.
 * DrawPreStepPath reads a PreStepResult, marks the destination, shakes the balls listed as
 * destroyed ahead, and lays one pooled path piece per cell of every path segment, each given the
 * side it enters from and the side it leaves by. ClearPreStepPath removes those pieces either at
 * once or one by one on timers that follow the ball's move, and it resets jelly path marks and
 * ball animations. Directions between cells come from Board.GetDirection.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using WuZiLianZhu;

public class MovePathMangager : MonoBehaviour
{
    private TALVOZOGameSceneController _controller;

    /// <summary>
    /// Parent for new path pieces and for the timed one-by-one removal; the other steps of
    /// ClearPreStepPath use the controller's goEffectPathNode instead.
    /// </summary>
    public GameObject goEffectPathNode;

    // Use this for initialization
    void Awake()
    {
        // Every draw and clear goes through this controller, so the component must sit on a
        // GameObject that also has a TALVOZOGameSceneController.
        _controller = gameObject.GetComponent<TALVOZOGameSceneController>();
    }

    // 绘制移动路径
    public void DrawPreStepPath(PreStepResult preResult)
    {
        // Old pieces are removed first, so a call with a null or empty result just leaves the
        // board clear.
        ClearPreStepPath();

        if (preResult == null || preResult.lstPathSegment == null || preResult.lstPathSegment.Count == 0)
        {
            return;
        }

        TileBase pickedTile = preResult.pickedTile;
        TileBase desTile = preResult.desTile;

        // 找到两个对应的球的SpriteObj
        GameObject spritePickedObj = _controller.GetBoardTileSpriteByTile(pickedTile);
        // The destination sprite must be found, since its local position places the destination
        // marker.
        GameObject spriteDesObj = _controller.GetBoardTileSpriteByTile(desTile);

        //设置目标位置

        _controller.ShowBallDestinationAt(spriteDesObj.transform.localPosition, pickedTile);

        //暂停所有球的动画
        _controller.RestoreAllBallAnim();

        //通过数据让一些球产生抖动
        _controller._boardAnimMgr.ShakeAheadDesBall(preResult.lstAheadDestoryBall);


        List<PathSegment> lstSegment = preResult.lstPathSegment;
        // Each cell becomes one piece: the picked cell is drawn as a start with only an exit, the
        // destination as an end with only an entry, and every other cell gets both sides.
        foreach (var segment in lstSegment)
        {
            for (int i = 0; i < segment.lstPath.Count; ++i)
            {
                TileBase currCoord = segment.lstPath[i];

                if (currCoord.IsCoordEqualTo(pickedTile))
                {
                    // When the picked cell is itself the segment's GateWayStart, the exit side is
                    // that gateway's own direction; otherwise it points at the next cell, which
                    // needs a path of at least two cells.
                    if (segment.GateWayStart != null && currCoord.IsCoordEqualTo(segment.GateWayStart))
                    {
                        createPathSprite(currCoord, Direction.None, segment.GateWayStart.GetDirection(), pickedTile);
                    }
                    else
                    {
                        TileBase nextCoord = segment.lstPath[i + 1];
                        createPathSprite(null, currCoord, nextCoord, pickedTile);
                    }
                }
                else if (currCoord.IsCoordEqualTo(desTile))
                {
                    // At the destination, the entry side is GateWayEnd's direction when that
                    // gateway sits here; otherwise it points back at the previous cell.
                    if (segment.GateWayEnd != null && currCoord.IsCoordEqualTo(segment.GateWayEnd))
                    {
                        createPathSprite(currCoord, segment.GateWayEnd.GetDirection(), Direction.None, pickedTile);
                    }
                    else
                    {
                        TileBase preCoord = segment.lstPath[i - 1];
                        createPathSprite(preCoord, currCoord, null, pickedTile);
                    }
                }
                else
                {
                    TileBase preCoord = null;
                    TileBase nextCoord = null;

                    if ((i - 1) > 0)
                    {
                        preCoord = segment.lstPath[i - 1];
                    }
                    if ((i + 1) < segment.lstPath.Count)
                    {
                        nextCoord = segment.lstPath[i + 1];
                    }

                    // A cell that is both GateWayEnd and GateWayStart takes both sides from the
                    // gateways; GateWayEnd alone supplies the entry side and GateWayStart alone
                    // the exit side, with the other side pointing at the neighbouring path cell.
                    if (segment.GateWayEnd != null && currCoord.IsCoordEqualTo(segment.GateWayEnd)
                      && segment.GateWayStart != null && currCoord.IsCoordEqualTo(segment.GateWayStart))
                    {
                        createPathSprite(currCoord, segment.GateWayEnd.GetDirection(), segment.GateWayStart.GetDirection(), pickedTile);
                    }
                    else if (segment.GateWayEnd != null && currCoord.IsCoordEqualTo(segment.GateWayEnd))
                    {
                        TileBase currNextCoord = segment.lstPath[i + 1];
                        Direction currNextDirection = this.getDirectionBetweenTwoTile(currCoord, currNextCoord);

                        createPathSprite(currCoord, segment.GateWayEnd.GetDirection(), currNextDirection, pickedTile);
                    }
                    else if (segment.GateWayStart != null && currCoord.IsCoordEqualTo(segment.GateWayStart))
                    {
                        TileBase currPreCoord = segment.lstPath[i - 1];
                        Direction currpreDirection = this.getDirectionBetweenTwoTile(currCoord, currPreCoord);

                        createPathSprite(currCoord, currpreDirection, segment.GateWayStart.GetDirection(), pickedTile);
                    }
                    else
                    {
                        TileBase currPreCoord = segment.lstPath[i - 1];
                        TileBase currNextCoord = segment.lstPath[i + 1];

                        Direction currpreDirection = this.getDirectionBetweenTwoTile(currCoord, currPreCoord);
                        Direction currNextDirection = this.getDirectionBetweenTwoTile(currCoord, currNextCoord);

                        createPathSprite(currCoord, currpreDirection, currNextDirection, pickedTile);
                    }
                }
            }
        }
    }

    // 清除移动路径
    public void ClearPreStepPath(bool costTime = false)
    {
        // Timed removal makes pieces vanish in path order as the ball moves. Each scheduled
        // ClearFirstPath removes whatever child is first at that moment, so the delays only set
        // the pace, e.g. with a step of 0.1 s the calls land at 0.15, 0.25 and 0.35 s.
        if (costTime)
        {
            float timeStep = TALVOZODefine.DURATION_MOVE_ONE_TILE;

            float globalTime = timeStep + timeStep / 2;

            //把第一条线删除
            Transform _firstChild = _controller.goEffectPathNode.transform.childCount > 0 ? _controller.goEffectPathNode.transform.GetChild(0) : null;
            // The first piece goes at once, before any timer.
            if (_firstChild != null)
            {
                ObjectPoolManager.DestroyPooled(_firstChild.gameObject);
            }
            foreach (Transform _child in _controller.goEffectPathNode.transform)
            {
                // Invoke finds the method by its name string, so renaming ClearFirstPath or
                // hideBallDestination breaks these timers without a compile error.
                this.Invoke("ClearFirstPath", globalTime);

                globalTime += timeStep;
            }

            // The marker hides after 0.12 s for each remaining piece minus one, clamped to 0..99
            // pieces: 5 children give 4 × 0.12 = 0.48 s.
            int _childCount = Mathf.Clamp(_controller.goEffectPathNode.transform.childCount - 1, 0, 99);

            float time = _childCount * 0.12f;
            Invoke("hideBallDestination", time);
        }
        else
        {
            ObjectPoolManager.DestroyChildPooled(_controller.goEffectPathNode);
            _controller.HideBallDestination();
        }
        
        // 取消果冻开启路径
        foreach (Transform child in _controller.goNodeJellyTile.transform)
        {
            // Runs in both modes and right away, even while pieces are still being removed on
            // timers; every child of goNodeJellyTile must carry a SpriteJellyTile.
            SpriteJellyTile _spriteJellyTile = child.gameObject.GetComponent<SpriteJellyTile>();
            _spriteJellyTile.setPath(false);
        }
        // 取消所有球的动画
        _controller.RestoreAllBallAnim();
    }
    public void ClearFirstPath()
    {
        // Timers that fire after the node is already empty do nothing.
        if (goEffectPathNode.transform.childCount > 0)
        {
            Transform _firstChild = goEffectPathNode.transform.GetChild(0);
            if (_firstChild != null)
            {
                ObjectPoolManager.DestroyPooled(_firstChild.gameObject);
            }
        }
    }
    private void hideBallDestination()
    {
        _controller.HideBallDestination();
    }


    /// <summary>
    /// Fills in the entry and exit sides from the neighbouring cells; a null neighbour stands for
    /// the open end and is passed on to Board.GetDirection like any other.
    /// </summary>
    public void createPathSprite(TileBase previousTile, TileBase crtTile, TileBase nextTile, TileBase pickTile)
    {
        Direction dirFrom = this.getDirectionBetweenTwoTile(crtTile, previousTile);
        Direction dirTo = this.getDirectionBetweenTwoTile(crtTile, nextTile);

        this.createPathSprite(crtTile, dirFrom, dirTo, pickTile);
    }

    public void createPathSprite(TileBase tile, Direction dirFrom, Direction dirTo, TileBase pickTile)
    {
        GameObject _pathNodePrefab = TALVOZOSpriteFactory.sharedPrefabManager().prefabPathEffect;
        // Taken from the object pool under this component's goEffectPathNode, which is where
        // ClearFirstPath later looks for pieces to remove.
        GameObject insGameObject = ObjectPoolManager.CreatePooled(goEffectPathNode, _pathNodePrefab, true);

        insGameObject.transform.localPosition = TALVOZOGameSceneController.GetPosByTile(tile);

        TilePathPoint pathNode = insGameObject.GetComponent<TilePathPoint>();
        // TilePathPoint shapes the piece from the two sides and the picked tile.
        pathNode.SetPath(dirFrom, dirTo, pickTile);
    }

    /// <summary>
    /// Callers always pass the current cell first and the neighbour second, in the argument order
    /// of Board.GetDirection.
    /// </summary>
    Direction getDirectionBetweenTwoTile(TileBase tileA, TileBase tileB)
    {
        return Board.GetDirection(tileA, tileB);
    }
}
