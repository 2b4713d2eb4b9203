/*
 * One endless rank row: a player and that player's score.
 */
namespace WuZiLianZhu
{
    public class EndlessRankStruct
    {
        public UserInfo userInfo;
        public int score;
    }
}
