// Stand-in for the game's server data: users, stage scores and inboxes in memory, seeded from seed.json.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace GameServer
{
    /// <summary>
    /// The server's memory and the answer of each endpoint (field names as the scripts read them).
    /// </summary>
    public class Store
    {
        public class StageScore
        {
            public int stage;
            public int star;
            public float score;
        }

        public class UserRecord
        {
            public int userId;
            public string supportId;
            public string deviceId;
            public string fbId = "";
            public string fbName = "";
            public string fbPicture = "";
            public List<StageScore> stages = new List<StageScore>();
            public List<string> friends = new List<string>();
            public List<JsonObject> inbox = new List<JsonObject>();
        }

        private static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public List<UserRecord> users = new List<UserRecord>();

        public static Store Load(string seedPath)
        {
            return JsonSerializer.Deserialize<Store>(File.ReadAllText(seedPath), options);
        }

        public static JsonObject Status(int status)
        {
            return new JsonObject { ["result_packet"] = new JsonObject { ["status"] = status } };
        }

        /// <summary>A Facebook login (a non-empty facebook_id) also answers the friends playing and the inbox size.</summary>
        public JsonObject Login(JsonElement packet)
        {
            string deviceId = packet.GetProperty("device_id").GetString();
            string fbId = packet.GetProperty("facebook_id").GetString();

            UserRecord user = users.Find(u => fbId != "" && u.fbId == fbId) ?? users.Find(u => u.deviceId == deviceId && u.fbId == "");
            if (user == null)
            {
                int id = users.Max(u => u.userId) + 1;
                user = new UserRecord { userId = id, supportId = "S" + (100000 + id) };
                users.Add(user);
            }
            user.deviceId = deviceId;

            JsonObject answer = Status(0);
            answer["user_packet"] = new JsonObject
            {
                ["userId"] = user.userId,
                ["supportId"] = user.supportId,
                ["isNoAds"] = 0,
                ["fb_name"] = user.fbName,
                ["fbPicture"] = user.fbPicture,
            };
            answer["stage_packet"] = JsonSerializer.SerializeToNode(user.stages, options);

            if (fbId != "")
            {
                user.fbId = fbId;
                user.friends = packet.GetProperty("fb_friends").GetString().Split(',', StringSplitOptions.RemoveEmptyEntries).ToList();
                answer["game_friends_packet"] = new JsonArray(Friends(user).Select(friend => new JsonObject
                {
                    ["fb_id"] = friend.fbId,
                    ["last_stage"] = friend.stages.Select(s => s.stage).DefaultIfEmpty(0).Max().ToString(CultureInfo.InvariantCulture),
                }).ToArray());
                answer["inbox_count"] = user.inbox.Count;
            }
            return answer;
        }

        public JsonObject GetInbox(JsonElement packet)
        {
            JsonObject answer = Status(0);
            answer["inbox_packet"] = new JsonArray(User(packet).inbox.Select(e => e.DeepClone()).ToArray());
            return answer;
        }

        public JsonObject Accept(JsonElement packet)
        {
            int inboxId = Int(packet, "inbox_id");
            int removed = User(packet).inbox.RemoveAll(e => (int)e["inbox_id"] == inboxId);
            return Status(removed > 0 ? 0 : 1);
        }

        public JsonObject SendAppRequest(JsonElement packet)
        {
            UserRecord sender = User(packet);
            // "Ask Life" asks the targets for hints; "Send Life" gives them one.
            bool isAsk = packet.GetProperty("type").GetString() == "Ask Life";
            int nextId = users.SelectMany(u => u.inbox).Select(e => (int)e["inbox_id"]).DefaultIfEmpty(0).Max() + 1;
            string[] targets = packet.GetProperty("target_id").GetString().Split(',', StringSplitOptions.RemoveEmptyEntries);
            foreach (UserRecord receiver in users.Where(u => targets.Contains(u.fbId)))
            {
                receiver.inbox.Add(new JsonObject
                {
                    ["inbox_id"] = nextId++,
                    ["type"] = isAsk ? 0 : 1,
                    ["fb_id"] = sender.fbId,
                    ["name"] = sender.fbName,
                    ["fb_picture"] = sender.fbPicture,
                    ["value"] = 1,
                    ["title"] = "",
                });
            }
            return Status(0);
        }

        public JsonObject GetStageRank(JsonElement packet)
        {
            return Rank(User(packet), Int(packet, "stageId"));
        }

        public JsonObject SetUserScore(JsonElement packet)
        {
            UserRecord user = User(packet);
            int stage = Int(packet, "stageId");
            int star = Int(packet, "star");
            float score = (float)packet.GetProperty("score").GetDouble();

            StageScore kept = user.stages.Find(s => s.stage == stage);
            if (kept == null)
            {
                user.stages.Add(new StageScore { stage = stage, star = star, score = score });
            }
            else
            {
                kept.star = Math.Max(kept.star, star);
                if (kept.score <= 0 || (score > 0 && score < kept.score))
                {
                    kept.score = score;
                }
            }

            // The rank list is a Facebook friends' list: a guest gets an empty one.
            if (!packet.GetProperty("is_facebook").GetBoolean())
            {
                JsonObject answer = Status(0);
                answer["rank_packet"] = new JsonArray();
                return answer;
            }
            return Rank(user, stage);
        }

        private JsonObject Rank(UserRecord user, int stage)
        {
            var rows = new[] { user }.Concat(Friends(user))
                .Select(u => new { user = u, kept = u.stages.Find(s => s.stage == stage) })
                .Where(r => r.kept != null && r.kept.score > 0)
                .OrderBy(r => r.kept.score);
            JsonArray list = new JsonArray();
            foreach (var row in rows)
            {
                list.Add(new JsonObject
                {
                    ["fb_id"] = row.user.fbId,
                    ["fb_name"] = row.user.fbName,
                    ["fbPicture"] = row.user.fbPicture,
                    ["score"] = row.kept.score.ToString("F2", CultureInfo.InvariantCulture),
                    ["rank"] = (list.Count + 1).ToString(CultureInfo.InvariantCulture),
                });
            }
            JsonObject answer = Status(0);
            answer["rank_packet"] = list;
            return answer;
        }

        private IEnumerable<UserRecord> Friends(UserRecord user)
        {
            return users.Where(u => user.friends.Contains(u.fbId));
        }

        // The game's JSON may print a whole number as 3 or 3.0.
        private static int Int(JsonElement packet, string name)
        {
            return (int)packet.GetProperty(name).GetDouble();
        }

        private UserRecord User(JsonElement packet)
        {
            int userId = Int(packet, "userId");
            return users.Find(u => u.userId == userId);
        }
    }
}
