// Part of the game server stand-in: the state it answers from (player and emblem catalogs per
// version, gift codes, startup gifts, remote users, leaderboard, catalog versions).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
    public class ServerState
    {
        // catalog version -> id -> JSON of the entry
        public Dictionary<int, SortedDictionary<string, string>> Players = new Dictionary<int, SortedDictionary<string, string>>();
        public Dictionary<int, SortedDictionary<string, string>> Emblems = new Dictionary<int, SortedDictionary<string, string>>();
        public List<int> PlayerVersions = new List<int> { 1 };
        // gift code -> JSON of its PrizePacketDefinition; a code is redeemed once
        public Dictionary<string, string> GiftCodes = new Dictionary<string, string>();
        public HashSet<string> RedeemedGiftCodes = new HashSet<string>();
        // JSON objects of StartupGiftInfo
        public List<string> StartupGifts = new List<string>();
        // social id -> JSON of the user's saved data
        public Dictionary<string, string> RemoteUsers = new Dictionary<string, string>();
        // JSON objects of UserInfo, in rank order
        public List<string> Leaderboard = new List<string>();
        public SortedDictionary<string, int> MasterListVersions = new SortedDictionary<string, int>();

        string file;

        public static ServerState Load(string stateFile, string masterListsDir)
        {
            ServerState state = new ServerState();
            state.file = stateFile;
            if (stateFile != null && File.Exists(stateFile))
            {
                JsonObject root = JsonNode.Parse(File.ReadAllText(stateFile)).AsObject();
                ReadCatalog(root["players"], state.Players);
                ReadCatalog(root["emblems"], state.Emblems);
                if (root["playerVersions"] is JsonArray pv)
                {
                    state.PlayerVersions.Clear();
                    foreach (JsonNode v in pv) state.PlayerVersions.Add((int)v);
                }
                if (root["giftCodes"] is JsonObject gc)
                    foreach (var kv in gc) state.GiftCodes[kv.Key] = kv.Value.ToJsonString();
                if (root["redeemedGiftCodes"] is JsonArray rg)
                    foreach (JsonNode v in rg) state.RedeemedGiftCodes.Add((string)v);
                if (root["startupGifts"] is JsonArray sg)
                    foreach (JsonNode v in sg) state.StartupGifts.Add(v.ToJsonString());
                if (root["remoteUsers"] is JsonObject ru)
                    foreach (var kv in ru) state.RemoteUsers[kv.Key] = kv.Value.ToJsonString();
                if (root["leaderboard"] is JsonArray lb)
                    foreach (JsonNode v in lb) state.Leaderboard.Add(v.ToJsonString());
                if (root["masterListVersions"] is JsonObject mv)
                    foreach (var kv in mv) state.MasterListVersions[kv.Key] = (int)kv.Value;
            }
            if (masterListsDir != null && Directory.Exists(masterListsDir))
            {
                foreach (string path in Directory.GetFiles(masterListsDir, "*.json"))
                {
                    string name = Path.GetFileNameWithoutExtension(path);
                    if (!state.MasterListVersions.ContainsKey(name))
                        state.MasterListVersions[name] = 1;
                }
            }
            return state;
        }

        static void ReadCatalog(JsonNode node, Dictionary<int, SortedDictionary<string, string>> catalog)
        {
            if (!(node is JsonObject versions)) return;
            foreach (var ver in versions)
            {
                SortedDictionary<string, string> entries = new SortedDictionary<string, string>();
                foreach (var entry in ver.Value.AsObject())
                    entries[entry.Key] = entry.Value.ToJsonString();
                catalog[int.Parse(ver.Key)] = entries;
            }
        }

        static JsonObject WriteCatalog(Dictionary<int, SortedDictionary<string, string>> catalog)
        {
            JsonObject versions = new JsonObject();
            foreach (var ver in catalog)
            {
                JsonObject entries = new JsonObject();
                foreach (var entry in ver.Value)
                    entries[entry.Key] = JsonNode.Parse(entry.Value);
                versions[ver.Key.ToString()] = entries;
            }
            return versions;
        }

        public SortedDictionary<string, string> Catalog(Dictionary<int, SortedDictionary<string, string>> catalog, int version)
        {
            SortedDictionary<string, string> entries;
            if (!catalog.TryGetValue(version, out entries))
            {
                entries = new SortedDictionary<string, string>();
                catalog[version] = entries;
            }
            return entries;
        }

        /// <summary>Writes the state back to its file, when it has one.</summary>
        public void Save()
        {
            if (file == null) return;
            JsonObject root = new JsonObject();
            root["players"] = WriteCatalog(Players);
            root["emblems"] = WriteCatalog(Emblems);
            JsonArray pv = new JsonArray();
            foreach (int v in PlayerVersions) pv.Add(v);
            root["playerVersions"] = pv;
            JsonObject gc = new JsonObject();
            foreach (var kv in GiftCodes) gc[kv.Key] = JsonNode.Parse(kv.Value);
            root["giftCodes"] = gc;
            JsonArray rg = new JsonArray();
            foreach (string c in RedeemedGiftCodes) rg.Add(c);
            root["redeemedGiftCodes"] = rg;
            JsonArray sg = new JsonArray();
            foreach (string g in StartupGifts) sg.Add(JsonNode.Parse(g));
            root["startupGifts"] = sg;
            JsonObject ru = new JsonObject();
            foreach (var kv in RemoteUsers) ru[kv.Key] = JsonNode.Parse(kv.Value);
            root["remoteUsers"] = ru;
            JsonArray lb = new JsonArray();
            foreach (string u in Leaderboard) lb.Add(JsonNode.Parse(u));
            root["leaderboard"] = lb;
            JsonObject mv = new JsonObject();
            foreach (var kv in MasterListVersions) mv[kv.Key] = kv.Value;
            root["masterListVersions"] = mv;
            File.WriteAllText(file, root.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
        }
    }
}
