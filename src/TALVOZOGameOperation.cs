using System;
using UnityEngine;
using WuZiLianZhu;

/// <summary>
/// The board's input. A tap on a ball (or bomb, or stick grenade) picks it and lights the cells it
/// can reach; a tap on an empty cell then moves it there along its path, at once with the one-click
/// option, or on a second tap of the same cell after the path is shown with the double-check one. A
/// cell it cannot reach shows the stop mark. Dragging a picked piece and letting go over an empty
/// cell moves it the same way. While a tool is chosen, a tap on a cell uses the tool there instead.
/// </summary>
public class TALVOZOGameOperation
{
    TALVOZOGameSceneController _controller;

    GameObject _goPicked;
    GameObject _goTarget;
    Vector3 _dragPos;
    bool _isDragging;
    Action<GameObject> _useTool;

    public TALVOZOGameOperation Init(TALVOZOGameSceneController controller)
    {
        _controller = controller;
        return this;
    }

    /// <summary>
    /// The next tap on the board uses the chosen tool on the tapped sprite.
    /// </summary>
    public void SelectTool(Action<GameObject> useTool)
    {
        cancelPick();
        _useTool = useTool;
    }

    public void CancelSelectTool(object a0)
    {
        _useTool = null;
        cancelPick();
    }

    bool useTool(GameObject go)
    {
        if (_useTool == null)
            return false;
        Action<GameObject> use = _useTool;
        _useTool = null;
        use(go);
        return true;
    }

    void cancelPick()
    {
        if (_goPicked != null)
        {
            _controller.ActiveMoveArea(false, null);
            _controller.ClearPreStepPath();
        }
        _goPicked = null;
        _goTarget = null;
        _isDragging = false;
        _controller.HideDragTile();
        _controller.HideDragAssistantAxis();
    }

    void pick(GameObject go)
    {
        cancelPick();
        _goPicked = go;
        _controller.ActiveMoveArea(true, go.GetComponent<SpriteTile>().GetTile());
    }

    // Moves the picked piece to the target, or refuses with the stop mark when it cannot get there.
    void moveTo(GameObject goTarget, bool confirmed)
    {
        SpriteTile spPicked = _goPicked.GetComponent<SpriteTile>();
        PreStepResult preResult = spPicked is SpriteStickGrenade
            ? _controller.PreStepStickGrenade(_goPicked, goTarget)
            : _controller.PreStep(_goPicked, goTarget);
        if (preResult == null)
        {
            _controller.ShowPathStopAnim(goTarget.transform.localPosition);
            _goTarget = null;
            return;
        }
        if (!confirmed && GameDataManager.Instance().OptionData.GetOperationType() == TALVOZOGameOperationType.DoubleCheck && _goTarget != goTarget)
        {
            _goTarget = goTarget;
            return;
        }
        GameObject goPicked = _goPicked;
        _goPicked = null;
        _goTarget = null;
        _controller.HideBallDestination();
        _controller.Step(goPicked, goTarget);
    }

    // The scene's screen collider, up while a move plays, takes the touches before the board.
    bool isBlocked()
    {
        return _controller.goCollider.activeSelf;
    }

    void onPiecePress(GameObject go, bool isPressed)
    {
        if (isBlocked())
            return;
        if (!isPressed)
        {
            if (_isDragging)
                dropDragged();
            return;
        }
        if (useTool(go))
            return;
        if (_goPicked != go)
            pick(go);
    }

    void onPieceDrag(GameObject go, Vector2 delta)
    {
        if (_goPicked != go || _useTool != null)
            return;
        if (!_isDragging)
        {
            _isDragging = true;
            _dragPos = go.transform.localPosition;
        }
        _dragPos += new Vector3(delta.x, delta.y, 0);
        TileBase tile = TALVOZOGameSceneController.GetTilePosByLocalPos(_dragPos);
        _controller.ShowDragTile(_dragPos, go.GetComponent<SpriteTile>().GetTile());
        _controller.ShowDragAssistantAxis(_dragPos, _controller.IsTileEmpty(tile));
    }

    void dropDragged()
    {
        _isDragging = false;
        _controller.HideDragTile();
        _controller.HideDragAssistantAxis();
        TileBase tile = TALVOZOGameSceneController.GetTilePosByLocalPos(_dragPos);
        GameObject goTarget = _controller.IsTileEmpty(tile) ? _controller.GetBoardTileSpriteByTile(tile) : null;
        if (goTarget != null)
            moveTo(goTarget, true);
    }

    public void OnMovableTilePress(GameObject go, bool isPressed)
    {
        onPiecePress(go, isPressed);
    }

    public void OnMovableTileDrag(GameObject go, Vector2 delta)
    {
        onPieceDrag(go, delta);
    }

    public void OnStickGrenadePress(GameObject go, bool isPressed)
    {
        onPiecePress(go, isPressed);
    }

    public void OnStickGrenadeDrag(GameObject go, Vector2 delta)
    {
        onPieceDrag(go, delta);
    }

    public void OnEmptyTilePress(GameObject go, bool isPressed)
    {
        if (!isPressed || isBlocked() || useTool(go))
            return;
        if (_goPicked != null)
            moveTo(go, false);
    }

    public void OnEmptyTileDrag(GameObject go, Vector2 delta)
    {
    }

    /// <summary>
    /// A bomb moves like a ball; walls, creatures, clouds and the fixed pieces take only a chosen tool.
    /// </summary>
    public void OnCommonTilePress(GameObject go, bool isPressed)
    {
        if (go.GetComponent<SpriteMovableTile>() != null)
            onPiecePress(go, isPressed);
        else if (isPressed && !isBlocked())
            useTool(go);
    }

    public void OnCommonTileDrag(GameObject go, Vector2 delta)
    {
        onPieceDrag(go, delta);
    }
}
