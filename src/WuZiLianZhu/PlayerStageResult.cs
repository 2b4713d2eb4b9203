/*
 * Implements both the base reply (success flag, error text) and the stage-result interface; ids,
 * stars and best score are unsigned, and two flags carry the Hard and SuperHard marks.
 */
namespace WuZiLianZhu
{
    /// <summary>
    /// The player's record of one stage, as the server keeps it.
    /// </summary>
    public class PlayerStageResult : IRestfulStageResult
    {
        #region IRestfulResult implementation
        public bool IsSuccess           { get; set; }
        public string strErr            { get; set; }
        #endregion

        #region IRestfulStageResult implementation
        public uint Id                  { get; set; }
        public uint StageId             { get; set; }
        public uint PlayerId            { get; set; }
        public uint Star                { get; set; }
        public uint BestScore           { get; set; }
        public bool Hard                { get; set; }
        public bool SuperHard           { get; set; }
        #endregion
    }
}
