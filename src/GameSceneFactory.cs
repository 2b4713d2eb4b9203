/*
 * Every public method goes through create, which instantiates a prefab under the given node, names
 * and places it by the tile, and calls the sprite's Init; the method then passes the tile to the
 * sprite's own setter. Methods that return the GameObject let the caller keep it. The jelly, space
 * bomb, windmill, conveyor, clap board and gateway methods return nothing and pass null for both
 * callbacks. Conveyors, clap boards and gateways have no sprite class of their own and get their
 * sprite name set directly.
 */
using UnityEngine;
using WuZiLianZhu;

/// <summary>
/// Makes the board's sprites from the sprite factory's prefabs: each stands on its tile's cell, is
/// named after its kind and coordinates ("SpriteBall2_3"), and hands its collider's press and drag
/// to the game operation.
/// </summary>
public class GameSceneFactory
{
    /// <summary>
    /// The prefab must carry a T component: GetComponent gives null otherwise, and the Init call
    /// throws.
    /// </summary>
    T create<T>(GameObject parent, GameObject prefab, string name, TileBase tile, SpritePressDelegate pressCallBack, SpriteDragDelegate dragCallback) where T : SpriteTile
    {
        GameObject go = NGUITools.AddChild(parent, prefab);
        // Example: prefix SpriteTile on x 4, y 0 gives SpriteTile4_0.
        go.name = name + tile.GetX() + "_" + tile.GetY();
        go.transform.localPosition = TALVOZOGameSceneController.GetPosByTile(tile);
        T sp = go.GetComponent<T>();
        // Init gets the tile and both callbacks before any setter runs.
        sp.Init(tile, pressCallBack, dragCallback);
        return sp;
    }

    /// <summary>
    /// Fetched from the shared prefab manager on each use rather than kept.
    /// </summary>
    TALVOZOSpriteFactory prefabs
    {
        get { return TALVOZOSpriteFactory.sharedPrefabManager(); }
    }

    public void CreateBoardTile(GameObject goNodeTile, BoardTile tile, bool isEnabled, SpritePressDelegate pressCallBack, SpriteDragDelegate dragCallback)
    {
        SpriteTile sp = create<SpriteTile>(goNodeTile, prefabs.prefabBoardTile, "SpriteTile", tile, pressCallBack, dragCallback);
        // A disabled cell uses the skin's tile sprite name with _Occupied added; the skin is read
        // once, when the tile is made.
        sp.goSprite.GetComponent<UISprite>().spriteName = BoardSkinManager.Instance().GetTileSpriteName() + (isEnabled ? "" : "_Occupied");
    }

    /// <summary>
    /// Returns the ball's GameObject, not the SpriteBall component.
    /// </summary>
    public GameObject CreateBallSprite(GameObject goNodeBall, BallTile ball, SpritePressDelegate pressCallBack, SpriteDragDelegate dragCallback)
    {
        SpriteBall sp = create<SpriteBall>(goNodeBall, prefabs.prefabBallTile, "SpriteBall", ball, pressCallBack, dragCallback);
        sp.SetBall(ball);
        return sp.gameObject;
    }

    public GameObject CreateWalllSprite(GameObject goNodeWall, WallTile wall, SpritePressDelegate pressCallBack, SpriteDragDelegate dragCallback)
    {
        SpriteWall sp = create<SpriteWall>(goNodeWall, prefabs.prefabWall, "SpriteWall", wall, pressCallBack, dragCallback);
        sp.SetWallTile(wall);
        return sp.gameObject;
    }

    public GameObject CreatelivingTile(GameObject goNodeLivingTile, LivingTile lt, SpritePressDelegate pressCallBack, SpriteDragDelegate dragCallback)
    {
        SpriteLiving sp = create<SpriteLiving>(goNodeLivingTile, prefabs.prefabLivingTile, "SpriteLivingTile", lt, pressCallBack, dragCallback);
        sp.SetLivingTile(lt);
        return sp.gameObject;
    }

    public GameObject CreateInk(GameObject goNodeSpecialTile, SpecialTile ink, SpritePressDelegate pressCallBack, SpriteDragDelegate dragCallback)
    {
        SpriteInk sp = create<SpriteInk>(goNodeSpecialTile, prefabs.prefabInk, "SpriteInk", ink, pressCallBack, dragCallback);
        sp.SetInk(ink);
        return sp.gameObject;
    }

    public GameObject CreateBomb(GameObject goNodeSpecialTile, SpecialTile bombTile, SpritePressDelegate pressCallBack, SpriteDragDelegate dragCallback)
    {
        SpriteBomb sp = create<SpriteBomb>(goNodeSpecialTile, prefabs.prefabBomb, "SpriteBomb", bombTile, pressCallBack, dragCallback);
        sp.SetBomb(bombTile);
        return sp.gameObject;
    }

    public GameObject CreateStickGrenade(GameObject goNodeSpecialTile, SpecialTile stickGrenade, SpritePressDelegate pressCallBack, SpriteDragDelegate dragCallback)
    {
        SpriteStickGrenade sp = create<SpriteStickGrenade>(goNodeSpecialTile, prefabs.prefabStickGrenade, "SpriteStickGrenade", stickGrenade, pressCallBack, dragCallback);
        sp.SetStickGrenade(stickGrenade);
        return sp.gameObject;
    }

    public GameObject CreateCoverdTile(GameObject goNodeCoveredTile, CoveredTile ct, SpritePressDelegate pressCallBack, SpriteDragDelegate dragCallback)
    {
        SpriteCoveredTile sp = create<SpriteCoveredTile>(goNodeCoveredTile, prefabs.prefabCoveredTile, "SpriteCoverdTile", ct, pressCallBack, dragCallback);
        sp.SetCoveredTile(ct);
        return sp.gameObject;
    }

    public GameObject CreateInkBottle(GameObject goNodeSpecialTile, SpecialTile inkBottle, SpritePressDelegate pressCallBack, SpriteDragDelegate dragCallback)
    {
        SpriteInkBottle sp = create<SpriteInkBottle>(goNodeSpecialTile, prefabs.prefabInkBottle, "SpriteInkBottle", inkBottle, pressCallBack, dragCallback);
        sp.SetInkBottle(inkBottle);
        return sp.gameObject;
    }

    public GameObject CreateBox(GameObject goNodeSpecialTile, SpecialTile box, SpritePressDelegate pressCallBack, SpriteDragDelegate dragCallback)
    {
        SpriteBox sp = create<SpriteBox>(goNodeSpecialTile, prefabs.prefabBox, "SpriteBox", box, pressCallBack, dragCallback);
        sp.SetBox(box);
        return sp.gameObject;
    }

    public void CreateJellyTile(GameObject goNodeJellyTile, JellyTile jt)
    {
        create<SpriteJellyTile>(goNodeJellyTile, prefabs.prefabJellyTile, "SpriteJelly", jt, null, null).SetJellyTile(jt);
    }

    public void CreateSpaceBomb(GameObject goNodeSpaceBomb, SpecialTile st)
    {
        create<SpriteSpaceBomb>(goNodeSpaceBomb, prefabs.prefabSpaceBomb, "SpaceBomb", st, null, null).setSpaceBomb(st);
    }

    public void CreateWindmill(GameObject goNodeFloorTile, SpecialTile st)
    {
        create<SpriteWindmill>(goNodeFloorTile, prefabs.prefabWindmill, "SpriteWindmill", st, null, null).SetWindmill(st);
    }

    // A conveyor's picture is chosen by its sub-type.
    public void CreateConveyor(GameObject goNodeFloorTile, FloorTile ft)
    {
        // The sprite name is Conveyor_, then the floor-tile type and the direction, joined by an
        // underscore, so each pair of type and direction needs its own sprite.
        create<SpriteTile>(goNodeFloorTile, prefabs.prefabFloorTile, "SpriteConveyor", ft, null, null)
            .goSprite.GetComponent<UISprite>().spriteName = "Conveyor_" + ft.GetFloorTileType() + "_" + ft.GetDirection();
    }

    public void CreateClapBoard(GameObject goNodeSpaceTile, SpaceTile spt)
    {
        // Clap boards and gateways share the space-tile prefab and differ only in the object's
        // name prefix and in the sprite name, which also carries the direction.
        create<SpriteTile>(goNodeSpaceTile, prefabs.prefabSpaceTile, "SpriteClapBoard", spt, null, null)
            .goSprite.GetComponent<UISprite>().spriteName = "ClapBoard_" + spt.GetDirection();
    }

    public void CreateGateway(GameObject goNodeSpaceTile, SpaceTile spt)
    {
        create<SpriteTile>(goNodeSpaceTile, prefabs.prefabSpaceTile, "SpriteGateway", spt, null, null)
            .goSprite.GetComponent<UISprite>().spriteName = "Gateway_" + spt.GetDirection();
    }
}
