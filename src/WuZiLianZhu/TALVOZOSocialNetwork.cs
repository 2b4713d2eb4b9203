/*
 * Property containers for account and game-data results. AccountInfo holds one account.
 * AccountList holds a success flag, error text and a list of AccountInfo. BasicData holds the same
 * flag and error text, plus user id and name, avatar, Gold, Gem, level and experience, stamina,
 * map and stage fields, and guild fields.
 */
using UnityEngine;
using System.Collections.Generic;


namespace WuZiLianZhu
{
    public class AccountInfo : IRestfulAccountInfo
    {
        #region IRestfulAccountInfo implementation
        public uint AccountId           { get; set; }
        public string AccountName       { get; set; }
        public string picture           { get; set; }
        #endregion
    }

    public class AccountList : IRestfulResult
    {
        #region IRestfulResult implementation
        public bool IsSuccess           { get; set; }
        public string strErr            { get; set; }
        #endregion
        /// <summary>
        /// Not initialized here, so it stays null until assigned.
        /// </summary>
        public List<AccountInfo> AccountInfoList { get; set; }
    }

    public class BasicData : IRestfulGameData
    {
        #region IRestfulResult implementation
        public bool IsSuccess           { get; set; }
        public string strErr            { get; set; }
        #endregion

        #region IRestfulGameData implementation
        public string UserId            { get; set; }
        public string UserName          { get; set; }
        public int AvatarType           { get; set; }
        public string AvatarData        { get; set; }
        public uint Gold                { get; set; }
        public uint Gem                 { get; set; }
        public uint Level               { get; set; }
        public uint Exp                 { get; set; }
        public uint LastStageId         { get; set; }
        public uint Stamina             { get; set; }
        public uint StaminaMax          { get; set; }
        public long LastCollectTime     { get; set; }
        public uint MapSize             { get; set; }
        /// <summary>
        /// GameItem, GameTool, StageRecord, PlayerMap and ResearchLabItem are kept as raw strings,
        /// and this class does not parse them.
        /// </summary>
        public string GameItem          { get; set; }
        public string GameTool          { get; set; }
        public string StageRecord       { get; set; }
        public string PlayerMap         { get; set; }
        public string ResearchLabItem   { get; set; }
        
        public string InGuild           { get; set; }

        public int GuildId              { get; set; }
        #endregion
    }

}
