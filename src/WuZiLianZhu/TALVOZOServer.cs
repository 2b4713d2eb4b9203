/*
 * Wraps the game's REST server calls and a social login platform behind one lazily created shared
 * object. Each public request method stores the caller's callback in its own field, then asks the
 * shared TALVOZORestfulApiManager to send the request along with a private handler that gets the
 * raw JSON reply. That handler builds a typed result, treats only "code" equal to 1 as success,
 * and then invokes the stored callback. The session token is stored only when a login reply is
 * parsed, and it is passed to every other request except SyncToServer, so login has to finish
 * first. Failures go to the static ErrorHandlerV3, which logs, may show a dialog and may switch
 * the network mode to offline. Several handlers, once a reply is parsed, upload the locally kept
 * game data while the mode is offline and switch it back online when that upload succeeds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static TTPGameKit.TTPTools;
using UnityEngine.SceneManagement;

namespace WuZiLianZhu
{
    /// <summary>
    /// WZLZ服务器接口封装
    /// </summary>
    public class TALVOZOServer
    {
        /// <summary>
        /// The constructor only takes the shared REST manager; the token and every callback field
        /// start unset until the matching request is made.
        /// </summary>
        public TALVOZOServer()
        {
            _restfulApiMng = TALVOZORestfulApiManager.sharedRestfulApiManager();
        }

        /// <summary>
        /// 获取当前用户token
        /// </summary>
        /// <returns></returns>
        public string GetToken()
        {
            // Returns the token captured by cdLoginDone. Before a login reply has been parsed,
            // this is the field's default null.
            return token;
        }

        /// <summary>
        /// Shared this instance.
        /// </summary>
        public static TALVOZOServer SharedServer()
        {
            // The instance is created on the first call and reused after that.
            // checkWhetherSyncToServer also goes through this accessor, so offline uploads always
            // use the shared instance.
            if (mInst == null)
            {
                mInst = new TALVOZOServer();
            }

            return mInst;
        }

        public void SNSInit(SNSPlatform platform,SNSInitDone cb)
        {
            if (platform == SNSPlatform.Facebook)
            {
            }
            else if(platform == SNSPlatform.SinaWeibo)
            {
                // Only the SinaWeibo branch assigns _SNSPlatorm and passes cb to its Init. For any
                // other platform, the field keeps its previous value and cb is not invoked here.
                _SNSPlatorm = WeiboWrapper.Instance();
                _SNSPlatorm.Init(cb);
            }
        }

        public void SNSLogin(SNSDelegate<ISNSResult> cb)
        {
            // When no platform was set by SNSInit, this method and the two below return without
            // calling cb, so a caller waiting on the callback gets no reply.
            if (_SNSPlatorm != null)
            {
                _SNSPlatorm.Login(cb);
            }
        }

        public void SNSGetAccountInfo(SNSDelegate<ISNSAccountInfo> cb)
        {
            if (_SNSPlatorm != null)
            {
                _SNSPlatorm.AccountInfo(cb);
            }
        }

        public void SNSGetFriends(SNSDelegate<ISNSFriends> cb)
        {
            if (_SNSPlatorm != null)
            {
                _SNSPlatorm.FriendList(cb);
            }
        }

        /// <summary>
        /// login to talvozo server
        /// </summary>
        /// <param name="bindingId"> sns user id </param>
        /// <param name="bindingName"> user name </param>
        /// <param name="avatarURL"> avatar </param>
        /// <param name="cb"></param>
        public void LoginToTALVOZOServer(SNSPlatform sns,
                                    string bindingId,
                                    string bindingName,
                                    int avatarType,
                                    string avatarURL,
                                    List<string> lstFriendIds,
                                    string deviceId,
                                    string deviceName,
                                    RestfulDelegate<LoginToTALVOZOServerResult> cb,
                                    RestfulApiErrorHandler thisErrorHandler = null)
        {
            // The callback lives in one field, so a second login started before the first reply
            // arrives replaces it, and cdLoginDone reports to the later caller only.
            _cbLoginDone = cb;
            int iSNSType = (int)sns;
            string strFriendIds = string.Empty;
            // The ids are wrapped in an object before encoding. For example, a list holding "a"
            // and "b" becomes the JSON {"friendIds":["a","b"]}. A null list sends an empty string
            // instead.
            if (lstFriendIds != null)
            {
                Hashtable friendIdsJson = new Hashtable();
                friendIdsJson["friendIds"] = lstFriendIds.ToArray();
                strFriendIds = MiniJSON.jsonEncode(friendIdsJson);
            }
            // A caller-supplied handler replaces ErrorHandlerV3 only for the manager's own
            // failures. Parse and code failures found in cdLoginDone always go to ErrorHandlerV3.
            if (thisErrorHandler == null)
            {
                thisErrorHandler = ErrorHandlerV3;
            }

            // The SNS enum is sent as its integer value. The reply is parsed in cdLoginDone, not
            // here.
            _restfulApiMng.Login(bindingName, iSNSType, bindingId, avatarType, avatarURL, strFriendIds, deviceId, deviceName, cdLoginDone, thisErrorHandler);
        }

        /// <summary>
        /// Parses the login reply into LoginToTALVOZOServerResult and hands it to _cbLoginDone. Any
        /// exception from a missing list, a bad cast or a numeric overflow is caught below and
        /// reported as DataParseError, and in that case the login callback is never invoked.
        /// </summary>
        private void cdLoginDone(string result)
        {
            try
            {
                LoginToTALVOZOServerResult returnValue = new LoginToTALVOZOServerResult();

                Hashtable jsonResult = MiniJsonExtensions.hashtableFromJson(result);
                // Convert.ToInt32 of a missing "code" key (a null value) yields 0. That counts as
                // failure here, so InternalErrorHandlerV3 takes its code 0 branch.
                int returnCode = System.Convert.ToInt32(jsonResult["code"]);
                returnValue.IsSuccess = returnCode == 1;

                if(returnValue.IsSuccess==false)
                {
                    // On a non-1 code, only the error handler runs. _cbLoginDone is not invoked,
                    // and the token keeps whatever value it had before.
                    ErrorHandlerV3(TALVOZORestfulApiErrorType.InternalError, returnCode, ApiDefine.LoginUrl, result, cdLoginDone);
                    return;
                } 

                // When "data" is absent, this cast gives null and the first lookup below throws,
                // which lands in the catch as DataParseError.
                Hashtable data = (Hashtable)jsonResult["data"];

                int isNewUser = System.Convert.ToInt32(data["isNewUser"]);
                returnValue.IsNewUser = isNewUser == 1;

                returnValue.UserId = System.Convert.ToString(data["id"]);
                // The token is stored before the remaining fields are converted. If a later field
                // throws, the new token is already kept for later requests even though the
                // callback is skipped.
                token = System.Convert.ToString(data["token"]);
                returnValue.UserName = System.Convert.ToString(data["username"]);
                returnValue.AvatarData = System.Convert.ToString(data["avatar"]);
                returnValue.AvatarType = System.Convert.ToInt32(data["avatarType"]);
                returnValue.CrtSkin = System.Convert.ToInt32(data["crtSkin"]);
                returnValue.HasSkin = System.Convert.ToString(data["hasSkin"]);

                // 根据返回的时间戳来进行时间的矫正工作
                long serverTime = System.Convert.ToInt64(data["serverTime"]);
                // The seconds value becomes DateTime ticks. For example, serverTime 0 gives
                // 621355968000000000, the tick count of 1970-01-01.
                returnValue.ServerTime = UnixTimeToMonoTime(serverTime);

                returnValue.StartRecoverTime = System.Convert.ToString(data["startRecoverTime"]);
                returnValue.InGuild = System.Convert.ToString(data["inGuild"]);
                returnValue.GuildId = System.Convert.ToInt32(data["guildId"]);
                // Convert.ToUInt32 throws OverflowException for a negative value such as -1. That
                // aborts the whole login parse into the DataParseError path.
                returnValue.Gold = System.Convert.ToUInt32(data["gold"]);
                returnValue.Gem = System.Convert.ToUInt32(data["gem"]);
                returnValue.Stamina = System.Convert.ToUInt32(data["stamina"]);
                returnValue.StaminaMax = System.Convert.ToUInt32(data["staminaMax"]);
                returnValue.LastStageId = System.Convert.ToUInt32(data["lastStageId"]);
                returnValue.Level = System.Convert.ToUInt32(data["level"]);
                returnValue.Exp = System.Convert.ToUInt32(data["exp"]);
                returnValue.PlayerMap = System.Convert.ToString(data["building"]);
                returnValue.Star = System.Convert.ToInt32(data["star"]);
                returnValue.Rainbow = System.Convert.ToInt32(data["rainbow"]);
                returnValue.Wing = System.Convert.ToInt32(data["wing"]);
                returnValue.GameItem = System.Convert.ToString(data["gameItem"]);
                returnValue.GameTool = System.Convert.ToString(data["gameTool"]);
                // Unlike the neighbouring string fields, the stage record sub-object is re-encoded
                // to a JSON string, so callers get text they must decode themselves.
                returnValue.StageRecord = MiniJSON.jsonEncode(data["stageRecord"]);
                returnValue.ResearchLabItem = System.Convert.ToString(data["researchLabItem"]);
                returnValue.Achievements = System.Convert.ToString(data["achievement"]);

                returnValue.DeviceId = System.Convert.ToString(data["deviceId"]);
                returnValue.DeciceName = System.Convert.ToString(data["deviceName"]);

                // The last login time is optional. Without the key, the field keeps its default,
                // while the other keys above are converted even when missing (null gives 0 or an
                // empty string).
                if (data.ContainsKey("lastLoginTime"))
                {
                    returnValue.LastLoginTime = System.Convert.ToInt64(data["lastLoginTime"]);
                }

                // The friends array is required. If the key is missing, the foreach throws on null
                // and the login fails as DataParseError.
                ArrayList friends = (ArrayList)data["friends"];
                List<UserInfo> lstFriends = new List<UserInfo>();
                foreach (object obj in friends)
                {
                    Hashtable friend = (Hashtable)obj;
                    UserInfo userInfo = new UserInfo();
                    userInfo.Id = System.Convert.ToString(friend["id"]);
                    userInfo.Name = System.Convert.ToString(friend["name"]);
                    userInfo.AvatarData = System.Convert.ToString(friend["avatar"]);
                    // The integer is cast to AvatarType without any range check, so an unknown
                    // number passes through as an undefined enum value.
                    userInfo.AvatarType = (AvatarType)System.Convert.ToInt32(friend["avatarType"]);
                    userInfo.CrtSkin = System.Convert.ToInt32(friend["crtSkin"]);
                    // 好友的成就信息
                    userInfo.StarCount = System.Convert.ToInt32(friend["star"]);
                    userInfo.RainbowCount = System.Convert.ToInt32(friend["rainbow"]);
                    userInfo.WingCount = System.Convert.ToInt32(friend["wing"]);
                    userInfo.LastStageId = System.Convert.ToInt32(friend["lastStageId"]);

                    lstFriends.Add(userInfo);

                }
                returnValue.LstFriends = lstFriends;

                // The endless scores are optional. When the key is present, each element is
                // converted in order, so index i of the list matches position i in the reply.
                if(data.ContainsKey("endlessRecord"))
                {
                    List<int> lstBestScore = new List<int>();

                    ArrayList lstEndelissScore = (ArrayList)data["endlessRecord"];
                   
                    foreach (object obj in lstEndelissScore)
                    {
                        lstBestScore.Add(System.Convert.ToInt32(obj));
                    }

                    returnValue.LstEndelessBestScore = lstBestScore;
                }

                // The callback runs only after every field parsed. An exception inside the
                // callback itself is also caught below and reported as DataParseError.
                if (_cbLoginDone != null)
                {
                    _cbLoginDone(returnValue);
                }
            }
            catch (System.Exception excp)
            {
                Debug.Log(excp.ToString());
                // The raw reply text is passed on so that the DataParseError dialog can show it
                // alongside the api name.
                ErrorHandlerV3(TALVOZORestfulApiErrorType.DataParseError, 0, ApiDefine.LoginUrl, result, cdLoginDone);
                return;
            }
        }

        public void SetAccountInfo(string username, string avatar, int avatarType, RestfulDelegate<IRestfulResult> cb, RestfulApiErrorHandler cbErrorHandler = null)
        {
            // As with every setter here, the callback field is overwritten per call. The reply is
            // checked by commonResultHandler through cbSetAccountInfo.
            _cbSetAccountInfo = cb;
            _restfulApiMng.SetAccountInfo(token, username, avatar, avatarType, cbSetAccountInfo,ErrorHandlerV3);
        }

        private void cbSetAccountInfo(string result)
        {
            // The URL is used only for error reporting; the api name shown in dialogs is its last
            // path segment.
            commonResultHandler(result, ApiDefine.UrlSetAccontInfo, _cbSetAccountInfo);
        }

        /// <summary>
        /// 同步游戏数据到服务器
        /// </summary>
        /// <param name="jsonStr"> game data </param>
        /// <param name="cb"></param>
        public void SyncToServer(string jsonStr, RestfulDelegate<IRestfulResult> cb, RestfulApiErrorHandler cbErrorHandle = null)
        {
            // checkWhetherSyncToServer also calls this method with its own callback, which
            // replaces any caller's pending sync callback stored here.
            _cbSyncToServer = cb;
            _restfulApiMng.SyncToServer(jsonStr, cbSyncToServer, ErrorHandlerV3);
        }

        /// <summary>
        /// This handler does not call checkWhetherSyncToServer, so a finished upload does not start
        /// another one. A failed upload goes to the error handler, and the network mode stays as
        /// the error handler leaves it.
        /// </summary>
        private void cbSyncToServer(string result)
        {
            try
            {
                RestfulResult returnValue = new RestfulResult();

                Hashtable jsonResult = MiniJsonExtensions.hashtableFromJson(result);
                int returnCode = System.Convert.ToInt32(jsonResult["code"]);
                returnValue.IsSuccess = returnCode == 1;

                if (returnValue.IsSuccess == false)
                {
                    ErrorHandlerV3(TALVOZORestfulApiErrorType.InternalError, returnCode, ApiDefine.UrlSyncToServer, result);
                    return;
                }
                // "err" is read only after success. A missing key gives an empty string, not an
                // exception.
                returnValue.strErr = System.Convert.ToString(jsonResult["err"]);

                if (_cbSyncToServer != null)
                {
                    _cbSyncToServer(returnValue);
                }
            }
            catch (System.Exception excp)
            {
                Debug.LogError(excp.StackTrace.ToString());
                ErrorHandlerV3(TALVOZORestfulApiErrorType.DataParseError, 0, ApiDefine.UrlSyncToServer, result);
                return;
            }
        }

        public void BindingSNS(SNSPlatform sns,string bindingId,string bindingName,int avatarType,string avatarData,RestfulDelegate<BindingSNSResult> cb, RestfulApiErrorHandler thisErrorHandler=null)
        {
            _cbBindingSNSDone = cb;
            int iSNSType = (int)sns;
            if (thisErrorHandler == null)
            {
                thisErrorHandler = ErrorHandlerV3;
            }

            // The token is sent, so this expects a completed login. The reply is parsed by
            // bindingSNSDone.
            _restfulApiMng.BindingSNS(token,iSNSType, bindingId, bindingName, avatarType, avatarData, bindingSNSDone, thisErrorHandler);
        }

        /// <summary>
        /// Unlike most handlers here, this one has no early return on failure. The callback always
        /// receives the result, with Code holding the raw reply code, and callers must read Code or
        /// IsSuccess themselves.
        /// </summary>
        void bindingSNSDone(string result)
        {
            try
            {
                BindingSNSResult returnValue = new BindingSNSResult();

                Hashtable jsonResult = MiniJsonExtensions.hashtableFromJson(result);
                Hashtable data = (Hashtable)jsonResult["data"];

                // ToInt16 limits the code to -32768..32767; anything outside that range throws and
                // is reported as DataParseError.
                int returnCode = System.Convert.ToInt16(jsonResult["code"]);
                returnValue.IsSuccess = returnCode == 1;
                returnValue.Code = returnCode;

                // Set new data
                if (returnValue.Code == 2)
                {
                    // 根据返回的时间戳来进行时间的矫正工作
                    long serverTime = System.Convert.ToInt64(data["time"]);
                    // Code 2 is the only case that reads data. Its time, star, rainbow, wing and
                    // lastStageId fill the result; for every other code these fields stay at their
                    // defaults and a missing data object is never touched.
                    returnValue.Time = UnixTimeToMonoTime(serverTime);

                    returnValue.Star = System.Convert.ToInt16(data["star"]);
                    returnValue.Rainbow = System.Convert.ToInt16(data["rainbow"]);
                    returnValue.Wing = System.Convert.ToInt16(data["wing"]);
                    returnValue.LastStageId = System.Convert.ToInt16(data["lastStageId"]);
                }

                // This runs for any parsed reply, not only code 1, so an offline session uploads
                // local data even after a failed binding.
                checkWhetherSyncToServer();

                if (_cbBindingSNSDone != null)
                {
                    _cbBindingSNSDone(returnValue);
                }
            }
            catch (System.Exception excp)
            {
                ErrorHandlerV3(TALVOZORestfulApiErrorType.DataParseError, 0, ApiDefine.UrlBindingUrl, result);
                return;
            }
        }

        public void SetCoverData(SNSPlatform sns, string bindingId, string bindingName, int coverData,RestfulDelegate<BasicData> cb, RestfulApiErrorHandler thisErrorHandler = null)
        {
            _cbSetCoverDataDone = cb;
            int iSNSType = (int)sns;
            if (thisErrorHandler == null)
            {
                thisErrorHandler = ErrorHandlerV3;
            }

            // The argument order differs from BindingSNS: here bindingId comes before the SNS
            // type.
            _restfulApiMng.SetCoverData(token, bindingId, iSNSType, bindingName, coverData, setCoverDataDone, thisErrorHandler);
        }

        void setCoverDataDone(string result)
        {
            try
            {
                BasicData returnValue = new BasicData();

                Hashtable jsonResult = MiniJsonExtensions.hashtableFromJson(result);

                int returnCode = System.Convert.ToInt16(jsonResult["code"]);
                // A non-1 code is not sent to any error handler. The callback still receives the
                // result with IsSuccess false.
                returnValue.IsSuccess = returnCode == 1;

                if (returnValue.IsSuccess==false)
                {
                    string strError = System.Convert.ToString(jsonResult["error"]);
                }

                // This callback is reached on both success and failure replies; only a parse
                // exception skips it.
                if (_cbSetCoverDataDone != null)
                {
                    _cbSetCoverDataDone(returnValue);
                }
            }
            catch (System.Exception excp)
            {
                // For a DataParseError, ErrorHandlerV3 shows the api name and data only, so the -1
                // code does not change what the user sees.
                ErrorHandlerV3(TALVOZORestfulApiErrorType.DataParseError, -1, ApiDefine.UrlSetCoverData, result, cdLoginDone, HTTPType.Post);
                return;
            }
        }

        /// <summary>
        /// Sets Player skin
        /// </summary>
        /// <param name="skinId"></param>
        public void SetSkin(int skinId, RestfulDelegate < RestfulResult > cb = null, RestfulApiErrorHandler thisErrorHandler = null)
        {
            _cbSetSkinDone = cb;
            // The null-coalescing fallback means a null handler argument still routes transport
            // errors to ErrorHandlerV3.
            _restfulApiMng.SetSkin(token,skinId, setSkinDone, thisErrorHandler ?? ErrorHandlerV3);
        }

        void setSkinDone(string result)
        {
            try
            {
                RestfulResult returnValue = new RestfulResult();

                Hashtable jsonResult = MiniJsonExtensions.hashtableFromJson(result);
                int returnCode = System.Convert.ToInt32(jsonResult["code"]);
                returnValue.IsSuccess = returnCode == 1;

                if (returnValue.IsSuccess == false)
                {
                    // On failure, _cbSetSkinDone is not called; only the error handler sees the
                    // reply.
                    ErrorHandlerV3(TALVOZORestfulApiErrorType.InternalError, returnCode, ApiDefine.UrlSetSkin, result);
                    return;
                }

                returnValue.strErr = System.Convert.ToString(jsonResult["err"]);

                if (_cbSetSkinDone != null)
                {
                    _cbSetSkinDone(returnValue);
                }

            }
            catch (System.Exception excp)
            {
                ErrorHandlerV3(TALVOZORestfulApiErrorType.DataParseError, 0, ApiDefine.UrlSetSkin, result);
            }
        }

        #region Set guildData

        public void SetGuildData(int guildId,string inGuild,string allGameData, RestfulDelegate<IRestfulResult> cb=null)
        {
            _cbSetGuildData = cb;
            // The guild id, membership string and full game data go out in one request, and the
            // reply goes through the shared result handler.
            _restfulApiMng.SetGuildData(token, guildId, inGuild, allGameData, cbSetGuildData, ErrorHandlerV3);
        }

        private void cbSetGuildData(string result)
        {
            commonResultHandler(result, ApiDefine.UrlSetGuildData, _cbSetGuildData);
        }

        #endregion

        public void SetAchievement(string achievement, int gold, int gem, RestfulDelegate<IRestfulResult> cb = null)
        {
            _cbSetAchievementDone = cb;
            // Gold and gem are sent together with the achievement string, so one request updates
            // all three.
            _restfulApiMng.SetAchievement(token,achievement,gold,gem, cbSetAchievementDone,ErrorHandlerV3);
        }

        void cbSetAchievementDone(string result)
        {
            commonResultHandler(result, ApiDefine.UrlSetAchievement, _cbSetAchievementDone);
        }

        /// <summary>
        /// 获取邮件列表
        /// </summary>
        /// <param name="cb"></param>
        public void GetMailList(RestfulDelegate<MailResult> cb = null)
        {
            _cbGetMailListDone = cb;
            // The reply is an array under "data" rather than an object, which is why this handler
            // does its own parsing instead of using commonResultHandler.
            _restfulApiMng.GetMailList(token, cbGetMailListDone , ErrorHandlerV3);
        }

        void cbGetMailListDone(string result)
        {
            try
            {
                MailResult returnValue = new MailResult();
                // The list is created before parsing, so a successful reply with an empty array
                // still gives the callback an empty, non-null list.
                returnValue.MailList = new List<MailItemStruct>();

                Hashtable jsonResult = MiniJsonExtensions.hashtableFromJson(result);
                int returnCode = System.Convert.ToInt32(jsonResult["code"]);
                returnValue.IsSuccess = returnCode == 1;

                if (returnValue.IsSuccess == false)
                {
                    ErrorHandlerV3(TALVOZORestfulApiErrorType.InternalError, returnCode, ApiDefine.UrlGetMailList, result);
                    return;
                }

                // 获取邮件列表
                if (returnValue.IsSuccess)
                {
                    // If "data" is not an array, the cast throws; if it is missing, the foreach
                    // throws on null. Both are reported as DataParseError.
                    ArrayList mails = (ArrayList)jsonResult["data"];
                    foreach (object obj in mails)
                    {
                        MailItemStruct mailItem = new MailItemStruct();
                        Hashtable mailInfo = (Hashtable)obj;

                        mailItem.id = System.Convert.ToInt32(mailInfo["id"]);
                        mailItem.mailType = System.Convert.ToInt32(mailInfo["mailType"]);
                        mailItem.sender = System.Convert.ToInt32(mailInfo["sender"]);
                        mailItem.title = System.Convert.ToString(mailInfo["title"]);
                        mailItem.body = System.Convert.ToString(mailInfo["body"]);
                        mailItem.mailContent = System.Convert.ToString(mailInfo["mailContent"]);
                        // The reply key is "createTime", stored in the crateTime field as a 32-bit
                        // integer.
                        mailItem.crateTime = System.Convert.ToInt32(mailInfo["createTime"]);
                        mailItem.status = System.Convert.ToInt32(mailInfo["status"]);

                        // Rewards are derived locally from mailContent by GameDataManager, so this
                        // parse depends on the game data being loaded.
                        mailItem.lstReward = GameDataManager.Instance().GetMailRewardInStr(mailItem.mailContent);

                        returnValue.MailList.Add(mailItem);

                    }
                }

                if (_cbGetMailListDone != null)
                {
                    _cbGetMailListDone(returnValue);
                }
            }
            catch (System.Exception excp)
            {
                ErrorHandlerV3(TALVOZORestfulApiErrorType.DataParseError, 0, ApiDefine.UrlGetMailList, result);
            }
        }

        public void UpdateMailStatus(int id,int status, RestfulDelegate<IRestfulResult> cb = null)
        {
            _cbUpdateMailStatusDone = cb;
            // The mail id and its new status are sent as given. The result reports only success
            // and "err".
            _restfulApiMng.UpdateMailStatus(token,id,status, cbUpdateMailStatusDone, ErrorHandlerV3);
        }

        void cbUpdateMailStatusDone(string result)
        {
            commonResultHandler(result, ApiDefine.UrlUpdateMailStatus, _cbUpdateMailStatusDone);
        }

        public void SetGold(uint gold, RestfulDelegate<IRestfulResult> cb = null)
        {
            _cbSetGoldDone = cb;
            // Convert.ToInt32 of a uint throws OverflowException for values above 2147483647. For
            // example, 3000000000 throws here, in the caller, before any request is sent. SetGem,
            // SetStaminaMax, SetLastStageId and SetStamina convert the same way.
            _restfulApiMng.SetPlayerGold(token ,System.Convert.ToInt32(gold), cbSetGoldDone, ErrorHandlerV3);
        }

        void cbSetGoldDone(string result)
        {
            commonResultHandler(result, ApiDefine.UrlSetGold, _cbSetGoldDone);
        }

        public void SetGem(uint gem, RestfulDelegate<IRestfulResult> cb = null)
        {
            _cbSetGem = cb;
            _restfulApiMng.SetPlayerGem(token ,System.Convert.ToInt32(gem), cbSetGemDone, ErrorHandlerV3);
        }

        void cbSetGemDone(string result)
        {
            commonResultHandler(result, ApiDefine.UrlSetPlayerGem, _cbSetGem);
        }

        public void SetLevel(int level, int exp, RestfulDelegate<IRestfulResult> cb = null)
        {
            _cbSetLevel = cb;
            // Level and exp go in one request; SetExp below sends exp alone.
            _restfulApiMng.SetPlayerLevel(token, level, exp, cbSetLevelDone, ErrorHandlerV3);
        }

        void cbSetLevelDone(string result)
        {
            commonResultHandler(result, ApiDefine.UrlSetPlayerLevel, _cbSetLevel);
        }

        public void SetExp(int exp, RestfulDelegate<IRestfulResult> cb = null)
        {
            _cbSetExp = cb;
            _restfulApiMng.SetPlayerExp(token, exp, cbSetExpDone, ErrorHandlerV3);
        }

        void cbSetExpDone(string result)
        {
            commonResultHandler(result, ApiDefine.UrlSetPlayerExp, _cbSetExp);
        }

        public void SetPlayerBuilding(string buildingData, RestfulDelegate<IRestfulResult> cb = null)
        {
            _cbSetPlayerBuilding = cb;
            // The building data string is sent unchanged. Login returns it under the "building"
            // key as PlayerMap.
            _restfulApiMng.SetPlayerBuilding(token, buildingData, cbSetPlayerBuildingDone, ErrorHandlerV3);
        }

        void cbSetPlayerBuildingDone(string result)
        {
            commonResultHandler(result, ApiDefine.UrlSetPlayerBuildingData, _cbSetPlayerBuilding);
        }

        public void SetStaminaMax(uint staminaMax, RestfulDelegate<IRestfulResult> cb)
        {
            _cbSetStaminaMax = cb;
            _restfulApiMng.SetStaminaMax(token, System.Convert.ToInt32(staminaMax),cbSetStaminaMaxDone,ErrorHandlerV3);
        }

        void cbSetStaminaMaxDone(string result)
        {
            commonResultHandler(result, ApiDefine.UrlSetPlayerStaminaMax, _cbSetStaminaMax);
        }

        public void SetLastStageId(uint lastStageId, RestfulDelegate<IRestfulResult> cb = null)
        {
            _cbSetLastStageId  = cb;
            _restfulApiMng.SetPlayerLastStageId(token,System.Convert.ToInt32(lastStageId), cbSetLastStageId, ErrorHandlerV3);
        }

        void cbSetLastStageId(string result)
        {
            commonResultHandler(result, ApiDefine.UrlSetPlayerLastStageId, _cbSetLastStageId);
        }

        void cbSetLastCollectTime(string result)
        {
            commonResultHandler(result, ApiDefine.UrlSetPlayerLastCollectTime, _cbSetLastCollectTime);
        }

        public void SetLastCollectTime(long lastCollectTime, RestfulDelegate<IRestfulResult> cb = null)
        {
            _cbSetLastCollectTime = cb;
            // The manager method is spelled SetPlayerLastColletTime. The time is sent as a long
            // with no conversion.
            _restfulApiMng.SetPlayerLastColletTime(token, lastCollectTime, cbSetLastCollectTime, ErrorHandlerV3);
        }
        
        public void GetLastCollectTime( RestfulDelegate<IRestfulResult> cb)
        {
            _cbGetLastCollectTime = cb;
            // No error handler is passed to the manager here. The reply goes through
            // commonResultHandler, which keeps only code and "err", so any time value in "data"
            // does not reach cb.
            _restfulApiMng.GetLastCollectTime(token, cbGetLastCollectTime, null);
        }
        void cbGetLastCollectTime(string result)
        {
            commonResultHandler(result, ApiDefine.UrlGetLastCollectTime , _cbGetLastCollectTime);
        }
       

        public void SetGameItem(string strGameItemJson, RestfulDelegate<IRestfulResult> cb = null)
        {
            _cbSetGameItem = cb;
            // The item JSON is passed through as text; its format is set by the caller.
            _restfulApiMng.SetPlayerGameItem(token, strGameItemJson, cbSetGameItem, ErrorHandlerV3);
        }

        void cbSetGameItem(string result)
        {
            commonResultHandler(result, ApiDefine.UrlSetPlayerGameItem, _cbSetGameItem);
        }

        public void SetResearchLabItem(string strResearchItemJson, RestfulDelegate<IRestfulResult> cb = null)
        {
            _cbSetResearchLabItem = cb;
            _restfulApiMng.SetResearchLabItem(token,strResearchItemJson, cbSetResearchLabItem, ErrorHandlerV3);
        }

        void cbSetResearchLabItem(string result)
        {
            commonResultHandler(result, ApiDefine.UrlSetResearchLabItem, _cbSetResearchLabItem);
        }

        public void ResetGameData(RestfulDelegate<IRestfulResult> cb = null)
        {
            _cbResetGameData = cb;
            // The reset request carries only the token. Its reply is reported under the reset api
            // name on error.
            _restfulApiMng.ResetGameData(token, cbResetGameData, ErrorHandlerV3);
        }

        void cbResetGameData(string result)
        {
            commonResultHandler(result, ApiDefine.UrlResetNewGameData, _cbResetGameData);
        }

        public void SetStamina(uint stamina, RestfulDelegate<IRestfulResult> cb = null)
        {
            _cbSetStamina = cb;
            _restfulApiMng.SetPlayerStamina(token, System.Convert.ToInt32(stamina), cbSetStaminaDone, ErrorHandlerV3);
        }

        void cbSetStaminaDone(string result)
        {
            commonResultHandler(result, ApiDefine.UrlSetPlayerStamina, _cbSetStamina);
        }

        public void BuyStamina(int stamina, int gem, int itemId, RestfulDelegate<IRestfulResult> cb = null)
        {
            _cbBuyStamina = cb;
            // The stamina amount, gem cost and item id are sent together; any deduction is left to
            // the server reply.
            _restfulApiMng.BuyStamina(token,stamina,gem, itemId, buyStaminaDone, ErrorHandlerV3);
        }

        void buyStaminaDone(string result)
        {
            commonResultHandler(result, ApiDefine.UrlBuyStamina, _cbBuyStamina);
        }

        public void ConsumeStamina(int stamina, RestfulDelegate<IRestfulResult> cb = null)
        {
            _cbCosumeStamina = cb;
            // Only the amount consumed is sent; the reply gives success and "err" only.
            _restfulApiMng.ConsumeStamina(token, stamina, consumeStaminaDone, ErrorHandlerV3);
        }

        void consumeStaminaDone(string result)
        {
            commonResultHandler(result, ApiDefine.UrlConsumeStamina, _cbCosumeStamina);
        }

        public void SetStaminaFull(RestfulDelegate<IRestfulResult> cb = null)
        {
            _cbSetStaminaFull = cb;
            // The request carries only the token. Any refill value is not read back from the
            // reply.
            _restfulApiMng.SetStaminaFull(token ,  setStaminaFullDone, ErrorHandlerV3);
        }

        void setStaminaFullDone(string result)
        {
            commonResultHandler(result, ApiDefine.UrlSetStaminaFull, _cbSetStaminaFull);
        }


        /// <summary>
        /// 增加新的关卡数据
        /// </summary>
        /// <param name="rec"></param>
        /// <param name="cb"></param>
        public void CompleteNewStage(TALVOZOStageRecord rec, RestfulDelegate<IRestfulResult> cb = null)
        {
            _cbCompleteNewStage = cb;
            // The manager takes the stage id before the token, unlike most calls here. The
            // difficulty flags hard and superStar are passed as stored in the record.
            _restfulApiMng.AddNewStageData(rec.id, token, rec.star, rec.bestScore, rec.hard, rec.superStar, cbCompleteNewStage, ErrorHandlerV3);
        }

        void cbCompleteNewStage(string result)
        {
            commonResultHandler(result, ApiDefine.UrlAddNewStageData, _cbCompleteNewStage);
        }

        public void SetStageData(TALVOZOStageRecord rec, RestfulDelegate<IRestfulResult> cb=null)
        {
            _cbSetStagerRecord = cb;
            // The update uses the same argument order as AddNewStageData but a different endpoint,
            // so error dialogs name the update api.
            _restfulApiMng.SetStageData(rec.id, token, rec.star, rec.bestScore, rec.hard, rec.superStar, cbSetStageRecord, ErrorHandlerV3);
        }

        void cbSetStageRecord(string result)
        {
            commonResultHandler(result, ApiDefine.UrlUpdateStageData, _cbSetStagerRecord);
        }

        public void SetStageLog(TALVOZOStageLog log,RestfulDelegate<IRestfulResult> cb=null)
        {
            // SetStageLog reuses _cbSetStagerRecord and cbSetStageRecord. A log call replaces a
            // pending SetStageData callback, and log errors are reported under the stage update
            // URL.
            _cbSetStagerRecord = cb;
            _restfulApiMng.SetStageLog(token, log.stageid, log.difficulty, log.stepNumber, log.beginTime, log.endTime, log.leftNumber, log.status, 
                                        cbSetStageRecord, ErrorHandlerV3);
        }

        public void GetStageInfo(int stageid, RestfulDelegate<IRestfulStageResult> cb)
        {
            _cbGetStageInfo = cb;
            // The reply is parsed into PlayerStageResult and passed to the callback as
            // IRestfulStageResult.
            _restfulApiMng.GetStageData(token, stageid,cbGetStageInfo, ErrorHandlerV3);
        }

        void cbGetStageInfo(string result)
        {
            try
            {
                PlayerStageResult returnValue = new PlayerStageResult();
                Hashtable jsonResult = MiniJsonExtensions.hashtableFromJson(result);
                int returnCode = System.Convert.ToInt32(jsonResult["code"]);
                returnValue.IsSuccess = returnCode == 1;

                if (returnValue.IsSuccess == false)
                {
                    ErrorHandlerV3(TALVOZORestfulApiErrorType.InternalError, returnCode, ApiDefine.UrlGetStageData, result);
                    return;
                }
                
                if (returnValue.IsSuccess)
                {
                    Hashtable data = (Hashtable)jsonResult["data"];
                    // Each numeric field uses ToUInt32, so a negative value throws and the whole
                    // reply is reported as DataParseError.
                    returnValue.Id = System.Convert.ToUInt32(data["id"]);
                    returnValue.BestScore = System.Convert.ToUInt32(data["bestscore"]);
                    returnValue.Star = System.Convert.ToUInt32(data["star"]);
                    returnValue.PlayerId = System.Convert.ToUInt32(data["playerid"]);
                    // The flags come as "1" or "0".
                    returnValue.Hard = System.Convert.ToString(data["hard"]) == "1";
                    // The reply key for SuperHard is "superstar". A missing key converts to an
                    // empty string and gives false.
                    returnValue.SuperHard = System.Convert.ToString(data["superstar"]) == "1";
                }

                // The upload check runs only after a successful stage fetch, because a failure
                // returns above.
                checkWhetherSyncToServer();

                if (_cbGetStageInfo != null)
                {
                    _cbGetStageInfo(returnValue);
                }
            }
            catch (System.Exception excp)
            {
                ErrorHandlerV3(TALVOZORestfulApiErrorType.DataParseError, 0, ApiDefine.UrlGetStageData, result);
            }
        }

        /// <summary>
        /// 获取好友列表
        /// </summary>
        /// <param name="cb"></param>
        public void GetFriendList(RestfulDelegate<GetFriendResult> cb)
        {
            _cbGetFriendListDone = cb;
            // No error handler is given to the manager here, unlike the rank requests that pass
            // ErrorHandlerV3.
            _restfulApiMng.GetFriendList(token, cbGetFriendList, null);
        }

        void cbGetFriendList(string result)
        {
            try
            {
                GetFriendResult returnValue = new GetFriendResult();

                Hashtable jsonResult = MiniJsonExtensions.hashtableFromJson(result);
                int returnCode = System.Convert.ToInt32(jsonResult["code"]);
                returnValue.IsSuccess = returnCode == 1;

                if (returnValue.IsSuccess == false)
                {
                    ErrorHandlerV3(TALVOZORestfulApiErrorType.InternalError, returnCode, ApiDefine.UrlGetFriendList, result);
                    return;
                }

                returnValue.strErr = System.Convert.ToString(jsonResult["err"]);
                Hashtable data = (Hashtable)jsonResult["data"];
                // This empty list is replaced below by lstFriends, so the callback always sees the
                // list that was built in the loop.
                returnValue.LstFriendData = new List<FriendItemStruct>();

                ArrayList friends = (ArrayList)data["friends"];
                List<FriendItemStruct> lstFriends = new List<FriendItemStruct>();
                foreach (object obj in friends)
                {
                    Hashtable friend = (Hashtable)obj;
                    FriendItemStruct info = new FriendItemStruct();
                    UserInfo userInfo = new UserInfo();

                    // In this reply, the friend's id is under "id" and the name under "username";
                    // the request-list and random-friend replies use other keys.
                    userInfo.Id = System.Convert.ToString(friend["id"]);
                    userInfo.Name = System.Convert.ToString(friend["username"]);
                    userInfo.AvatarType = (AvatarType)System.Convert.ToInt32(friend["avatarType"]);
                    userInfo.AvatarData = System.Convert.ToString(friend["avatar"]);
                    userInfo.StarCount = System.Convert.ToInt32(friend["star"]);
                    userInfo.RainbowCount = System.Convert.ToInt32(friend["rainbow"]);
                    userInfo.WingCount = System.Convert.ToInt32(friend["wing"]);
                    userInfo.CrtSkin = System.Convert.ToInt32(friend["crtSkin"]);

                    info.userInfo = userInfo;
                    // "isSendStamina" is stored as an integer and is not checked against any
                    // range.
                    info.sendStamina = System.Convert.ToInt32(friend["isSendStamina"]);

                    lstFriends.Add(info);
                }
                returnValue.LstFriendData = lstFriends;

                checkWhetherSyncToServer();

                if(_cbGetFriendListDone != null)
                {
                    _cbGetFriendListDone(returnValue);
                }
            }
            catch (System.Exception excp)
            {
                Debug.LogError(excp.StackTrace.ToString());
                ErrorHandlerV3(TALVOZORestfulApiErrorType.DataParseError, 0, ApiDefine.UrlGetFriendList, result);
                return;
            }
        }

        public void SendAddFriendRequest(int requestId,string reason,RestfulDelegate<IRestfulResult> cb)
        {
            _cbAddNewFriendRequest = cb;
            _restfulApiMng.SendAddFriendRequest(token, requestId,reason, cbAddNewFriendRequest, null);
        }

        void cbAddNewFriendRequest(string result)
        {
            commonResultHandler(result, ApiDefine.UrlSendFriendRequest, _cbAddNewFriendRequest);
        }

        public void SendMultiRequests(string lstPlayerid, RestfulDelegate<IRestfulResult> cb)
        {
            _cbSendMultiRequests = cb;
            _restfulApiMng.SendMultiRequests(token ,lstPlayerid , cbSendMultiRequests,null);
        }

        void cbSendMultiRequests(string result)
        {
            commonResultHandler(result, ApiDefine.UrlSendMultiRequests, _cbSendMultiRequests);
        }

        /// <summary>
        /// 获取好友请求列表
        /// </summary>
        /// <param name="cb"></param>
        public void GetFriendRequestList(RestfulDelegate<GetFriendRequestResult> cb)
        {
            _cbGetFriendRequestList = cb;
            // Pending requests come back under data.requests, each keyed by "playerId".
            _restfulApiMng.GetFriendRequestList(token, cbGetFriendRequestList, null);
        }

        void cbGetFriendRequestList(string result)
        {
            try
            {
                GetFriendRequestResult returnValue = new GetFriendRequestResult();

                Hashtable jsonResult = MiniJsonExtensions.hashtableFromJson(result);
                int returnCode = System.Convert.ToInt32(jsonResult["code"]);
                returnValue.IsSuccess = returnCode == 1;

                if (returnValue.IsSuccess == false)
                {
                    // Errors from this request are reported with the friend list URL, so dialogs
                    // name that api rather than the request-list api.
                    ErrorHandlerV3(TALVOZORestfulApiErrorType.InternalError, returnCode, ApiDefine.UrlGetFriendList, result);
                    return;
                }

                returnValue.strErr = System.Convert.ToString(jsonResult["err"]);
                Hashtable data = (Hashtable)jsonResult["data"];
                returnValue.LstFriendData = new List<UserInfo>();

                ArrayList friends = (ArrayList)data["requests"];
                List<UserInfo> lstFriends = new List<UserInfo>();
                foreach (object obj in friends)
                {
                    Hashtable friend = (Hashtable)obj;
                    UserInfo userInfo = new UserInfo();

                    userInfo.Id = System.Convert.ToString(friend["playerId"]);
                    userInfo.Name = System.Convert.ToString(friend["name"]);
                    userInfo.AvatarData = System.Convert.ToString(friend["avatar"]);
                    userInfo.AvatarType = (AvatarType)System.Convert.ToInt32(friend["avatarType"]);
                    userInfo.CrtSkin = System.Convert.ToInt32(friend["crtSkin"]);

                    lstFriends.Add(userInfo);
                }
                returnValue.LstFriendData = lstFriends;

                checkWhetherSyncToServer();

                if (_cbGetFriendRequestList != null)
                {
                    _cbGetFriendRequestList(returnValue);
                }
            }
            catch (System.Exception excp)
            {
                Debug.LogError(excp.StackTrace.ToString());
                ErrorHandlerV3(TALVOZORestfulApiErrorType.DataParseError, 0, ApiDefine.UrlGetFriendList, result);
                return;
            }
        }


        public void ApproveFriendRequest(int id, RestfulDelegate<IRestfulResult> cb = null)
        {
            _cbApproveFriendRequest = cb;
            // No error handler is passed here; the shared result handler still routes code and
            // parse failures to ErrorHandlerV3.
            _restfulApiMng.ApproveFriendRequest(token,id, cbApproveFriendRequest, null);
        }

        void cbApproveFriendRequest(string result)
        {
            commonResultHandler(result, ApiDefine.UrlApproveFriendRequest, _cbApproveFriendRequest);
        }

        public void DeclineFriendRequest( int id, RestfulDelegate<IRestfulResult> cb = null)
        {
            _cbDeclineFriendRequest = cb;
            _restfulApiMng.DeclineFriendRequest(token, id, cbDeclineFriendRequest, null);
        }

        void cbDeclineFriendRequest(string result)
        {
            commonResultHandler(result, ApiDefine.UrlDeclineAddFriendRequest, _cbDeclineFriendRequest);
        }

        public void RemoveFriend(int id, RestfulDelegate<IRestfulResult> cb = null)
        {
            _cbRemoveFriend = cb;
            // The friend id is sent after the token; the reply is checked by commonResultHandler.
            _restfulApiMng.RemoveFriend( token, id, cbRemoveFriendDone, null);
        }

        void cbRemoveFriendDone(string result)
        {
            commonResultHandler(result, ApiDefine.UrlRemoveFriend, _cbRemoveFriend);
        }

        /// <summary>
        /// 获取好友通知列表
        /// </summary>
        /// <param name="cb"></param>
        public void GetFriendMailList(RestfulDelegate<FriendsMailListResult> cb = null)
        {
            _cbGetFriendMailList = cb;
            // No error handler is passed to the manager here; the reply is parsed by
            // cbGetFriendMailList.
            _restfulApiMng.GetFriendsMailList(token, cbGetFriendMailList, null);
        }

        void cbGetFriendMailList(string result)
        {
            try
            {
                FriendsMailListResult returnValue = new FriendsMailListResult();


                Hashtable jsonResult = MiniJsonExtensions.hashtableFromJson(result);
                int returnCode = System.Convert.ToInt32(jsonResult["code"]);
                returnValue.IsSuccess = returnCode == 1;

                if (returnValue.IsSuccess == false)
                {
                    ErrorHandlerV3(TALVOZORestfulApiErrorType.InternalError, returnCode, ApiDefine.UrlGetFriendMailList, result);
                    return;
                }

                // The list is created only after a success code, so the callback never receives a
                // successful result without a list.
                returnValue.lstFriendMail = new List<FriendMail>();

                    Hashtable data = (Hashtable)jsonResult["data"];
                // The mails array sits under data.mails. A missing key throws in the foreach and
                // is reported as DataParseError.
                ArrayList mails = (ArrayList)data["mails"];
                foreach (object obj in mails)
                {
                    Hashtable mailInfo = (Hashtable)obj;
                    FriendMail mail = new FriendMail();
                    mail.Id = System.Convert.ToInt32(mailInfo["id"]);
                    mail.Type = System.Convert.ToInt32(mailInfo["type"]);
                    mail.PlayerId = System.Convert.ToInt32(mailInfo["playerId"]);
                    mail.Username = System.Convert.ToString(mailInfo["username"]);
                    mail.Avatar = System.Convert.ToString(mailInfo["avatar"]);
                    mail.AvatarType = System.Convert.ToInt32(mailInfo["avatarType"]);
                    mail.CrtSkin = System.Convert.ToInt32(mailInfo["crtSkin"]);
                    mail.Stamina = System.Convert.ToInt32(mailInfo["stamina"]);
                    returnValue.lstFriendMail.Add(mail);
                }
                

                if (_cbGetFriendMailList != null)
                {
                    _cbGetFriendMailList(returnValue);
                }
            }
            catch (System.Exception excp)
            {
                Debug.LogError(excp.StackTrace.ToString());
                ErrorHandlerV3(TALVOZORestfulApiErrorType.DataParseError, 0, ApiDefine.UrlGetFriendMailList, result);
                return;
            }
        }

        public void SendStamina(int friendId ,int stamina, RestfulDelegate<IRestfulResult> cb = null)
        {
            _cbSendStamina = cb;
            // The stamina amount and friend id are sent as given; the reply reports success and
            // "err" only.
            _restfulApiMng.SendStamina(token , friendId , stamina , cbSendStaminaDone , null);
        }

        void cbSendStaminaDone(string result)
        {
            commonResultHandler(result, ApiDefine.UrlSendFriendStamina, _cbSendStamina);
        }

        public void SearchAccountByID(int id,RestfulDelegate<SearchAccountResult> cb)
        {
            _cbSearchAccountByID = cb;
            // The account id is passed before the token, and ErrorHandlerV3 handles transport
            // errors.
            _restfulApiMng.SearchAccountById(id, token , cbSearchAccountById , ErrorHandlerV3);
        }

        void cbSearchAccountById(string result)
        {
            try
            {
                SearchAccountResult returnValue = new SearchAccountResult();

                Hashtable jsonResult = MiniJsonExtensions.hashtableFromJson(result);
                int returnCode = System.Convert.ToInt32(jsonResult["code"]);
                returnValue.IsSuccess = returnCode == 1;

                if (returnValue.IsSuccess == false)
                {
                    ErrorHandlerV3(TALVOZORestfulApiErrorType.InternalError, returnCode, ApiDefine.UrlSearchAccountById, result);
                    return;
                }

                Hashtable data = (Hashtable)jsonResult["data"];
                // A success reply without "data" still calls back with IsSuccess true but no User
                // set, so callers must check User before reading it.
                if (data != null)
                {
                    returnValue.User = new UserInfo();
                    returnValue.User.Id = System.Convert.ToString(data["id"]);
                    returnValue.User.Name = System.Convert.ToString(data["username"]);
                    returnValue.User.AvatarData = System.Convert.ToString(data["avatar"]);
                    returnValue.User.AvatarType = (AvatarType)System.Convert.ToInt32(data["avatarType"]);
                    returnValue.User.CrtSkin = System.Convert.ToInt32(data["crtSkin"]);
                }
                

                if (_cbSearchAccountByID != null)
                {
                    _cbSearchAccountByID(returnValue);
                }
            }
            catch (System.Exception excp)
            {
                Debug.LogError(excp.StackTrace.ToString());
                ErrorHandlerV3(TALVOZORestfulApiErrorType.DataParseError, 0, ApiDefine.UrlSearchAccountById, result);
                return;
            }
        }

        public void RecieveFriendStamina(int id,RestfulDelegate<IRestfulResult> cb = null)
        {
            _cbRecieveFriendStamina = cb;
            // Collects the stamina from one friend notification. No error handler is passed to the
            // manager here.
            _restfulApiMng.RecieveFriendStamina(token, id , cbRecieveFriendStamina , null);
        }

        void cbRecieveFriendStamina(string result)
        {
            commonResultHandler(result, ApiDefine.UrlRecieveFriendStamina, _cbRecieveFriendStamina);
        }

        public void RecieveAllStamina(string listId, RestfulDelegate<IRestfulResult> cb = null)
        {
            _cbRecieveAllStamina = cb;
            // listId is one string holding several ids, sent unchanged.
            _restfulApiMng.RecieveAllStamina(token , listId , cbRecieveAllStamina , null);
        }

        void cbRecieveAllStamina(string result)
        {
            commonResultHandler(result, ApiDefine.UrlReceiveAllStamina, _cbRecieveAllStamina);
        }

        public void ApproveAllRequest( string listId, RestfulDelegate<IRestfulResult> cb = null)
        {
            _cbApproveAllRequest = cb;
            // Same pattern as RecieveAllStamina, with listId sent unchanged for the batch
            // approval.
            _restfulApiMng.ApproveAllRequest(token, listId, cbApproveAllRequest, null);
        }

        void cbApproveAllRequest(string result)
        {
            commonResultHandler(result, ApiDefine.UrlApproveAllRequest, _cbApproveAllRequest);
        }

        public void GetRandomFriends(RestfulDelegate<GetFriendResult> cb = null)
        {
            _cbGetRandomFriends = cb;
            // The reply reuses GetFriendResult, so callers can treat random players like friend
            // entries.
            _restfulApiMng.GetRandomFriends(token, cbGetRandomFriends, null);
        }

        void cbGetRandomFriends(string result)
        {
            try
            {
                GetFriendResult returnValue = new GetFriendResult();

                Hashtable jsonResult = MiniJsonExtensions.hashtableFromJson(result);
                int returnCode = System.Convert.ToInt32(jsonResult["code"]);
                returnValue.IsSuccess = returnCode == 1;

                if (returnValue.IsSuccess == false)
                {
                    ErrorHandlerV3(TALVOZORestfulApiErrorType.InternalError, returnCode, ApiDefine.UrlGetRandomFriends, result);
                    return;
                }

                returnValue.strErr = System.Convert.ToString(jsonResult["err"]);
                Hashtable data = (Hashtable)jsonResult["data"];
                returnValue.LstFriendData = new List<FriendItemStruct>();

                ArrayList friends = (ArrayList)data["friends"];
                List<FriendItemStruct> lstFriends = new List<FriendItemStruct>();
                foreach (object obj in friends)
                {
                    Hashtable friend = (Hashtable)obj;
                    FriendItemStruct info = new FriendItemStruct();
                    UserInfo userInfo = new UserInfo();

                    // Random entries read the id from "playerId", not "id". sendStamina is never
                    // set, so it keeps the struct's default.
                    userInfo.Id = System.Convert.ToString(friend["playerId"]);
                    userInfo.Name = System.Convert.ToString(friend["username"]);
                    userInfo.AvatarType = (AvatarType)System.Convert.ToInt32(friend["avatarType"]);
                    userInfo.AvatarData = System.Convert.ToString(friend["avatar"]);
                    userInfo.StarCount = System.Convert.ToInt32(friend["star"]);
                    userInfo.RainbowCount = System.Convert.ToInt32(friend["rainbow"]);
                    userInfo.WingCount = System.Convert.ToInt32(friend["wing"]);
                    userInfo.CrtSkin = System.Convert.ToInt32(friend["crtSkin"]);

                    info.userInfo = userInfo;

                    lstFriends.Add(info);
                }
                returnValue.LstFriendData = lstFriends;

                checkWhetherSyncToServer();

                if (_cbGetRandomFriends != null)
                {
                    _cbGetRandomFriends(returnValue);
                }
            }
            catch (System.Exception excp)
            {
                Debug.LogError(excp.StackTrace.ToString());
                ErrorHandlerV3(TALVOZORestfulApiErrorType.DataParseError, 0, ApiDefine.UrlGetRandomFriends, result);
                return;
            }
        }

        /// <summary>
        /// 获取签到信息 14
        /// </summary>
        /// <param name="cb"></param>
        /// <param name="thisErrorHandler"></param>
        public void GetSignInfo(RestfulDelegate<SignResult> cb = null, RestfulApiErrorHandler thisErrorHandler = null)
        {
            _cbGetSignInfoDone = cb;
            // The caller's handler, when given, replaces ErrorHandlerV3 only for the manager's own
            // errors.
            _restfulApiMng.GetSignInfo(token, getSignInfoDone, thisErrorHandler ?? ErrorHandlerV3);
        }

        void getSignInfoDone(string result)
        {
            try
            {
                SignResult returnValue = new SignResult();

                Hashtable jsonResult = MiniJsonExtensions.hashtableFromJson(result);
                // Data is read before the code check; on failure it is not used, because the early
                // return comes before any lookup.
                Hashtable data = (Hashtable)jsonResult["data"];

                int returnCode = System.Convert.ToInt32(jsonResult["code"]);
                returnValue.IsSuccess = returnCode == 1;

                if (returnValue.IsSuccess == false)
                {
                    ErrorHandlerV3(TALVOZORestfulApiErrorType.InternalError, returnCode, ApiDefine.UrlGetSignInfo, result);
                    return;
                }
                returnValue.strErr = System.Convert.ToString(jsonResult["err"]);

                // ToInt16 accepts -32768..32767; a value outside that range throws and the reply
                // is reported as DataParseError.
                returnValue.firstMonthSign = System.Convert.ToInt16(data["first_month_sign"]);
                returnValue.todaySign = System.Convert.ToInt16(data["today_sign"]);
                returnValue.totalNum = System.Convert.ToInt16(data["total_num"]);
                returnValue.signNum = System.Convert.ToInt16(data["sign_num"]);

                if (_cbGetSignInfoDone != null)
                {
                    _cbGetSignInfoDone(returnValue);
                }
            }
            catch (System.Exception excp)
            {
                ErrorHandlerV3(TALVOZORestfulApiErrorType.DataParseError, 0, ApiDefine.UrlGetSignInfo, result);
                return;
            }
        }

        /// <summary>
        /// 签到
        /// </summary>
        /// <param name="cb"></param>
        /// <param name="thisErrorHandler"></param>
        public void SignDays(RestfulDelegate<RestfulResult> cb = null, RestfulApiErrorHandler thisErrorHandler = null)
        {
            _cbSignDaysDone = cb;
            // Signing in for today sends only the token; the reply goes to setSignDaysDone.
            _restfulApiMng.SignDays(token, setSignDaysDone, thisErrorHandler ?? ErrorHandlerV3);
        }

        void setSignDaysDone(string result)
        {
            try
            {
                RestfulResult returnValue = new RestfulResult();

                Hashtable jsonResult = MiniJsonExtensions.hashtableFromJson(result);
                
                int returnCode = System.Convert.ToInt32(jsonResult["code"]);
                returnValue.IsSuccess = returnCode == 1;

                if (returnValue.IsSuccess == false)
                {
                    ErrorHandlerV3(TALVOZORestfulApiErrorType.InternalError, returnCode, ApiDefine.UrlSignDays, result);
                    return;
                }

                // This handler reads the "error" key, while most others read "err". A reply that
                // carries only "err" leaves strErr empty.
                returnValue.strErr = System.Convert.ToString(jsonResult["error"]);

                if (_cbSignDaysDone != null)
                {
                    _cbSignDaysDone(returnValue);
                }
            }
            catch (System.Exception excp)
            {
                ErrorHandlerV3(TALVOZORestfulApiErrorType.DataParseError, 0, ApiDefine.UrlSignDays, result);
            }
        }
        
        /// <summary>
        /// 补签信息 15
        /// </summary>
        /// <param name="cb"></param>
        /// <param name="thisErrorHandler"></param>
        public void ResignInfo(RestfulDelegate<RestfulResult> cb = null, RestfulApiErrorHandler thisErrorHandler = null)
        {
            _cbResignInfoDone = cb;
            // The same RestfulResult shape as SignDays, but read from the resign endpoint's "err"
            // key.
            _restfulApiMng.ResignInfo(token, setResignInfoDone, thisErrorHandler ?? ErrorHandlerV3);
        }

        void setResignInfoDone(string result)
        {
            try
            {
                RestfulResult returnValue = new RestfulResult();

                Hashtable jsonResult = MiniJsonExtensions.hashtableFromJson(result);

                int returnCode = System.Convert.ToInt32(jsonResult["code"]);
                returnValue.IsSuccess = returnCode == 1;

                if (returnValue.IsSuccess == false)
                {
                    ErrorHandlerV3(TALVOZORestfulApiErrorType.InternalError, returnCode, ApiDefine.UrlResignInfo, result);
                    return;
                }
                returnValue.strErr = System.Convert.ToString(jsonResult["err"]);

                if (_cbResignInfoDone != null)
                {
                    _cbResignInfoDone(returnValue);
                }
            }
            catch (System.Exception excp)
            {
                ErrorHandlerV3(TALVOZORestfulApiErrorType.DataParseError, 0, ApiDefine.UrlResignInfo, result);
            }
        }

        /// <summary>
        /// 获取排行版
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <param name="cb"></param>
        public void GetRank(int start, int end, RestfulDelegate<IRestfulRankResult> cb)
        {
            _cbGetRank = cb;
            // start and end are passed through unchecked, and the range is interpreted by the
            // server.
            _restfulApiMng.GetRank(token, start, end ,getRankDone, ErrorHandlerV3);
        }

        void getRankDone(string result)
        {
            try
            {
                RankResult returnValue = new RankResult();
                returnValue.RankList = new List<UserInfo>();

                Hashtable jsonResult = MiniJsonExtensions.hashtableFromJson(result);
                
                int returnCode = System.Convert.ToInt32(jsonResult["code"]);
                returnValue.IsSuccess = returnCode == 1;

                if (returnValue.IsSuccess == false)
                {
                    ErrorHandlerV3(TALVOZORestfulApiErrorType.InternalError, returnCode, ApiDefine.UrlGetRank, result);
                    return;
                }
                Hashtable data = (Hashtable)jsonResult["data"];

                // ownRank is read before the list. If "data" is missing, this throws first and the
                // rank list stays empty in a result that is never delivered.
                returnValue.OwnRank = System.Convert.ToInt32(data["ownRank"]);
                ArrayList rank = (ArrayList)data["rank"];

                foreach (object obj in rank)
                {
                    Hashtable userInfoTable = (Hashtable)obj;
                    UserInfo userInfo = new UserInfo();
                    userInfo.Id = System.Convert.ToString(userInfoTable["id"]);
                    userInfo.Name = System.Convert.ToString(userInfoTable["username"]);
                    userInfo.AvatarType = (AvatarType)System.Convert.ToInt32(userInfoTable["avatarType"]);
                    userInfo.AvatarData = System.Convert.ToString(userInfoTable["avatar"]);
                    userInfo.StarCount = System.Convert.ToInt32(userInfoTable["star"]);
                    userInfo.RainbowCount = System.Convert.ToInt32(userInfoTable["rainbow"]);
                    userInfo.WingCount = System.Convert.ToInt32(userInfoTable["wing"]);
                    userInfo.CrtSkin = System.Convert.ToInt32(userInfoTable["crtSkin"]);

                    returnValue.RankList.Add(userInfo);
                }                

                checkWhetherSyncToServer();

                if (_cbGetRank != null)
                {
                    _cbGetRank(returnValue);
                }
            }
            catch (System.Exception excp)
            {
                ErrorHandlerV3(TALVOZORestfulApiErrorType.DataParseError, 0, ApiDefine.UrlGetRank, result);
                return;
            }
        }


        /// <summary>
        /// 获取好友排行版
        /// </summary>
        /// <param name="cb"></param>
        public void GetFriendRank(RestfulDelegate<IRestfulRankResult> cb)
        {
            _cbGetFriendRank = cb;
            // Friend rank uses the same RankResult shape as the global rank; only the endpoint and
            // reply keys differ.
            _restfulApiMng.GetFriendRank(token, getFriendRankDone, ErrorHandlerV3);
        }

        void getFriendRankDone(string result)
        {
            try
            {
                RankResult returnValue = new RankResult();
                returnValue.RankList = new List<UserInfo>();

                Hashtable jsonResult = MiniJsonExtensions.hashtableFromJson(result);

                int returnCode = System.Convert.ToInt32(jsonResult["code"]);
                returnValue.IsSuccess = returnCode == 1;

                if (returnValue.IsSuccess == false)
                {
                    // Errors here are reported with the friend list URL, so dialogs show that api
                    // name.
                    ErrorHandlerV3(TALVOZORestfulApiErrorType.InternalError, returnCode, ApiDefine.UrlGetFriendList, result);
                    return;
                }

                Hashtable data = (Hashtable)jsonResult["data"];

                ArrayList friends = (ArrayList)data["friends"];
                List<UserInfo> lstFriends = new List<UserInfo>();

                foreach (object obj in friends)
                {
                    Hashtable friend = (Hashtable)obj;
                    UserInfo userInfo = new UserInfo();
                    userInfo.Id = System.Convert.ToString(friend["id"]);
                    userInfo.Name = System.Convert.ToString(friend["username"]);
                    userInfo.AvatarData = System.Convert.ToString(friend["avatar"]);
                    userInfo.AvatarType = (AvatarType)System.Convert.ToInt32(friend["avatarType"]);
                    userInfo.CrtSkin = System.Convert.ToInt32(friend["crtSkin"]);
                    userInfo.StarCount = System.Convert.ToInt32(friend["star"]);
                    userInfo.RainbowCount = System.Convert.ToInt32(friend["rainbow"]);
                    userInfo.WingCount = System.Convert.ToInt32(friend["wing"]);
                    // Unlike the global rank, each friend entry here also carries lastStageId.
                    userInfo.LastStageId = System.Convert.ToInt32(friend["lastStageId"]);

                    returnValue.RankList.Add(userInfo);
                }

                checkWhetherSyncToServer();

                if (_cbGetFriendRank != null)
                {
                    _cbGetFriendRank(returnValue);
                }
            }
            catch (System.Exception excp)
            {
                ErrorHandlerV3(TALVOZORestfulApiErrorType.DataParseError, 0, ApiDefine.UrlGetFriendList, result);
                return;
            }
        }

        /// <summary>
        /// GetEndlessStageRank
        /// </summary>
        /// <param name="StageId"> stageId</param>
        /// <param name="cb"></param>
        public void GetEndlessStageRank(int StageId, RestfulDelegate<EndlessRankResult> cb)
        {
            _cbGetEndlessStageRank = cb;

            // The stage id selects the endless board; the reply fills EndlessRankResult.
            _restfulApiMng.GetEndlessStageRank(token, StageId, cbGetEndlessStageRank, ErrorHandlerV3);
        }

        void cbGetEndlessStageRank(string result)
        {
            try
            {
                EndlessRankResult returnValue = new EndlessRankResult();
                returnValue.LstRankData = new List<EndlessRankStruct>();

                Hashtable jsonResult = MiniJsonExtensions.hashtableFromJson(result);

                int returnCode = System.Convert.ToInt32(jsonResult["code"]);
                returnValue.IsSuccess = returnCode == 1;
                if (returnValue.IsSuccess == false)
                {
                    ErrorHandlerV3(TALVOZORestfulApiErrorType.InternalError, returnCode, ApiDefine.UrlGetEndlessRank, result);
                    return;
                }

                Hashtable data = (Hashtable)jsonResult["data"];
                
                // Entries are under data.rankList, each with "playerId" and "score"; the order of
                // the array is kept.
                ArrayList rankList = (ArrayList)data["rankList"];

                foreach (object obj in rankList)
                {
                    Hashtable rankTable = (Hashtable)obj;

                    UserInfo userInfo = new UserInfo();
                    userInfo.Id = System.Convert.ToString(rankTable["playerId"]);
                    userInfo.Name = System.Convert.ToString(rankTable["username"]);
                    userInfo.AvatarType = (AvatarType)System.Convert.ToInt32(rankTable["avatarType"]);
                    userInfo.AvatarData = System.Convert.ToString(rankTable["avatar"]);
                    userInfo.CrtSkin = System.Convert.ToInt32(rankTable["crtSkin"]);
                    
                    EndlessRankStruct rankItem = new EndlessRankStruct();
                    rankItem.userInfo = userInfo;
                    rankItem.score = System.Convert.ToInt32(rankTable["score"]);

                    returnValue.LstRankData.Add(rankItem);
                }

                if (_cbGetEndlessStageRank != null)
                {
                    _cbGetEndlessStageRank(returnValue);
                }
            }
            catch (System.Exception excp)
            {
                ErrorHandlerV3(TALVOZORestfulApiErrorType.DataParseError, 0, ApiDefine.UrlGetEndlessRank, result);
                return;
            }
        }

        public void SetEndlessScore(int stageId, int score, RestfulDelegate<SetEndlessScoreResult> cb = null, RestfulApiErrorHandler thisErrorHandler = null)
        {
            _cbSetEndlessScoreDone = cb;
            // The score is stored through the SetEndlessStageRecord endpoint, and its reply
            // returns the player's own rank.
            _restfulApiMng.SetEndlessStageRecord(token, stageId, score, setEndlessScoreDone, thisErrorHandler ?? ErrorHandlerV3);

        }

        void setEndlessScoreDone(string result)
        {
            try
            {
                SetEndlessScoreResult returnValue = new SetEndlessScoreResult();

                Hashtable jsonResult = MiniJsonExtensions.hashtableFromJson(result);
                int returnCode = System.Convert.ToInt32(jsonResult["code"]);
                // data and ownRank are read before the code check, so a failure reply without
                // "data" throws and is reported as DataParseError instead of InternalError.
                Hashtable data = (Hashtable)jsonResult["data"];
                returnValue.OwnRank = System.Convert.ToInt32(data["ownRank"]);

                returnValue.IsSuccess = returnCode == 1;

                if (returnValue.IsSuccess == false)
                {
                    ErrorHandlerV3(TALVOZORestfulApiErrorType.InternalError, returnCode, ApiDefine.UrlSetEndlessStageRecord, result);
                    return;
                }

                returnValue.strErr = System.Convert.ToString(jsonResult["err"]);

                if (_cbSetEndlessScoreDone != null)
                {
                    _cbSetEndlessScoreDone(returnValue);
                }
            }
            catch (System.Exception excp)
            {
                ErrorHandlerV3(TALVOZORestfulApiErrorType.DataParseError, 0, ApiDefine.UrlSetEndlessStageRecord, result);
            }
        }

        /// <summary>
        /// Shared by every request that needs only success and "err". It builds a RestfulResult,
        /// routes a non-1 code to ErrorHandlerV3 with the given URL, runs the offline upload check,
        /// and only then calls cb. The cb is passed in rather than read from a field, so each
        /// caller chooses which stored callback receives the result.
        /// </summary>
        private void commonResultHandler(string result,string url, RestfulDelegate<IRestfulResult> cb)
        {
            try
            {
                RestfulResult returnValue = new RestfulResult();

                Hashtable jsonResult = MiniJsonExtensions.hashtableFromJson(result);
                int returnCode = System.Convert.ToInt32(jsonResult["code"]);

                


                // Only 1 is success. A missing "code" converts to 0 and takes the InternalError
                // path.
                returnValue.IsSuccess = returnCode == 1;

                if (returnValue.IsSuccess == false)
                {
                    ErrorHandlerV3(TALVOZORestfulApiErrorType.InternalError, returnCode, url, result);
                    return;
                }
                returnValue.strErr = System.Convert.ToString(jsonResult["err"]);

                // The upload check runs before cb, so an upload is already requested when the
                // caller's callback runs.
                checkWhetherSyncToServer();

                if (cb != null)
                {
                    cb(returnValue);
                }
            }
            catch (System.Exception excp)
            {
                Debug.LogError(excp.StackTrace.ToString());
                ErrorHandlerV3(TALVOZORestfulApiErrorType.DataParseError, 0, url, result);
            }
        }

        /// <summary>
        /// Reads the network mode from GameDataManager. Only when it is Offline does this gather
        /// the local sync data and send it through the shared instance's SyncToServer. Online mode
        /// does nothing.
        /// </summary>
        private void checkWhetherSyncToServer()
        {
            NetworkMode mode = GameDataManager.Instance().OptionData.GetNetworkMode();
            if (mode == NetworkMode.Offline)
            {
                string data = GameDataManager.Instance().GetSyncToServerData();
                // Passing cbSyncToServerDone means a successful upload flips the mode back to
                // Online. A failed upload leaves the mode as the error handler sets it.
                SharedServer().SyncToServer(data, cbSyncToServerDone);
            }
        }


        void cbSyncToServerDone(IRestfulResult result)
        {
            // This callback runs only after cbSyncToServer saw code 1, so the mode goes online
            // only after an accepted upload.
            GameDataManager.Instance().OptionData.SetNetworkMode(NetworkMode.Online);
        }

        #region ApiErrorHandler

        /// <summary>
        /// Logs every error, then branches on errorType. HTTPError and DataConvertError switch to
        /// offline silently, DataParseError shows a dialog and switches to offline, and
        /// InternalError is handed to InternalErrorHandlerV3 by code. Any other type is only
        /// logged.
        /// </summary>
        public static void ErrorHandlerV3(TALVOZORestfulApiErrorType errorType, int code, string url, string data, commonCallbackString cb = null, HTTPType httpType = HTTPType.Get)
        {
            TTPLogger.Log("------------TALVOZOServer Error------------" + "\n"
                + "[ErrorType]: " + errorType + "\n"
                + "[ReturnCode]: " + code + "\n"
                + "[URL]: " + url + "\n"
                + "[Data]: " + data );

            // The api name is the last path segment of url. For example, "a/b/c" gives "c".
            string api = getApiNameFromUrl(url);

            // The dialog title comes from localized text id 604; errInfo stays empty unless a
            // branch fills it.
            string strTitle = LocalTextManager.SharedTextManager().GetText(604);
            string errInfo = string.Empty;

            if (errorType == TALVOZORestfulApiErrorType.HTTPError)
            {
                GameDataManager.Instance().OptionData.SetNetworkMode(NetworkMode.Offline);

            }
            else if (errorType == TALVOZORestfulApiErrorType.InternalError)
            {
                // InternalError does not change the network mode, so the game stays online after a
                // server-side failure code.
                InternalErrorHandlerV3(code, url, data);
            }
            else if (errorType == TALVOZORestfulApiErrorType.DataConvertError)
            {
                GameDataManager.Instance().OptionData.SetNetworkMode(NetworkMode.Offline);
            }
            else if (errorType == TALVOZORestfulApiErrorType.DataParseError)
            {
                errInfo += "\n api: " + api;
                errInfo += "\n data:" + data;
                // This branch passes true as the last dialog argument, as the code 99 branch below
                // does; the other dialog branches pass false.
                NetWorkErrorHandler.SharedInstance().ShowDialog(strTitle, errInfo, null, true);
                // 同时设置为离线模式
                GameDataManager.Instance().OptionData.SetNetworkMode(NetworkMode.Offline);
            }
        }

        /// <summary>
        /// 错误处理器
        /// </summary>
        /// <param name="code"></param>
        /// <param name="url"></param>
        /// <param name="data"></param>
        public static void InternalErrorHandlerV3(int code, string url, string data, commonCallbackString cb = null)
        {
            // Chooses the dialog text by reply code. Codes 0, 2, 3 and 5 show the api and data,
            // codes 6, 7 and 8 show nothing, code 9 adds a "REQUEST_FAILED" prefix, and code 99
            // shows localized text 607 with the api but no data. Any other code lists the api, the
            // code and the data. No branch changes the network mode.
            string strTitle = LocalTextManager.SharedTextManager().GetText(604);
            string errInfo = string.Empty;
            string api = getApiNameFromUrl(url);

            if (code == 0 )
            {
                errInfo = "\n api: " + api;
                errInfo += "\n data:" + data;
                NetWorkErrorHandler.SharedInstance().ShowDialog(strTitle, errInfo, null, false);

            }
            else if (code == 2)
            {
                errInfo = "\n api: " + api;
                errInfo += "\n data:" + data;
                NetWorkErrorHandler.SharedInstance().ShowDialog(strTitle, errInfo, null, false);

            }
            else if (code == 3)
            {
                errInfo = "\n api: " + api;
                errInfo += "\n data:" + data;
                NetWorkErrorHandler.SharedInstance().ShowDialog(strTitle, errInfo, null, false);

            }
            else if (code == 5)
            {
                errInfo = "\n api: " + api;
                errInfo += "\n data:" + data;
                NetWorkErrorHandler.SharedInstance().ShowDialog(strTitle, errInfo, null, false);

            }
            else if (code == 6)
            {

            }
            else if (code == 7)
            {

            }
            else if (code == 8)
            {

            }
            else if (code == 9)
            {
                // For example, with url "a/b/c" this gives "REQUEST_FAILED", then "\n api: c",
                // then "\n data:" followed by the raw reply.
                errInfo = "REQUEST_FAILED";
                errInfo += "\n api: " + api;
                errInfo += "\n data:" + data;
                NetWorkErrorHandler.SharedInstance().ShowDialog(strTitle, errInfo, null, false);
            }
            else if (code == 99)
            {
                // Only this branch uses localized message text and omits the raw data from the
                // dialog.
                errInfo = LocalTextManager.SharedTextManager().GetText(607);
                errInfo += "\n api: " + api;

                NetWorkErrorHandler.SharedInstance().ShowDialog(strTitle, errInfo, null, true);
            }
            else
            {
                // This catch-all also includes the numeric code, so codes with no branch of their
                // own, such as 1 or 4, still show which code arrived.
                errInfo += "\n api: " + api;
                errInfo += "\n code: " + code;
                errInfo += "\n data:" + data;

                NetWorkErrorHandler.SharedInstance().ShowDialog(strTitle, errInfo, null, false);
            }
        }

        /// <summary>
        /// 获取api名字
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        private static string getApiNameFromUrl(string url)
        {
            // Null or empty input returns an empty name rather than throwing.
            if (string.IsNullOrEmpty(url))
            {
                return string.Empty;
            }

            // Split always yields at least one element, so lastIndex is never negative. A trailing
            // slash, as in "a/b/", makes the last element empty.
            string[] urlArray = url.Split('/');
            int lastIndex = urlArray.Length - 1;

            return urlArray[lastIndex];
        }

        /// <summary>
        /// 切换到离线状态
        /// </summary>
        private void switchToLocalMode()
        {
            TALVOZOSceneManager.SharedSceneManager().PopToLoginScene();
            UILoading.sharedIntance().PlayHideAnim(null);
            UIWaitingMask.Intance().Hide();

        }

        private void retry()
        {
            
        }


        #endregion

        /// <summary>
        /// The lazily created shared instance returned by SharedServer.
        /// </summary>
        public static TALVOZOServer mInst = null;
        /// <summary>
        /// The session token, set only in cdLoginDone and read by GetToken and every request except
        /// login and SyncToServer.
        /// </summary>
        private string token;

        #region Rest部分

        /// <summary>
        /// The transport for every request, taken once in the constructor from the manager's shared
        /// accessor.
        /// </summary>
        TALVOZORestfulApiManager _restfulApiMng;
        /// <summary>
        /// Set only by SNSInit on the SinaWeibo path; the SNS methods skip their call while it is
        /// null.
        /// </summary>
        ISocailNetwork _SNSPlatorm;

        /// <summary>
        /// One callback field per request kind. Each request overwrites its field, and the matching
        /// reply handler reads it, so with overlapping requests of the same kind only the latest
        /// callback receives a reply.
        /// </summary>
        RestfulDelegate<LoginToTALVOZOServerResult> _cbLoginDone;
        RestfulDelegate<IRestfulResult> _cbSetAccountInfo;
        RestfulDelegate<IRestfulResult> _cbSyncToServer;
        RestfulDelegate<BindingSNSResult> _cbBindingSNSDone;
        RestfulDelegate<BasicData> _cbSetCoverDataDone;
        RestfulDelegate<RestfulResult> _cbSetSkinDone;

        RestfulDelegate<IRestfulResult> _cbSetGuildData;
        RestfulDelegate<IRestfulResult> _cbSetAchievementDone;

        RestfulDelegate<MailResult> _cbGetMailListDone;
        RestfulDelegate<IRestfulResult> _cbUpdateMailStatusDone;

        RestfulDelegate<IRestfulResult> _cbSetGoldDone;
        RestfulDelegate<IRestfulResult> _cbSetGem;
        RestfulDelegate<IRestfulResult> _cbSetLevel;
        RestfulDelegate<IRestfulResult> _cbSetExp;
        RestfulDelegate<IRestfulResult> _cbSetPlayerBuilding;
        RestfulDelegate<IRestfulResult> _cbSetStaminaMax;
        RestfulDelegate<IRestfulResult> _cbSetLastStageId;
        RestfulDelegate<IRestfulResult> _cbSetLastCollectTime;
        RestfulDelegate<IRestfulResult> _cbGetLastCollectTime;
        RestfulDelegate<IRestfulResult> _cbSetGameItem;
        RestfulDelegate<IRestfulResult> _cbSetResearchLabItem;
        RestfulDelegate<IRestfulResult> _cbResetGameData;
        RestfulDelegate<IRestfulResult> _cbSetStamina;
        RestfulDelegate<IRestfulResult> _cbBuyStamina;
        RestfulDelegate<IRestfulResult> _cbCosumeStamina;
        RestfulDelegate<IRestfulResult> _cbSetStaminaFull;

        RestfulDelegate<IRestfulResult> _cbCompleteNewStage;
        RestfulDelegate<IRestfulResult> _cbSetStagerRecord;
        RestfulDelegate<IRestfulStageResult> _cbGetStageInfo;

        RestfulDelegate<GetFriendResult> _cbGetFriendListDone;
        RestfulDelegate<IRestfulResult> _cbAddNewFriendRequest;
        RestfulDelegate<IRestfulResult> _cbSendMultiRequests;
        RestfulDelegate<GetFriendRequestResult> _cbGetFriendRequestList;
        RestfulDelegate<IRestfulResult> _cbApproveFriendRequest;
        RestfulDelegate<IRestfulResult> _cbDeclineFriendRequest;
        RestfulDelegate<IRestfulResult> _cbRemoveFriend;
        RestfulDelegate<FriendsMailListResult> _cbGetFriendMailList;
        RestfulDelegate<IRestfulResult> _cbSendStamina;
        RestfulDelegate<SearchAccountResult> _cbSearchAccountByID;
        RestfulDelegate<IRestfulResult> _cbRecieveFriendStamina;
        RestfulDelegate<IRestfulResult> _cbRecieveAllStamina;
        RestfulDelegate<IRestfulResult> _cbApproveAllRequest;

        RestfulDelegate<GetFriendResult> _cbGetRandomFriends;

        RestfulDelegate<RestfulResult> _cbSignDaysDone;
        RestfulDelegate<RestfulResult> _cbResignInfoDone;

        RestfulDelegate<SignResult> _cbGetSignInfoDone;

        //Rank 
        RestfulDelegate<IRestfulRankResult> _cbGetRank;
        RestfulDelegate<IRestfulRankResult> _cbGetFriendRank;
        RestfulDelegate<EndlessRankResult> _cbGetEndlessStageRank;
        RestfulDelegate<SetEndlessScoreResult> _cbSetEndlessScoreDone;

        string _retryUrl;
        string _retryData;
        commonCallbackString _retryCb;
        HTTPType _httpType;

        RestfulDelegate<Announcement> _cbGetAnnouncement;
        RestfulDelegate<IRestfulResult> _cbAddCharge;
        #endregion


        #region Rest api

        /// <summary>
        /// 获取公告信息
        /// </summary>
        /// <param name="cb"></param>
        public void GetAnnouncement(RestfulDelegate<Announcement> cb)
        {
            _cbGetAnnouncement = cb;
            // No error handler is passed to the manager here; parse failures are reported through
            // the callback below instead.
            _restfulApiMng.GetAnnouncement( token, cbGetAnnouncement ,null);
        }

        void cbGetAnnouncement(string result)
        {
            try
            {
                Announcement returnValue = new Announcement();
                Hashtable jsonResult = MiniJsonExtensions.hashtableFromJson(result);
                // As in the other handlers of this class, only code 1 is success.
                returnValue.IsSuccess = System.Convert.ToInt32(jsonResult["code"]) == 1;
                returnValue.strErr=System.Convert.ToString(jsonResult["err"]);
                
                // The announcement fields are read without checking the success flag first, so a
                // reply with any code but a valid "data" object still fills title and content.
                Hashtable data = (Hashtable)jsonResult["data"];
                returnValue.title = System.Convert.ToString(data["title"]);
                returnValue.content = System.Convert.ToString(data["content"]); 

                if( _cbGetAnnouncement != null )
                {
                    _cbGetAnnouncement(returnValue);
                }
            }
            catch (System.Exception excp)
            {
                // On any parse exception, the callback receives null instead of a result, and no
                // error dialog or mode change happens, so callers must handle null.
                if(_cbGetAnnouncement!= null )
                {
                    _cbGetAnnouncement(null);
                }
            }
        }


        /// <summary>
        /// 增加充值短信
        /// </summary>
        public void AddCharge(int productId, RestfulDelegate<IRestfulResult> cb = null)
        {
            _cbAddCharge = cb;
            // No error handler is passed to the manager here; the reply is parsed by cbAddCharge.
            _restfulApiMng.AddCharge(token, productId, cbAddCharge, null);
        }

        void cbAddCharge(string result)
        {
            // This handler has no try/catch, so malformed JSON or a missing code throws back into
            // the caller of the callback. Any non-zero code counts as success.
            RestfulResult returnValue = new RestfulResult();
            Hashtable jsonResult = MiniJsonExtensions.hashtableFromJson(result);
            returnValue.IsSuccess = System.Convert.ToBoolean(jsonResult["code"]);
            returnValue.strErr = System.Convert.ToString(jsonResult["err"]);

            if (_cbAddCharge != null)
            {
                _cbAddCharge(returnValue);
            }
        }

        #endregion

        /// <summary>
        /// Unix时间戳(秒)转换为DateTime的Ticks
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        public long UnixTimeToMonoTime(long time)
        {
            // The epoch DateTime has Kind Unspecified and no time zone shift is applied. Adding
            // the seconds and taking Ticks gives 100-nanosecond units since 0001-01-01. For
            // example, time 86400 gives 621355968000000000 + 864000000000 = 621356832000000000.
            DateTime staticTime = new DateTime(1970, 1, 1);
            staticTime = staticTime.AddSeconds(time);
            return staticTime.Ticks;
        }

    }
}
