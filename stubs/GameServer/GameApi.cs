// Stand-in for the game's server: the endpoints the game's REST manager calls, answered from the
// accounts kept in memory. Replies are {"code","err","data"}; code 1 is success.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace GameServer
{
    public class GameApi
    {
        readonly List<Account> accounts = new List<Account>();
        int nextAccountId = 1;
        int nextMailId = 1;

        // The notice getAnnouncement shows; empty means none.
        public string NoticeTitle = string.Empty;
        public string NoticeContent = string.Empty;

        // Set-calls that store the posted values as they come ("posted=stored" where names differ).
        static readonly Dictionary<string, string[]> setters = new Dictionary<string, string[]>
        {
            { "setaccountinfo", new[] { "username", "avatar", "avatarType" } },
            { "setskin", new[] { "crtSkin", "hasSkin" } },
            { "setguilddata", new[] { "guildId", "inGuild", "allGameData" } },
            { "setachievement", new[] { "achievement", "gold", "gem" } },
            { "setstamina", new[] { "stamina" } },
            { "setplayerstaminamax", new[] { "staminaMax" } },
            { "setplayergold", new[] { "gold" } },
            { "setplayergem", new[] { "gem" } },
            { "setplayerlevel", new[] { "level", "exp" } },
            { "setplayerexp", new[] { "exp" } },
            { "setplayergameitem", new[] { "gameItem" } },
            { "setplayergametools", new[] { "gameTools=gameTool" } },
            { "setplayerlastcollecttime", new[] { "lastCollectTime" } },
            { "setplayerlaststageid", new[] { "lastStageId" } },
            { "setplayermapsize", new[] { "mapSize" } },
            { "setbuildingdata", new[] { "building" } },
            { "setlabitem", new[] { "researchLabItem" } },
            { "setresearchlabitem", new[] { "researchLabItem" } },
        };

        // Every failure answers code 0, the server's plain "failed" (the game shows it with the
        // reply). data is an empty object so handlers that read data before the code still get
        // to the code. Most handlers read the text under "err", two under "error": both are written.
        public static JsonObject Reply(int code, string err, JsonNode data)
        {
            return new JsonObject { ["code"] = code, ["err"] = err, ["error"] = err, ["data"] = data };
        }

        static JsonObject ok(JsonNode data)
        {
            return Reply(1, string.Empty, data);
        }

        static JsonObject fail(string err)
        {
            return Reply(0, err, new JsonObject());
        }

        // Answers an endpoint (case-insensitive name); null when there is no such endpoint.
        public JsonObject Handle(string action, JsonObject parameters)
        {
            lock (this)
            {
                action = action.ToLowerInvariant();
                switch (action)
                {
                    case "login":
                        return login(parameters);
                    case "synctoserver":
                        return sync(parameters);
                    case "resetgamedata":
                        return reset(parameters);
                }
                Account me = byToken(Account.Str(parameters["token"]));
                if (me == null)
                {
                    return fail("unknown token");
                }
                string[] keys;
                if (setters.TryGetValue(action, out keys))
                {
                    foreach (string key in keys)
                    {
                        string[] names = key.Split('=');
                        me.Data[names[names.Length - 1]] = parameters[names[0]]?.DeepClone();
                    }
                    return ok(null);
                }
                return answer(action, me, parameters);
            }
        }

        // Puts a mail in a player's mailbox, as the server's operators would; the game sends none.
        public void AddMail(int playerId, int mailType, string title, string body, string mailContent)
        {
            lock (this)
            {
                find(playerId).Mails.Add(new JsonObject
                {
                    ["id"] = nextMailId++, ["mailType"] = mailType, ["sender"] = 0, ["title"] = title, ["body"] = body,
                    ["mailContent"] = mailContent, ["createTime"] = now(), ["status"] = 0,
                });
            }
        }

        JsonObject answer(string action, Account me, JsonObject parameters)
        {
            int id = (int)Account.Num(parameters["id"]);
            int stageId = (int)Account.Num(parameters["stageid"] ?? parameters["stageId"]);
            switch (action)
            {
                case "bindingsns":
                    return bindSns(me, parameters);
                case "setcoverdata":
                    return setCover(me, parameters);
                case "searchaccountbyid":
                    return ok(find(id)?.Profile());
                case "getplayerlastcollecttime":
                    return ok(new JsonObject { ["lastCollectTime"] = me.Data["lastCollectTime"]?.DeepClone() });
                case "getannouncement":
                    return ok(new JsonObject { ["title"] = NoticeTitle, ["content"] = NoticeContent });
                case "addcharge":
                    me.Charges.Add(new JsonObject { ["productId"] = Account.Num(parameters["productId"]), ["number"] = Account.Num(parameters["number"]), ["time"] = now() });
                    return ok(null);

                // Stamina: buying pays the posted gems for the posted stamina; nothing goes below zero.
                case "buystamina":
                    return me.Add("gem", -Account.Num(parameters["gem"])) && me.Add("stamina", Account.Num(parameters["stamina"])) ? ok(null) : fail("not enough gems");
                case "cosumestamina":
                    return me.Add("stamina", -Account.Num(parameters["stamina"])) ? ok(null) : fail("not enough stamina");
                case "setstaminafull":
                    me.Data["stamina"] = Account.Num(me.Data["staminaMax"]);
                    return ok(null);
                case "addgameitemv2":
                    return addItem(me, (int)Account.Num(parameters["gameItem"]), Account.Num(parameters["number"])) ? ok(null) : fail("not enough items");
                case "consumegameitem":
                    return addItem(me, (int)Account.Num(parameters["gameItem"]), -Account.Num(parameters["number"])) ? ok(null) : fail("not enough items");

                // Stages
                case "addnewstagedata":
                    setStage(me, stageId, parameters);
                    // Clearing the newest stage opens the next, as the game does locally.
                    if (stageId == Account.Num(me.Data["lastStageId"]))
                    {
                        me.Data["lastStageId"] = stageId + 1;
                    }
                    return ok(null);
                case "updatestagedata":
                    setStage(me, stageId, parameters);
                    return ok(null);
                case "addnewstagelog":
                    parameters.Remove("token");
                    me.StageLogs.Add(parameters.DeepClone());
                    return ok(null);
                case "getstagedata":
                    // A stage never played reads as score 0, no stars.
                    JsonNode rec = me.Record(stageId);
                    return ok(new JsonObject
                    {
                        ["id"] = stageId, ["playerid"] = me.Id, ["bestscore"] = Account.Num(rec?["bestScore"]), ["star"] = Account.Num(rec?["star"]),
                        ["hard"] = Account.Num(rec?["hard"]) != 0 ? "1" : "0", ["superstar"] = Account.Num(rec?["superStar"]) != 0 ? "1" : "0",
                    });
                case "getrank":
                    // Everyone by stars, then rainbows, wings, id; start and end are 1-based ranks, both included.
                    List<Account> all = accounts.OrderByDescending(a => a.Star).ThenByDescending(a => a.Rainbow).ThenByDescending(a => a.Wing).ThenBy(a => a.Id).ToList();
                    int start = Math.Max(1, (int)Account.Num(parameters["start"]));
                    int end = (int)Account.Num(parameters["end"]);
                    return ok(new JsonObject { ["ownRank"] = all.IndexOf(me) + 1, ["rank"] = profiles(all.Skip(start - 1).Take(end - start + 1)) });
                case "setendlessstagerecord":
                    me.EndlessScores.Add(new[] { stageId, (int)Account.Num(parameters["score"]) });
                    return ok(new JsonObject { ["ownRank"] = endlessRank(stageId).IndexOf(me) + 1 });
                case "getendlessstagerank":
                    return ok(new JsonObject { ["rankList"] = new JsonArray(endlessRank(stageId).Select(a => profile(a, "score", a.EndlessBest(stageId))).ToArray()) });

                // Friends
                case "getfriendlist":
                    // isSendStamina: 1 while stamina I sent this friend waits unreceived.
                    return ok(new JsonObject { ["friends"] = new JsonArray(friendsOf(me)
                        .Select(f => profile(f, "isSendStamina", f.Gifts.Any(g => Account.Num(g["playerId"]) == me.Id) ? 1 : 0)).ToArray()) });
                case "getrecommendfriends":
                    return ok(new JsonObject { ["friends"] = profiles(accounts.Where(a => a != me && !me.Friends.Contains(a.Id))) });
                case "sendfriendrequest":
                    return request(me, (int)Account.Num(parameters["requestId"])) ? ok(null) : fail("no such player");
                case "sendmultirequests":
                    ids(parameters["listPlayerid"]).ForEach(other => request(me, other));
                    return ok(null);
                case "getfriendrequestlist":
                    return ok(new JsonObject { ["requests"] = profiles(me.Requests.Select(find).Where(a => a != null)) });
                case "approvefriendrequest":
                    return approve(me, id) ? ok(null) : fail("no such request");
                case "approveallrequest":
                    ids(parameters["listId"]).ForEach(other => approve(me, other));
                    return ok(null);
                case "declinefriendrequest":
                    return me.Requests.Remove(id) ? ok(null) : fail("no such request");
                case "removefriend":
                    int friendId = (int)Account.Num(parameters["friendid"]);
                    return me.Friends.Remove(friendId) && find(friendId).Friends.Remove(me.Id) ? ok(null) : fail("not a friend");
                case "sendstamina":
                    Account to = find((int)Account.Num(parameters["friendid"]));
                    if (to == null || !me.Friends.Contains(to.Id))
                    {
                        return fail("not a friend");
                    }
                    // Friend mail type 1: stamina from a friend.
                    to.Gifts.Add(new JsonObject { ["id"] = nextMailId++, ["type"] = 1, ["playerId"] = me.Id, ["stamina"] = Account.Num(parameters["stamina"]) });
                    return ok(null);
                case "receivefriendstamina":
                    return receive(me, id) ? ok(null) : fail("no such mail");
                case "receiveallstamina":
                    ids(parameters["listId"]).ForEach(mail => receive(me, mail));
                    return ok(null);
                case "getfriendsmaillist":
                    return ok(new JsonObject { ["mails"] = new JsonArray(me.Gifts.Select(g =>
                    {
                        JsonObject mail = find((int)Account.Num(g["playerId"]))?.Profile() ?? new JsonObject();
                        foreach (KeyValuePair<string, JsonNode> kv in g)
                        {
                            mail[kv.Key] = kv.Value?.DeepClone();
                        }
                        return (JsonNode)mail;
                    }).ToArray()) });

                // Mail
                case "getmaillist":
                    return ok(new JsonArray(me.Mails.Select(m => m.DeepClone()).ToArray()));
                case "updatemailstatus":
                    JsonObject found = me.Mails.Find(m => Account.Num(m["id"]) == id);
                    if (found == null)
                    {
                        return fail("no such mail");
                    }
                    found["status"] = Account.Num(parameters["status"]);
                    return ok(null);

                // Daily sign-in, on the server's calendar.
                case "getsigninfo":
                    DateTime month = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
                    return ok(new JsonObject
                    {
                        // first_month_sign: 1 while this is the first month the player signs in.
                        ["first_month_sign"] = me.SignDates.All(d => d >= month) ? 1 : 0,
                        ["today_sign"] = me.SignDates.Contains(DateTime.Today) ? 1 : 0,
                        ["total_num"] = me.SignDates.Count,
                        ["sign_num"] = me.SignDates.Count(d => d >= month),
                    });
                case "signdays":
                    if (me.SignDates.Contains(DateTime.Today))
                    {
                        return fail("signed today");
                    }
                    me.SignDates.Add(DateTime.Today);
                    return ok(null);
                case "resigninfo":
                    // Makes up the latest day missed this month.
                    for (DateTime day = DateTime.Today.AddDays(-1); day.Month == DateTime.Today.Month; day = day.AddDays(-1))
                    {
                        if (!me.SignDates.Contains(day))
                        {
                            me.SignDates.Add(day);
                            return ok(null);
                        }
                    }
                    return fail("no day to make up");
            }
            return null;
        }

        // Finds the account by its sign-in, or makes one; a new token each time.
        JsonObject login(JsonObject parameters)
        {
            string type = Account.Str(parameters["bindingType"]);
            string binding = type + ":" + Account.Str(parameters["bindingId"]);
            Account me = accounts.Find(a => a.Bindings.Contains(binding));
            bool isNew = me == null;
            if (isNew)
            {
                me = new Account(nextAccountId++, binding, Account.Str(parameters["bindingName"]), Account.Str(parameters["avatar"]), Account.Num(parameters["avatarType"]));
                accounts.Add(me);
            }
            me.Token = Guid.NewGuid().ToString("N");
            me.Data["deviceId"] = Account.Str(parameters["deviceId"]);
            me.Data["deviceName"] = Account.Str(parameters["deviceName"]);

            // lstFriends is "" or {"friendIds":[...]}: SNS friends who play become friends.
            string friendIds = Account.Str(parameters["lstFriends"]);
            JsonArray sns = friendIds == string.Empty ? new JsonArray() : JsonNode.Parse(friendIds)["friendIds"].AsArray();
            foreach (JsonNode friendId in sns)
            {
                Account friend = accounts.Find(a => a.Bindings.Contains(type + ":" + Account.Str(friendId)));
                if (friend != null && friend != me)
                {
                    befriend(me, friend);
                }
            }

            JsonObject data = (JsonObject)me.Data.DeepClone();
            data["isNewUser"] = isNew ? 1 : 0;
            data["id"] = me.Id;
            data["token"] = me.Token;
            data["serverTime"] = now();
            // Stamina recovers from the last collect time the game stored.
            data["startRecoverTime"] = Account.Str(me.Data["lastCollectTime"]);
            data["star"] = me.Star;
            data["rainbow"] = me.Rainbow;
            data["wing"] = me.Wing;
            data["lastLoginTime"] = me.LastLoginTime;
            data["friends"] = profiles(friendsOf(me));
            // The five best endless scores, padded with 0 as the game's own default list.
            data["endlessRecord"] = new JsonArray(me.EndlessScores.Select(s => s[1]).OrderByDescending(s => s)
                .Concat(new int[5]).Take(5).Select(s => (JsonNode)s).ToArray());
            me.LastLoginTime = now();
            return ok(data);
        }

        // syncToServer posts {"json":"<state>"} without a token: the state's "id" names the account.
        JsonObject sync(JsonObject parameters)
        {
            JsonObject state = JsonNode.Parse(Account.Str(parameters["json"])).AsObject();
            Account me = find((int)Account.Num(state["id"]));
            if (me == null)
            {
                return fail("unknown account");
            }
            foreach (KeyValuePair<string, JsonNode> kv in state)
            {
                me.Data[kv.Key == "stageId" ? "lastStageId" : kv.Key] = kv.Value?.DeepClone();
            }
            me.Data.Remove("id");
            // stageRecord comes as JSON text: a list of records, or {"stageRecord":[...]}.
            JsonNode records = Account.Str(state["stageRecord"]) == string.Empty ? null : JsonNode.Parse(Account.Str(state["stageRecord"]));
            me.Data["stageRecord"] = records is JsonObject ? records["stageRecord"]?.DeepClone() : records;
            if (!(me.Data["stageRecord"] is JsonArray))
            {
                me.Data["stageRecord"] = new JsonArray();
            }
            return ok(null);
        }

        // Back to a new player's game data; AddNewGameData posts here with a player id and its own values.
        JsonObject reset(JsonObject parameters)
        {
            Account me = byToken(Account.Str(parameters["token"])) ?? find((int)Account.Num(parameters["playerid"]));
            if (me == null)
            {
                return fail("unknown token");
            }
            foreach (KeyValuePair<string, JsonNode> kv in Account.NewGameData())
            {
                me.Data[kv.Key] = kv.Value.DeepClone();
            }
            me.EndlessScores.Clear();
            foreach (string key in new[] { "gem", "gold", "stamina", "staminaMax", "lastStageId", "mapSize" })
            {
                if (parameters[key] != null)
                {
                    me.Data[key] = parameters[key].DeepClone();
                }
            }
            return ok(null);
        }

        // Attaches an SNS sign-in; when another account holds it, answers code 2 with that
        // account's progress and leaves the choice to setCoverData.
        JsonObject bindSns(Account me, JsonObject parameters)
        {
            string binding = Account.Str(parameters["bindingType"]) + ":" + Account.Str(parameters["bindingId"]);
            Account other = accounts.Find(a => a.Bindings.Contains(binding));
            if (other != null && other != me)
            {
                me.PendingBinding = binding;
                return Reply(2, string.Empty, new JsonObject
                {
                    ["time"] = now(), ["star"] = other.Star, ["rainbow"] = other.Rainbow, ["wing"] = other.Wing,
                    ["lastStageId"] = Account.Num(other.Data["lastStageId"]),
                });
            }
            if (other == null)
            {
                me.Bindings.Add(binding);
            }
            // The SNS name and avatar become the player's.
            me.Data["username"] = Account.Str(parameters["bindingName"]);
            me.Data["avatar"] = Account.Str(parameters["avatar"]);
            me.Data["avatarType"] = Account.Num(parameters["avatarType"]);
            return ok(null);
        }

        // coverData 1 keeps this (local) account's data, 2 the SNS account's: the kept account takes
        // both accounts' sign-ins and this token, the other is dropped.
        JsonObject setCover(Account me, JsonObject parameters)
        {
            // The game posts an empty bindingId; the sign-in is then the one bindingSNS left pending.
            string bindingId = Account.Str(parameters["bindingId"]);
            string binding = bindingId == string.Empty ? me.PendingBinding : Account.Str(parameters["bindingType"]) + ":" + bindingId;
            Account other = accounts.Find(a => a.Bindings.Contains(binding));
            if (other == null || other == me)
            {
                return fail("no account to settle");
            }
            Account keep = Account.Num(parameters["coverData"]) == 2 ? other : me;
            Account drop = keep == me ? other : me;
            keep.Bindings.AddRange(drop.Bindings);
            keep.Token = me.Token;
            me.PendingBinding = null;
            accounts.Remove(drop);
            foreach (Account a in accounts)
            {
                a.Friends.Remove(drop.Id);
                a.Requests.Remove(drop.Id);
            }
            return ok(null);
        }

        // gameItem is kept as the game's JSON text {"GameItem":[{"count":n,"type":t},...]}.
        bool addItem(Account me, int type, long count)
        {
            string text = Account.Str(me.Data["gameItem"]);
            JsonObject items = text == string.Empty ? new JsonObject { ["GameItem"] = new JsonArray() } : JsonNode.Parse(text).AsObject();
            JsonNode item = items["GameItem"].AsArray().FirstOrDefault(i => Account.Num(i["type"]) == type);
            if (item == null)
            {
                item = new JsonObject { ["count"] = 0, ["type"] = type };
                items["GameItem"].AsArray().Add(item);
            }
            long left = Account.Num(item["count"]) + count;
            if (left < 0)
            {
                return false;
            }
            item["count"] = left;
            me.Data["gameItem"] = items.ToJsonString();
            return true;
        }

        void setStage(Account me, int stageId, JsonObject parameters)
        {
            JsonNode old = me.Record(stageId);
            if (old != null)
            {
                me.Records.Remove(old);
            }
            me.Records.Add(new JsonObject
            {
                ["id"] = stageId, ["playerId"] = me.Id, ["bestScore"] = Account.Num(parameters["bestScore"]), ["star"] = Account.Num(parameters["star"]),
                ["hard"] = Account.Num(parameters["hard"]) != 0, ["superStar"] = Account.Num(parameters["superStar"]) != 0,
            });
        }

        // Each player's best on the endless stage, highest first.
        List<Account> endlessRank(int stageId)
        {
            return accounts.Where(a => a.EndlessBest(stageId) >= 0).OrderByDescending(a => a.EndlessBest(stageId)).ThenBy(a => a.Id).ToList();
        }

        bool request(Account me, int id)
        {
            Account to = find(id);
            if (to == null || to == me)
            {
                return false;
            }
            if (!me.Friends.Contains(id) && !to.Requests.Contains(me.Id))
            {
                to.Requests.Add(me.Id);
            }
            return true;
        }

        // The id of a request is the asking player's id (the request list gives no other).
        bool approve(Account me, int id)
        {
            Account from = find(id);
            if (!me.Requests.Remove(id) || from == null)
            {
                return false;
            }
            befriend(me, from);
            return true;
        }

        bool receive(Account me, int mailId)
        {
            JsonObject gift = me.Gifts.Find(g => Account.Num(g["id"]) == mailId);
            if (gift == null)
            {
                return false;
            }
            me.Gifts.Remove(gift);
            me.Add("stamina", Account.Num(gift["stamina"]));
            return true;
        }

        static void befriend(Account a, Account b)
        {
            a.Friends.Add(b.Id);
            b.Friends.Add(a.Id);
            a.Requests.Remove(b.Id);
            b.Requests.Remove(a.Id);
        }

        // Id lists come as text ("1,2,3" or "[1,2,3]").
        static List<int> ids(JsonNode list)
        {
            return Regex.Matches(Account.Str(list), @"\d+").Select(m => int.Parse(m.Value)).ToList();
        }

        static JsonNode profile(Account a, string key, long value)
        {
            JsonObject row = a.Profile();
            row[key] = value;
            return row;
        }

        static JsonArray profiles(IEnumerable<Account> list)
        {
            return new JsonArray(list.Select(a => (JsonNode)a.Profile()).ToArray());
        }

        IEnumerable<Account> friendsOf(Account me)
        {
            return accounts.Where(a => me.Friends.Contains(a.Id));
        }

        Account find(int id)
        {
            return accounts.Find(a => a.Id == id);
        }

        Account byToken(string token)
        {
            return token == string.Empty ? null : accounts.Find(a => a.Token == token);
        }

        static long now()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }
    }
}
