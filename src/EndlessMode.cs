/*
 * Builds endless-mode content: a starting stage with six random board cells holding tiles made
 * from the level-1 endless config, and batches of three upcoming tiles drawn by weighted chance.
 * GenerateNextTiles turns a config and the current counts of walls, ink bottles, living tiles and
 * boxes into per-kind chances, zeroing any kind that has reached its cap. It then hands them to
 * generate, which rolls each tile against cumulative bands. GetStageConfig calls GenerateNextTiles
 * twice with all counts at zero to get its six starting tiles, and IsInBestScore is a separate
 * check of a score against a list of scores.
 */
using System.Collections.Generic;
using WuZiLianZhu;
using KGFSettingsManager;
using Random = UnityEngine.Random;

/// <summary>
/// One row of endless-mode tuning: the Prob fields are chances in the 0..1 range that generate
/// stacks into cumulative bands, and the Max and TotalBadTileCount fields are caps that
/// GenerateNextTiles compares against current board counts.
/// </summary>
public class EndlessModeConfig
{
    public int Level;
    public int LevelMaxScore;
    public int BallColorCount;
    public float SpecialBallProb;
    public float BombBallProb;
    public float RainbowProb;
    public int MaxWallCount;
    public float WallLv1Prob;
    public float WallLv2Prob;
    public float WallLv3Prob;
    public int MaxInkBottleCount;
    public float InkBottleProb;
    public int MaxLivingCount;
    public float CaterpillarProb;
    public float FlyBugProb;
    /// <summary>
    /// Shared cap over walls, ink bottles and living tiles together; boxes are not counted toward
    /// it.
    /// </summary>
    public int TotalBadTileCount;
    public float SilverBoxProb;
    public float GoldBoxProb;
    public float DiamonBoxProb;
    public int MaxBoxCount;
}

public class EndlessMode
{
    /// <summary>
    /// Returns an endless stage with colorCount 7 and no balls generated at start; its only preset
    /// balls are the six placed below.
    /// </summary>
    public static WuZiLianZhu.StageConfig GetStageConfig(int stageId)
    {
        WuZiLianZhu.StageConfig stageConfig = new WuZiLianZhu.StageConfig();
        stageConfig.id = stageId;
        stageConfig.colorCount = 7;
        stageConfig.stageMode = TALVOZOStageMode.Endless;
        stageConfig.specificColor = "0";
        stageConfig.isGenerateBallAtStartTime = false;


        // 1.生成随机6个坐标位置
        List<int> lstCoordIndex = new List<int>();
        // Draws until six distinct cell indices in 0..80 are held; Random.Range with int bounds
        // excludes 81, and repeats are dropped, so the loop ends only after six different values.
        while (true)
        {
            int nTileIndex = Random.Range(0, 81);
            if (lstCoordIndex.Contains(nTileIndex) == false)
            {
                lstCoordIndex.Add(nTileIndex);
                if (lstCoordIndex.Count >= 6)
                {
                    break;
                }
            }
        }

        // 2.根据生成的概率生成图块
        EndlessModeConfig cfg = TALVOZOConfigManager.sharedConfigManager().GetEndlessModeConfig(1);
        List<TileBase> lstPreTiles = new List<TileBase>();
        // Two batches of three tiles give exactly the six tiles the six positions need; the
        // all-zero counts mean only the config's caps, not the board, limit which kinds may come
        // out.
        for (int i = 0; i < 2; ++i)
        {
            List<TileBase> lstTiles = EndlessMode.GenerateNextTiles(cfg, 0, 0, 0, 0);
            lstPreTiles.AddRange(lstTiles);
        }

        // 3.根据位置随机出的坐标取值
        for (int i = 0; i < 6; ++i)
        {
            int nTileIndex = lstCoordIndex[i];
            // The flat index splits into row and column by Board.Size, e.g. with a size of 9,
            // index 40 gives row 4, column 4.
            int row = nTileIndex / Board.Size;
            int col = nTileIndex % Board.Size;

            // Each generated tile is treated as a ball and given its drawn cell before it is added
            // to the stage.
            BallTile ball = (BallTile)lstPreTiles[i];
            ball.SetPos(new TileBase(row, col));

            stageConfig.lstBallTiles.Add(ball);
        }


        return stageConfig;
    }

    /// <summary>
    /// True as soon as score strictly beats any one entry: 50 against {100, 40} is true, 40 against
    /// {100, 40} is false, and an empty list gives false.
    /// </summary>
    public static bool IsInBestScore(int score, List<int> lstScore)
    {
        foreach (int item in lstScore)
        {
            if (score > item)
            {
                return true;
            }
        }

        return false;
    }


    // 随机生成三个图块
    private static List<TileBase> generate(int ballColorCount, float specialBallProb, float bombBallProb, float rainbowProb,
        float wallLv1Prob, float wallLv2Prob, float wallLv3Prob, float inkBottleProb,
        float caterpillarProb, float flyBugProb, float silverBoxProb, float goldenBoxProb, float diamondBoxProb)
    {
        List<TileBase> lstRetTiles = new List<TileBase>();

        // Each of the three tiles is rolled on its own, so one batch can mix kinds.
        for (int i = 0; i < 3; ++i)
        {
            float tileRate = UnityEngine.Random.value;

            // Each Reach value is the running sum of the chances before it, so the kinds own
            // back-to-back bands of [0,1): with special 0.1, bomb 0.05 and rainbow 0.02, a roll of
            // 0.12 falls in [0.1, 0.15) and makes a bomb ball. Whatever the sum leaves above it
            // goes to the plain ball in the last branch, and a kind with chance 0 has an empty
            // band and never comes out.
            float specialBallReachProb = specialBallProb;
            float bombBallReachProb = specialBallReachProb + bombBallProb;
            float rainbowReachProb = bombBallReachProb + rainbowProb;
            float wallLv1ReachProb = wallLv1Prob + rainbowReachProb;
            float wallLv2ReachProb = wallLv2Prob + wallLv1ReachProb;
            float wallLv3ReachProb = wallLv3Prob + wallLv2ReachProb;
            float inkBottleReachProb = inkBottleProb + wallLv3ReachProb;
            float caterpillarReachProb = caterpillarProb + inkBottleReachProb;
            float flyBugReachProb = flyBugProb + caterpillarReachProb;
            float silverBoxReachProb = flyBugReachProb + silverBoxProb;
            float goldenBoxReachProb = silverBoxReachProb + goldenBoxProb;
            float diamondBoxReachProb = goldenBoxReachProb + diamondBoxProb;

            // 普通球随机出颜色
            BallColor ballColor = (BallColor)Random.Range(0, ballColorCount);

            if (tileRate < specialBallReachProb)   // 特殊球
            {
                BallTile ballTile = new BallTile(0, 0, ballColor);
                ballTile.SetIsSpecial(true);
                lstRetTiles.Add(ballTile);
            }
            else if (tileRate < bombBallReachProb)  // 炸弹球
            {
                BallTile ball = new BallTile(0, 0, ballColor);
                int len = System.Enum.GetNames(typeof(BombType)).Length;
                // Int range 1..4, so the BombType value 0 is never picked.
                BombType ballBombType = (BombType)Random.Range(1, 5);
                ball.SetBallBomb(ballBombType);
                lstRetTiles.Add(ball);
            }
            else if (tileRate < rainbowReachProb)  // 彩虹球
            {
                BallTile ball = new BallTile(0, 0, BallType.Rainbow);
                lstRetTiles.Add(ball);
            }
            else if (tileRate < wallLv1ReachProb)    // 一级墙体
            {
                WallTile wallTile = new WallTile(0, 0, WallTileType.Primary, WallEquipType.Empty);
                lstRetTiles.Add(wallTile);
            }
            else if (tileRate < wallLv2ReachProb)    // 二级墙体
            {
                WallTile wallTile = new WallTile(0, 0, WallTileType.Medium, WallEquipType.Empty);
                lstRetTiles.Add(wallTile);
            }
            else if (tileRate < wallLv3ReachProb)    // 三级墙体
            {
                WallTile wallTile = new WallTile(0, 0, WallTileType.Hight, WallEquipType.Empty);
                lstRetTiles.Add(wallTile);
            }
            else if (tileRate < inkBottleReachProb)  // 墨水
            {
                SpecialTile inkBottleTile = new SpecialTile(0, 0, SpecialTileType.InkBottle);
                lstRetTiles.Add(inkBottleTile);
            }
            else if (tileRate < caterpillarReachProb)  // 毛毛虫怪兽
            {
                LivingTile lt = new LivingTile(0, 0, LivingTileType.Caterpillar, 1, 1);
                lstRetTiles.Add(lt);
            }
            else if (tileRate < flyBugReachProb)   // 飞虫怪物
            {
                LivingTile lt = new LivingTile(0, 0, LivingTileType.FlyBug, 1, 1);
                lstRetTiles.Add(lt);
            }
            else if (tileRate < silverBoxReachProb)   // 银制宝箱
            {
                SpecialTile box = new SpecialTile(0, 0, SpecialTileType.SilverBox);
                lstRetTiles.Add(box);
            }
            else if (tileRate < goldenBoxReachProb)    // 金制宝箱
            {
                SpecialTile box = new SpecialTile(0, 0, SpecialTileType.GoldenBox);
                lstRetTiles.Add(box);
            }
            else if (tileRate < diamondBoxReachProb)   // 钻石宝箱
            {
                SpecialTile box = new SpecialTile(0, 0, SpecialTileType.DiamondBox);
                lstRetTiles.Add(box);
            }
            else
            {
                BallTile ball = new BallTile(0, 0, ballColor);
                lstRetTiles.Add(ball);
            }
        }

        return lstRetTiles;
    }


    /// <summary>
    /// Works out which kinds may still appear given what is already on the board, then rolls three
    /// tiles; special, bomb and rainbow chances always come straight from cfg.
    /// </summary>
    public static List<TileBase> GenerateNextTiles(EndlessModeConfig cfg, int crtWallCount, int crtInkBottleCount, int crtLivingCount, int crtBoxCount)
    {
        float specialBallProb = cfg.SpecialBallProb;
        float bombBallProb = cfg.BombBallProb;
        float rainbowProb = cfg.RainbowProb;

        float wallLv1Prob = 0f;
        float wallLv2Prob = 0f;
        float wallLv3Prob = 0f;
        float inkBottleProb = 0f;
        float caterpillarProb = 0f;
        float flyBugProb = 0f;
        float silverBoxProb = 0f;
        float goldenBoxProb = 0f;
        float diamondBoxProb = 0f;

        // Bad tiles are allowed only while their combined count is below TotalBadTileCount, e.g. a
        // cap of 5 with 3 walls, 1 ink bottle and 1 living tile gives 5, so every wall, ink and
        // creature chance stays 0 even if each kind is under its own max.
        int crtTotalBadTileCount = crtWallCount + crtInkBottleCount + crtLivingCount;
        if (crtTotalBadTileCount < cfg.TotalBadTileCount)
        {
            // Inside the shared cap, each kind must still be under its own max; the three wall
            // levels share MaxWallCount and both creatures share MaxLivingCount.
            wallLv1Prob = (crtWallCount < cfg.MaxWallCount) ? cfg.WallLv1Prob : 0f;
            wallLv2Prob = (crtWallCount < cfg.MaxWallCount) ? cfg.WallLv2Prob : 0f;
            wallLv3Prob = (crtWallCount < cfg.MaxWallCount) ? cfg.WallLv3Prob : 0f;
            inkBottleProb = (crtInkBottleCount < cfg.MaxInkBottleCount) ? cfg.InkBottleProb : 0f;
            caterpillarProb = (crtLivingCount < cfg.MaxLivingCount) ? cfg.CaterpillarProb : 0f;
            flyBugProb = (crtLivingCount < cfg.MaxLivingCount) ? cfg.FlyBugProb : 0f;

        }
        // Boxes have their own cap, independent of the bad-tile total.
        if (crtBoxCount < cfg.MaxBoxCount)
        {
            silverBoxProb = cfg.SilverBoxProb;
            goldenBoxProb = cfg.GoldBoxProb;
            diamondBoxProb = cfg.DiamonBoxProb;
        }

        return generate(cfg.BallColorCount, specialBallProb, bombBallProb, rainbowProb, wallLv1Prob, wallLv2Prob, wallLv3Prob,
                                    inkBottleProb, caterpillarProb, flyBugProb, silverBoxProb, goldenBoxProb, diamondBoxProb);
    }
}
