/*
 * Declares the delegates and result interfaces for the game's REST calls. Every result reports
 * IsSuccess and strErr, and the typed sub-interfaces add the data for single values, stage
 * records, stage ranks, player game data, rankings and friend ids. Callers pass a
 * RestfulDelegate<T>, whose T is constrained to IRestfulResult, so every handler can check success
 * before it reads the other fields.
 */
using System.Collections.Generic;
namespace WuZiLianZhu
{
    #region delegates
    public delegate void RestfulInitDone();
    public delegate void RestfulDelegate<T>(T result) where T : IRestfulResult;
    #endregion

    #region define result interface
    public interface IRestfulResult
    {
        bool IsSuccess { get; }
        string strErr { get; }
    }

    /// <summary>
    /// 通用的数值
    /// </summary>
    public interface IRestfulResultValue : IRestfulResult
    {
        uint value { get; }
    }

    /// <summary>
    /// 存储数据用的数据结构
    /// </summary>
    public interface IRestfulAccountInfo
    {
        /// <summary>
        /// Unlike the other interfaces here, IRestfulAccountInfo does not extend IRestfulResult, so
        /// it has no IsSuccess or strErr.
        /// </summary>
        uint AccountId { get; }

        string AccountName { get; }

        string picture { get; }
    }

    /// <summary>
    /// 游戏记录关卡数据
    /// </summary>
    public interface IRestfulStageResult : IRestfulResult 
    {
        uint Id { get; }
        uint StageId { get; }
        uint PlayerId { get; }
        uint Star { get; }
        uint BestScore { get; }

        bool Hard { get; }

        bool SuperHard { get; }
    }

    /// <summary>
    /// /关卡排行榜数据
    /// </summary>
    public interface IRestfulStageRank : IRestfulResult
    {
        List<StageInfo> RankList { get; }
    }

    public interface StageInfo
    {
        uint Id { get; }
        uint StageId { get; }
        uint PlayerId { get; }

        uint Star { get; }
        uint BestScore { get; }
    }

    /// <summary>
    /// 游戏服Result 属性
    /// </summary>
    public interface IRestfulGameData : IRestfulResult
    {
        string UserId { get;}
        uint Gold { get;}
        uint Gem { get;} 
        uint Stamina { get;}
        uint StaminaMax { get;}

        uint LastStageId { get; }
        string GameItem { get; }
        string GameTool { get;}
    }

    /// <summary>
    /// 排行榜数据结果
    /// </summary>
    public interface IRestfulRankResult : IRestfulResult
    {
        List<UserInfo> RankList { get;}
        /// <summary>
        /// 自己的排行
        /// </summary>
        int OwnRank { get;}
    }

    public interface IRestfulFriendResult : IRestfulResult
    {
        List<uint> IdList { get; }
    }
    #endregion

}
