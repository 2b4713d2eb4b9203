// Stand-in for the game's server: one player account as the server keeps it in memory.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace GameServer
{
    public class Account
    {
        public int Id;
        public string Token;
        // Sign-ins that lead here, "bindingType:bindingId" (the guest device, then a bound SNS id).
        public List<string> Bindings = new List<string>();
        // The SNS sign-in a code-2 bindingSNS answer left for setCoverData to settle.
        public string PendingBinding;
        public long LastLoginTime;
        // What login returns and the set-calls and syncToServer store, under the names the game uses.
        public JsonObject Data = NewGameData();
        public HashSet<int> Friends = new HashSet<int>();
        public List<int> Requests = new List<int>();              // players asking to be friends
        public List<JsonObject> Gifts = new List<JsonObject>();   // stamina sent by friends
        public List<JsonObject> Mails = new List<JsonObject>();
        public List<int[]> EndlessScores = new List<int[]>();     // {stageId, score}
        public List<DateTime> SignDates = new List<DateTime>();
        public List<JsonNode> StageLogs = new List<JsonNode>();
        public List<JsonNode> Charges = new List<JsonNode>();

        public Account(int id, string binding, string name, string avatar, long avatarType)
        {
            Id = id;
            Bindings.Add(binding);
            Data["username"] = name;
            Data["avatar"] = avatar;
            Data["avatarType"] = avatarType;
            Data["crtSkin"] = 19; // TALVOZODefine.KeyCurrentSkinDefault
            Data["hasSkin"] = string.Empty;
        }

        // A new (or reset) account starts where the game starts a new player locally: TALVOZODefine's
        // defaults (200 gold, 60 gems, 25 of 25 stamina, stage 1, level 1, its starting items);
        // the rest is empty.
        public static JsonObject NewGameData()
        {
            return new JsonObject
            {
                ["gold"] = 200, ["gem"] = 60, ["stamina"] = 25, ["staminaMax"] = 25,
                ["lastStageId"] = 1, ["level"] = 1, ["exp"] = 0, ["lastCollectTime"] = string.Empty,
                ["gameItem"] = "{\"GameItem\":[{\"count\":5, \"type\":16}, {\"count\":3, \"type\":15}, {\"count\":1, \"type\":91}, {\"count\":3, \"type\":5}, {\"count\":10, \"type\":4}]}",
                ["gameTool"] = string.Empty, ["building"] = string.Empty, ["mapSize"] = string.Empty,
                ["researchLabItem"] = string.Empty, ["achievement"] = string.Empty,
                ["guildId"] = 0, ["inGuild"] = string.Empty, ["allGameData"] = string.Empty,
                ["stageRecord"] = new JsonArray(),
            };
        }

        // Stage records {id, playerId, bestScore, star, hard, superStar}, as TALVOZOStageRecord.
        public JsonArray Records
        {
            get { return Data["stageRecord"].AsArray(); }
        }

        public JsonNode Record(int stageId)
        {
            return Records.FirstOrDefault(r => Num(r["id"]) == stageId);
        }

        // Stars are summed over the stage records; a rainbow is a stage won on hard, a wing one won
        // with the super star.
        public long Star
        {
            get { return Records.Sum(r => Num(r["star"])); }
        }

        public long Rainbow
        {
            get { return Records.Count(r => Num(r["hard"]) != 0); }
        }

        public long Wing
        {
            get { return Records.Count(r => Num(r["superStar"]) != 0); }
        }

        public int EndlessBest(int stageId)
        {
            return EndlessScores.Where(s => s[0] == stageId).Select(s => s[1]).DefaultIfEmpty(-1).Max();
        }

        // The player as other players' lists show them; lists name keys differently (id/playerId,
        // username/name), so both are given.
        public JsonObject Profile()
        {
            return new JsonObject
            {
                ["id"] = Id, ["playerId"] = Id,
                ["username"] = Str(Data["username"]), ["name"] = Str(Data["username"]),
                ["avatar"] = Str(Data["avatar"]), ["avatarType"] = Num(Data["avatarType"]),
                ["crtSkin"] = Num(Data["crtSkin"]), ["lastStageId"] = Num(Data["lastStageId"]),
                ["star"] = Star, ["rainbow"] = Rainbow, ["wing"] = Wing,
            };
        }

        // Adds to a number kept in Data; refuses (false) to go below zero.
        public bool Add(string key, long delta)
        {
            long value = Num(Data[key]) + delta;
            if (value < 0)
            {
                return false;
            }
            Data[key] = value;
            return true;
        }

        public static string Str(JsonNode node)
        {
            if (node == null)
            {
                return string.Empty;
            }
            return node.GetValueKind() == JsonValueKind.String ? node.GetValue<string>() : node.ToJsonString();
        }

        // Numbers arrive as JSON numbers, as strings (query parameters) or as booleans.
        public static long Num(JsonNode node)
        {
            long value = 0;
            switch (node == null ? JsonValueKind.Null : node.GetValueKind())
            {
                case JsonValueKind.Number:
                    return (long)decimal.Parse(node.ToJsonString(), NumberStyles.Float, CultureInfo.InvariantCulture);
                case JsonValueKind.String:
                    long.TryParse(node.GetValue<string>(), out value);
                    return value;
                case JsonValueKind.True:
                    return 1;
                default:
                    return 0;
            }
        }
    }
}
