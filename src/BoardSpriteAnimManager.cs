using System.Collections.Generic;
using UnityEngine;
using WuZiLianZhu;

/// <summary>
/// Brings the board's sprites in step with the board after a move: cleared balls and pieces go,
/// hit walls, jellies, clouds, boxes and creatures show their new state, exploded bombs go, and
/// the effects of the turn play.
/// </summary>
public class BoardSpriteAnimManager : MonoBehaviour
{
    public UISprite _spStopper;

    const float BombExplodeTime = 0.5f;
    const float ExtendTime = 0.3f;

    TALVOZOGameSceneController _controller;

    public void Init(TALVOZOGameSceneController controller)
    {
        _controller = controller;
    }

    void remove(GameObject go)
    {
        if (go != null)
            Destroy(go);
    }

    GameObject[] spriteNodes()
    {
        return new GameObject[] { _controller.goNodeWall, _controller.goNodeBall, _controller.goNodeJellyTile,
            _controller.goNodeSpecialTile, _controller.goNodeSpaceBomb, _controller.goNodeCoveredTile, _controller.goNodeLivingTile };
    }

    // Removes the node's sprites whose tile is no longer on the board and redraws the others.
    void keepOnBoard<T>(GameObject node, List<T> lstOnBoard, System.Action<SpriteTile, T> redraw) where T : TileBase
    {
        foreach (Transform child in node.transform)
        {
            SpriteTile sp = child.gameObject.GetComponent<SpriteTile>();
            T onBoard = lstOnBoard.Find(t => t.IsCoordEqualTo(sp.GetTile()));
            if (onBoard == null)
                remove(child.gameObject);
            else
                redraw(sp, onBoard);
        }
    }

    /// <summary>
    /// The sprites hidden while the stage loaded grow back to their size.
    /// </summary>
    public void ExtendAllSprite()
    {
        foreach (GameObject node in spriteNodes())
        {
            foreach (Transform child in node.transform)
            {
                iTween.ScaleTo(child.gameObject, iTween.Hash("scale", Vector3.one, "time", ExtendTime));
            }
        }
    }

    public void DestroyBall(List<BallTile> lstBall, bool isShowBubbleScore)
    {
        foreach (BallTile ball in lstBall)
        {
            remove(_controller.GetBallByTile(ball));
        }
    }

    public void AttackJellys(List<JellyTile> lstJelly)
    {
        UpdateJellyTiles(_controller.GetLogic()._board.GetJellyTiles());
    }

    public void UpdateJellyTiles(List<JellyTile> lstJelly)
    {
        keepOnBoard(_controller.goNodeJellyTile, lstJelly, (sp, jt) => ((SpriteJellyTile)sp).SetJellyTile(jt));
    }

    public void AttackWalls(List<WallTile> lstWallTile)
    {
        UpdateWall(_controller.GetLogic()._board.GetWallTiles(), false);
    }

    public void UpdateWall(List<WallTile> lstWall, bool isShowBubbleScore)
    {
        keepOnBoard(_controller.goNodeWall, lstWall, (sp, wall) => ((SpriteWall)sp).SetWallTile(wall));
    }

    public void UpdateCoveredTile(List<CoveredTile> lstUpdateCoveredTile)
    {
        keepOnBoard(_controller.goNodeCoveredTile, _controller.GetLogic()._board._lstCoveredTile, (sp, ct) => ((SpriteCoveredTile)sp).SetCoveredTile(ct));
    }

    public void UpdateDeadLiving(bool isShowBubbleScore)
    {
        foreach (Transform child in _controller.goNodeLivingTile.transform)
        {
            if (child.gameObject.GetComponent<SpriteLiving>().IsDead())
                remove(child.gameObject);
        }
    }

    public void AttackLiving(List<LivingTile> lstBeAttackedLivingTile)
    {
        foreach (LivingTile lt in lstBeAttackedLivingTile)
        {
            GameObject go = _controller.GetLivingTileSprite(lt);
            if (go != null)
                go.GetComponent<SpriteLiving>().SetLivingTile(lt);
        }
    }

    /// <summary>
    /// The special pieces cleared this turn go; those only hit stay, as the board has them now.
    /// </summary>
    public void AttackSpeicalTile(List<SpecialTile> lstSpecialTile, List<SpecialTile> lstBeAttackedSpecialTile, bool isShowBubbleScore)
    {
        List<SpecialTile> lstOnBoard = _controller.GetLogic()._board._lstSpecialTiles;
        foreach (SpecialTile st in lstSpecialTile)
        {
            if (!lstOnBoard.Contains(st))
                remove(_controller.GetSpecialTileObjectByTile(st));
        }
        foreach (SpecialTile st in lstBeAttackedSpecialTile)
        {
            if (!lstOnBoard.Contains(st))
                remove(_controller.GetSpecialTileObjectByTile(st));
        }
    }

    public float GetBombExplodeTime(List<SpecialTile> lstExplodeBomb)
    {
        return lstExplodeBomb.Count > 0 ? BombExplodeTime : 0;
    }

    /// <summary>
    /// The bombs that went off this turn go; what they cleared plays as the next level of the chain.
    /// </summary>
    public void BombExplode(List<SpecialTile> lstExplodeBomb, ClearResult bombClearResult)
    {
        foreach (SpecialTile bomb in lstExplodeBomb)
        {
            remove(_controller.GetSpecialTileObjectByTile(bomb));
            foreach (Transform child in _controller.goNodeSpaceBomb.transform)
            {
                if (child.gameObject.GetComponent<SpriteTile>().GetTile().IsCoordEqualTo(bomb))
                    remove(child.gameObject);
            }
        }
    }

    public void UpdateSpaceBomb(Board board)
    {
        List<SpecialTile> lstSpaceBomb = board._lstSpecialTiles.FindAll(st => st.IsSpaceBomb());
        keepOnBoard(_controller.goNodeSpaceBomb, lstSpaceBomb, (sp, st) => ((SpriteSpaceBomb)sp).setSpaceBomb(st));
    }

    /// <summary>
    /// A stick grenade made on the board flashes as it appears.
    /// </summary>
    public void MixGrenade(SpriteStickGrenade sp, bool isPlayEffect)
    {
        if (isPlayEffect)
            _controller.ShowEffectRing(sp.transform.localPosition);
    }

    public void PlayConveyorAnim()
    {
        foreach (Transform child in _controller.goNodeFloorTile.transform)
            iTween.RotateAdd(child.gameObject, iTween.Hash("amount", new Vector3(0, 0, 360), "time", 0.3f));
    }

    public void PlayInkBottleAnim(List<SpecialTile> lstAnimInkBottle)
    {
        foreach (SpecialTile st in lstAnimInkBottle)
        {
            GameObject go = _controller.GetSpecialTileObjectByTile(st);
            if (go != null)
                go.GetComponent<SpriteTile>().DelayPlayShakeRotaion(0);
        }
    }

    /// <summary>
    /// The balls that the picked ball would clear on arrival shake.
    /// </summary>
    public void ShakeAheadDesBall(List<BallTile> lstAheadDestoryBall)
    {
        foreach (BallTile ball in lstAheadDestoryBall)
        {
            GameObject go = _controller.GetBallByTile(ball);
            if (go != null)
                go.GetComponent<SpriteBall>().DelayPlayShakeRotaion(0);
        }
    }

    public void StopperRemoveAnim()
    {
        _spStopper.gameObject.SetActive(false);
    }
}
