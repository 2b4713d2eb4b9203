/*
 * Declares the delegate shapes and enums shared by the ball board, its tile kinds, and the town's
 * buildings and achievements. It holds no logic, only names for the numbers other code stores and
 * compares.
 */
using UnityEngine;

namespace WuZiLianZhu
{
    #region delegates
    /// <summary>
    /// Each handler receives the object acted on: the tool, the stage number, the flown or touched
    /// GameObject, the drag delta, the press state or the animated tile.
    /// </summary>
    public delegate void AddToolsClickDelegate(GameToolBase tools);
    public delegate void ButtonStageClickDelegate(int stage);
    public delegate void FlyToCompleteDelegate(GameObject go);
    public delegate void SpriteClickDelegate(GameObject go);
    public delegate void SpriteDragDelegate(GameObject go, Vector2 delta);
    public delegate void SpritePressDelegate(GameObject go, bool isPressed);
    public delegate void SpriteTileAnimateDelegate(SpriteTile st);
    #endregion

    #region board and tiles
    /// <summary>
    /// Seven colours numbered 0 to 6 without gaps, so any integer in that range casts to a named
    /// colour.
    /// </summary>
    public enum BallColor
    {
        Red = 0,
        Blue = 1,
        Green = 2,
        Yellow = 3,
        CadetBlue = 4,
        Salmon = 5,
        RosyBrown = 6,
    }

    /// <summary>
    /// Starts at 1, so default(BallType), which is 0, is not a named value; the same holds for
    /// BombType, SpecialTileType and BuildingType.
    /// </summary>
    public enum BallType
    {
        ThreeEliminate = 1,
        FourEliminate = 2,
        FiveEliminate = 3,
        SixEliminate = 4,
        BombBall = 5,
        Rainbow = 6,
    }

    /// <summary>
    /// The numbers skip 2 and 4 to 6, so integers in those gaps, cast from stored data, give
    /// unnamed tile types.
    /// </summary>
    public enum BoardTileType
    {
        Invisible = -1,
        Empty = 0,
        Enabled = 1,
        Stone = 3,
        Occupied = 7
    }

    public enum BombType
    {
        RowEliminate = 1,
        ColEliminate = 2,
        BackSlashEliminate = 3,
        SlashEliminate = 4,
        Area9Eliminate = 5,
        XLineEliminate = 6,
        SameColorEliminate = 7,
        CrossEliminate = 8,
    }

    public enum CoveredTileType
    {
        Knot = 0,
        Cloud = 1,
    }

    /// <summary>
    /// Separate from AnimationOrTween.Direction despite the shared name. Row, Col, Slash and
    /// BackSlash (1 to 4) each have two one-sided values, in the same order, from 5 to 12.
    /// </summary>
    public enum Direction
    {
        None = 0,
        Row = 1,
        Col = 2,
        Slash = 3,
        BackSlash = 4,
        RowLeft = 5,
        RowRight = 6,
        ColUp = 7,
        ColDown = 8,
        SlashLeft = 9,
        SlashRight = 10,
        BackSlashLeft = 11,
        BackSlashRight = 12,
    }

    public enum DirectionType
    {
        None = 0,
        Up = 1,
        Down = 2,
        Left = 3,
        Right = 4,
    }

    public enum FloorTileType
    {
        Conveyor = 0,
    }

    public enum JellyTileLevel
    {
        Empty = 0,
        Single = 1,
        Double = 2,
        Treble = 3,
    }

    public enum LivingTileType
    {
        WeakerCaterpillar = 0,
        Caterpillar = 1,
        StrongerCaterpillar = 2,
        FlyBug = 3,
        BigGuy = 4,
    }

    public enum PathType
    {
        Straight = 0,
        CurvePathEffect = 1,
        HalfStart = 2,
        HalfEnd = 3,
    }

    public enum SpaceTileType
    {
        ClapBoard = 0,
        Gateway = 1,
        GatewayPair = 2,
    }

    public enum SpecialTileType
    {
        Bomb = 1,
        StickGrenade = 2,
        SpaceBomb = 3,
        SilverBox = 4,
        GoldenBox = 5,
        DiamondBox = 6,
        InkBottle = 7,
        Ink = 8,
        Windmill = 9,
    }

    public enum SpriteAnimationType
    {
        ShakeAndGone = 0,
        FlyToBox = 1,
        Shake = 2,
        Open = 3,
        Fall = 4,
        Gone = 5,
        Wobble = 6,
        AtkLeft = 7,
        AtkRight = 8,
        AtkUp = 9,
        AtkDown = 10,
    }

    public enum TileRelation
    {
        Top = 0,
        Left = 1,
        Bottom = 2,
        Right = 3,
        Center = 4,
        None = 5,
    }
    #endregion

    #region town
    public enum BuildingType
    {
        TOWN_HALL = 1,
        STAGE_CENTER = 2,
        STAMINA_ROOM = 3,
        GOLD_MINE = 4,
        WAREHOUSE = 5,
        AD_HOUSE = 6,
        ACHIEVEMENT_ISLAND = 7,
        RESEARCH_LAB = 8,
        RANK_CENTER = 9,
        ENTRANCE = 10,
        POSTOFFICE = 11,
    }

    /// <summary>
    /// Grouped by tens: 1 to 10, 21 to 23, 31 to 33 and 41 to 46. Star, Rainbow and Wing here are
    /// 31 to 33, not the 17 to 19 of TALVOZOResourceType, so the two do not cast into each other.
    /// </summary>
    public enum TALVOZOAchievementType
    {
        Ball = 1,
        Jelly = 2,
        Wall = 3,
        InkBottle = 4,
        Knot = 5,
        Cloud = 6,
        Box = 7,
        Bomb = 8,
        Caterpillar = 9,
        FlyBug = 10,
        CreateHammer = 21,
        Comb = 22,
        MaxClearBall = 23,
        Star = 31,
        Rainbow = 32,
        Wing = 33,
        CollectGold = 41,
        CostGem = 42,
        CostStamina = 43,
        BuildTools = 44,
        CostTools = 45,
        CostSkill = 46,
    }
    #endregion
}
