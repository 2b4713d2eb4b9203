using System.Collections.Generic;
using UnityEngine;
using WuZiLianZhu;

/// <summary>
/// The preview of the three tiles the next turn brings, at the conduit the new balls are fired from.
/// </summary>
public class UINextTileManager : MonoBehaviour
{
    public Transform goFirePos;
    public GameObject goNextTiles;

    const float ConduitAnimTime = 0.3f;

    public void UpdateNextTiles(List<TileBase> lstNextBalls)
    {
        goNextTiles.SetActive(true);
        for (int i = 0; i < lstNextBalls.Count; ++i)
        {
            Transform slot = goNextTiles.transform.Find("NextTile" + i);
            GameObject go = slot != null ? slot.gameObject : NGUITools.AddChild(goNextTiles, TALVOZOSpriteFactory.sharedPrefabManager().prefabBallTile);
            go.name = "NextTile" + i;
            SpriteTile sp = go.GetComponent<SpriteTile>();
            sp.goCollider.SetActive(false);
            TileBase tile = lstNextBalls[i];
            sp.goSprite.GetComponent<UISprite>().spriteName = tile is BallTile ? SpriteBall.GetSpriteName((BallTile)tile)
                : tile is WallTile ? SpriteWall.GetSpriteName((WallTile)tile)
                : tile is LivingTile ? SpriteLiving.GetSpriteName((LivingTile)tile)
                : ((SpecialTile)tile).GetSpecialType().ToString();
        }
    }

    public void HideNextBalls()
    {
        goNextTiles.SetActive(false);
    }

    /// <summary>
    /// The conduit's flame plays before the new balls fly out; the time it takes.
    /// </summary>
    public float PlayConduitAnim(GameObject goEffectNode, bool isLoop)
    {
        return ConduitAnimTime;
    }
}
