using System.Collections.Generic;
using UnityEngine;
using WuZiLianZhu;

/// <summary>
/// The tools under the board: one item (icon and count) for each tool the player owns that the
/// item config names. A tap on an item chooses the tool: the hourglass works at once (no new balls
/// after the next move), and so does the time machine (the board as it was before the last move);
/// the others work on the next tap on the board, the change place on the next two. A used tool is
/// taken from the player's stock and the list is made again, so a tool with none left is no longer
/// offered.
/// </summary>
public class TALVOZOGameToolsController : MonoBehaviour
{
    public GameObject prefabToolItem;
    public GameObject prefabBigHammer;

    private TALVOZOGameSceneController _controller;
    private GameToolBase.ToolType _tool;
    private TileBase _firstTile;

    public void Init(TALVOZOGameSceneController controller)
    {
        _controller = controller;
    }

    public void CreateItemList()
    {
        TTPGameKit.TTPTools.clearNode(_controller.gridNodeItem.gameObject);
        foreach (TALVOZOItemData data in GameDataManager.Instance().GetGameItemList())
        {
            if (data._type < TALVOZOGameItemType.Tools_Hammer || data._type > TALVOZOGameItemType.Tools08 || data._count <= 0)
                continue;
            GameObject goItem = NGUITools.AddChild(_controller.gridNodeItem.gameObject, prefabToolItem);
            goItem.name = ((GameToolBase.ToolType)(data._type - TALVOZOGameItemType.Tools_Hammer)).ToString();
            goItem.GetComponent<ItemInWareHouse>().Init(data, onItemClick);
        }
        _controller.gridNodeItem.Reposition();
    }

    void onItemClick(ItemInWareHouse item)
    {
        _tool = (GameToolBase.ToolType)(item.Data._type - TALVOZOGameItemType.Tools_Hammer);
        _firstTile = null;
        if (_tool == GameToolBase.ToolType.Hourglass)
        {
            _controller.SetFreezeNewBall(true);
            Destroy(NGUITools.AddChild(_controller.goEffectNode, TALVOZOSpriteFactory.sharedPrefabManager().prefabHourglassScreenEffect), 1.0f);
            takeOne();
            return;
        }
        if (_tool == GameToolBase.ToolType.TimeMachine)
        {
            if (_controller.GetLogic().TakeBackStep())
            {
                _controller.ClearBoard();
                _controller.CreateBoard();
                _controller.UpdateNextBalls();
                takeOne();
            }
            return;
        }
        _controller._gameOperation.SelectTool(useTool);
    }

    void useTool(GameObject go)
    {
        GameLogic logic = _controller.GetLogic();
        TileBase tile = go.GetComponent<SpriteTile>().GetTile();
        if (_tool == GameToolBase.ToolType.ChangePlace && _firstTile == null)
        {
            _firstTile = tile;
            _controller._gameOperation.SelectTool(useTool);
            return;
        }
        if (_tool == GameToolBase.ToolType.Wand || _tool == GameToolBase.ToolType.ChangePlace)
        {
            ChangeResult change = _tool == GameToolBase.ToolType.Wand ? logic.UseWand(tile) : logic.UseChangePlace(_firstTile, tile);
            if (change == null)
                return;
            _controller.ClearAndChangeEachOther(_firstTile, tile, change);
            playStep(logic.ClearAfterTool(tile), 0.3f);
        }
        else
        {
            if (_tool == GameToolBase.ToolType.Hammer)
            {
                GameObject goHammer = NGUITools.AddChild(_controller.goEffectNode, prefabBigHammer);
                goHammer.transform.localPosition = go.transform.localPosition;
                goHammer.GetComponent<AnimBigHammer>().PlayAnim();
            }
            playStep(logic.UseBombTool(_tool, tile), 0.5f);
        }
        takeOne();
    }

    void playStep(StepResult result, float delay)
    {
        _controller.SetStepResult(result);
        _controller.DelayPlayStepAnimation(delay, result);
    }

    void takeOne()
    {
        GameDataManager.Instance().MinusTool(_tool, 1);
        CreateItemList();
    }
}
