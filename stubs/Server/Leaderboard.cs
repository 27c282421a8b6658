// Stand-in for the game's leaderboard server: keeps each player's name, level and best score per song in
// memory and answers login, updateUserData and getEachSongRanking in the shapes of LeaderBoardRequest's classes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace Server
{
    public class Leaderboard
    {
        private const int SongNotExist = -400;
        // Players listed above and below the caller in a song ranking.
        private const int Around = 5;

        private class SongScore
        {
            public int score;
            public int star;
            public int crown;
            public int isFavorite;
            public long order;    // when the best score was reached: earlier ranks first on a tie
        }

        private class Player
        {
            public string fbID;
            public string fbName;
            public string deviceID;
            public int level;
            public int isVip;
            public int updatedIndex;
            public DateTime createdAt;
            public DateTime updatedAt;
            public Dictionary<int, SongScore> songs = new Dictionary<int, SongScore>();
        }

        private readonly Dictionary<string, Player> players = new Dictionary<string, Player>();
        private long counter;

        // login and updateUserData: body {"data":{"userData":{"unchanged":{..},"changed":{..},"songData":{"id":{..}}}}}.
        public JsonNode Sync(JsonNode body)
        {
            JsonNode userData = Data(body)["userData"];
            JsonNode unchanged = userData["unchanged"];
            JsonNode changed = userData["changed"];
            lock (players)
            {
                string fbID = Str(unchanged, "fbID");
                string deviceID = Str(unchanged, "deviceID");
                string key = string.IsNullOrEmpty(fbID) ? deviceID : fbID;
                DateTime now = DateTime.UtcNow;
                Player player;
                bool isNew = !players.TryGetValue(key, out player);
                if (isNew)
                {
                    player = new Player { fbID = fbID, createdAt = now };
                    players[key] = player;
                }
                if (!string.IsNullOrEmpty(Str(unchanged, "fbName")))
                {
                    player.fbName = Str(unchanged, "fbName");
                }
                player.deviceID = deviceID;
                player.level = Int(changed, "level");
                player.isVip = Int(changed, "isVip");
                player.updatedIndex = Math.Max(player.updatedIndex, Int(changed, "updatedIndex")) + 1;
                player.updatedAt = now;

                JsonObject songData = userData["songData"] as JsonObject;
                if (songData != null)
                {
                    foreach (KeyValuePair<string, JsonNode> entry in songData)
                    {
                        int id = entry.Value["id"] != null ? Int(entry.Value, "id") : int.Parse(entry.Key);
                        SongScore song;
                        if (!player.songs.TryGetValue(id, out song))
                        {
                            song = new SongScore { score = -1 };
                            player.songs[id] = song;
                        }
                        song.star = Math.Max(song.star, Int(entry.Value, "star"));
                        song.crown = Math.Max(song.crown, Int(entry.Value, "crown"));
                        song.isFavorite = Int(entry.Value, "isFavorite");
                        if (Int(entry.Value, "score") > song.score)
                        {
                            song.score = Int(entry.Value, "score");
                            song.order = ++counter;
                        }
                    }
                }
                return LoginResponse(player, isNew);
            }
        }

        // getEachSongRanking: body {"data":{"fbID","score","songID","level","fbName"}}.
        public JsonNode Ranking(JsonNode body)
        {
            JsonNode data = Data(body);
            string fbID = Str(data, "fbID");
            int songID = Int(data, "songID");
            lock (players)
            {
                List<Player> ranked = players.Values.Where(p => p.songs.ContainsKey(songID))
                    .OrderByDescending(p => p.songs[songID].score)
                    .ThenBy(p => p.songs[songID].order)
                    .ToList();
                int me = ranked.FindIndex(p => p.fbID == fbID);

                JsonArray up = new JsonArray();
                JsonArray down = new JsonArray();
                if (me >= 0)
                {
                    // Up: nearest first (the game walks it from its end); down: the caller, then those below.
                    for (int i = me - 1; i >= Math.Max(0, me - Around); i--)
                    {
                        up.Add(User(ranked[i], songID, i + 1));
                    }
                    for (int i = me; i <= Math.Min(ranked.Count - 1, me + Around); i++)
                    {
                        down.Add(User(ranked[i], songID, i + 1));
                    }
                }
                return new JsonObject
                {
                    ["resultCode"] = me >= 0 ? 200 : SongNotExist,
                    ["serverTime"] = ServerTime(),
                    ["dataReturn"] = new JsonObject { ["listUsersUp"] = up, ["listUsersDown"] = down },
                    ["indexMe"] = me + 1
                };
            }
        }

        private JsonObject LoginResponse(Player player, bool isNew)
        {
            JsonObject songData = new JsonObject();
            foreach (KeyValuePair<int, SongScore> entry in player.songs)
            {
                songData[entry.Key.ToString()] = new JsonObject
                {
                    ["crown"] = entry.Value.crown,
                    ["score"] = entry.Value.score,
                    ["star"] = entry.Value.star,
                    ["id"] = entry.Key,
                    ["isFavorite"] = entry.Value.isFavorite
                };
            }
            return new JsonObject
            {
                ["resultCode"] = 200,
                ["serverTime"] = ServerTime(),
                ["dataReturn"] = new JsonObject
                {
                    ["isNew"] = isNew,
                    ["data"] = new JsonObject
                    {
                        ["unchanged"] = new JsonObject
                        {
                            ["deviceID"] = player.deviceID,
                            ["fbID"] = player.fbID,
                            ["fbName"] = player.fbName
                        },
                        ["systemInfo"] = new JsonObject
                        {
                            ["updatedAt"] = player.updatedAt,
                            ["createdAt"] = player.createdAt
                        },
                        ["syncLocalData"] = new JsonObject(),
                        ["changed"] = new JsonObject
                        {
                            ["updatedIndex"] = player.updatedIndex,
                            ["level"] = player.level,
                            ["totalRanking"] = TotalRanking(player),
                            ["totalStar"] = player.songs.Values.Sum(s => s.star),
                            ["totalCrown"] = player.songs.Values.Sum(s => s.crown),
                            ["isVip"] = player.isVip
                        },
                        ["songData"] = songData
                    }
                }
            };
        }

        // Rank (from 1) by the sum of best scores over all songs.
        private int TotalRanking(Player player)
        {
            long total = Total(player);
            return players.Values.Count(p => Total(p) > total) + 1;
        }

        private static long Total(Player player)
        {
            return player.songs.Values.Sum(s => (long)Math.Max(0, s.score));
        }

        private static JsonObject User(Player player, int songID, int index)
        {
            return new JsonObject
            {
                ["score"] = player.songs[songID].score,
                ["isVip"] = player.isVip,
                ["fbID"] = player.fbID,
                ["level"] = player.level,
                ["fbName"] = player.fbName,
                ["index"] = index
            };
        }

        // The game wraps each payload in {"data": ...}.
        private static JsonNode Data(JsonNode body)
        {
            return body["data"] ?? body;
        }

        private static string Str(JsonNode node, string name)
        {
            JsonNode value = node == null ? null : node[name];
            return value == null ? null : value.ToString();
        }

        private static int Int(JsonNode node, string name)
        {
            JsonNode value = node == null ? null : node[name];
            return value == null ? 0 : int.Parse(value.ToString());
        }

        private static long ServerTime()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        }
    }
}
