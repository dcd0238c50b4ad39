// Part of the game server stand-in: the HTTP listener on 127.0.0.1 and the answer to each op the
// client sends (BLCommands.cs, BLCommand.cs, GameServer.cs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace GameServerStandIn
{
    public class StandInServer : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        readonly ServerState state;
        readonly Random random = new Random();

        public string BaseURL { get; private set; }

        public StandInServer(int port, ServerState state)
        {
            this.state = state;
            BaseURL = string.Format("http://127.0.0.1:{0}", port);
            listener.Prefixes.Add(BaseURL + "/");
        }

        public void Start()
        {
            listener.Start();
            Task.Run(Loop);
        }

        public void Dispose()
        {
            try { listener.Stop(); listener.Close(); } catch (ObjectDisposedException) { }
        }

        async Task Loop()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = await listener.GetContextAsync(); }
                catch (Exception) { return; }
                _ = Task.Run(() => Serve(ctx));
            }
        }

        void Serve(HttpListenerContext ctx)
        {
            string answer;
            try
            {
                Dictionary<string, string> form = ReadForm(ctx.Request);
                string op, dt;
                form.TryGetValue("op", out op);
                form.TryGetValue("dt", out dt);
                if (ctx.Request.Url.AbsolutePath.TrimEnd('/') != "/playercatalog")
                    answer = Err("unknown path " + ctx.Request.Url.AbsolutePath);
                else
                    lock (state) { answer = Answer(op ?? string.Empty, dt ?? string.Empty); }
            }
            catch (Exception e)
            {
                answer = Err(e.Message);
            }
            byte[] body = Encoding.ASCII.GetBytes(answer);
            ctx.Response.ContentType = "text/plain";
            ctx.Response.ContentLength64 = body.Length;
            ctx.Response.OutputStream.Write(body, 0, body.Length);
            ctx.Response.Close();
        }

        static string Res(string data) { return "[res]" + data + "[/res]"; }
        static string Res64(string text) { return Res(B64(text)); }
        // Error text goes out in Base64 too, since some commands decode every answer.
        static string Err(string text) { return "[err]" + B64(text) + "[/err]"; }
        static string B64(string text) { return Convert.ToBase64String(Encoding.UTF8.GetBytes(text)); }
        static string Un64(string text) { return Encoding.UTF8.GetString(Convert.FromBase64String(text)); }

        /// <summary>Answers one op; dt holds its '.'-separated arguments.</summary>
        public string Answer(string op, string dt)
        {
            string[] a = dt.Split('.');
            switch (op)
            {
                case "getplayerdata":
                {
                    string json;
                    if (!state.Catalog(state.Players, int.Parse(a[0])).TryGetValue(Un64(a[1]), out json))
                        return Err("player not found");
                    return Res64(json);
                }
                case "addplayer":
                    state.Catalog(state.Players, int.Parse(a[0]))[Un64(a[1])] = Un64(a[2]);
                    state.Save();
                    return Res("ok");
                case "remplayer":
                    if (!state.Catalog(state.Players, int.Parse(a[0])).Remove(a[1]))
                        return Err("player not found");
                    state.Save();
                    return Res("ok");
                case "getplayerlist":
                    return Res64(IdList(state.Catalog(state.Players, int.Parse(a[0])).Keys, "plist", "pid"));
                case "getallplayerdata":
                    return Res64(EntryList(state.Catalog(state.Players, int.Parse(a[0])).Values, "plist"));
                case "syncplayercatalog":
                    SyncCatalog(state.Players, int.Parse(a[0]), Un64(a[1]), "plist", "pid");
                    return Res("ok");
                case "getplayerversions":
                {
                    JsonArray versions = new JsonArray();
                    foreach (int v in state.PlayerVersions) versions.Add(v);
                    return Res64(new JsonObject { ["versions"] = versions }.ToJsonString());
                }
                case "addplayerversion":
                {
                    int next = 1;
                    foreach (int v in state.PlayerVersions) next = Math.Max(next, v + 1);
                    state.PlayerVersions.Add(next);
                    state.Save();
                    return Res64(next.ToString());
                }
                case "getemblem":
                {
                    string json;
                    if (!state.Catalog(state.Emblems, int.Parse(a[0])).TryGetValue(Un64(a[1]), out json))
                        return Err("emblem not found");
                    return Res64(json);
                }
                case "updateemblem":
                    state.Catalog(state.Emblems, int.Parse(a[0]))[Un64(a[1])] = Un64(a[2]);
                    state.Save();
                    return Res("ok");
                case "getemblemlist":
                    return Res64(IdList(state.Catalog(state.Emblems, int.Parse(a[0])).Keys, "plist", "eid"));
                case "getallemblemdata":
                    return Res64(EntryList(state.Catalog(state.Emblems, int.Parse(a[0])).Values, "elist"));
                case "syncemblemcatalog":
                    SyncCatalog(state.Emblems, int.Parse(a[0]), Un64(a[1]), "elist", "eid");
                    return Res("ok");
                case "getserverdate":
                    return Res(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
                case "openpack":
                {
                    // Arguments: catalog version, user id, pack type, pack id. The pack's players
                    // are drawn by the client from its catalogs; the server adds the currency.
                    int packType = int.Parse(a[2]);
                    JsonObject content = new JsonObject
                    {
                        ["totalSoftCurrency"] = random.Next(50, 151) * (packType + 1),
                        ["playerIdList"] = new JsonArray()
                    };
                    return Res64(content.ToJsonString());
                }
                case "redeemGiftCode":
                {
                    string code = Un64(a[1]);
                    string prizes;
                    if (!state.GiftCodes.TryGetValue(code, out prizes))
                        return Err("unknown gift code");
                    if (!state.RedeemedGiftCodes.Add(code))
                        return Err("gift code already redeemed");
                    state.Save();
                    return Res64(prizes);
                }
                case "checkForStartupGifts":
                {
                    JsonArray gifts = new JsonArray();
                    foreach (string g in state.StartupGifts) gifts.Add(JsonNode.Parse(g));
                    return Res64(new JsonObject { ["startupGiftsInfo"] = gifts }.ToJsonString());
                }
                case "getmasterlistversions":
                {
                    JsonArray versions = new JsonArray();
                    foreach (var kv in state.MasterListVersions)
                        versions.Add(new JsonObject { ["name"] = kv.Key, ["version"] = kv.Value });
                    return Res64(new JsonObject { ["versions"] = versions }.ToJsonString());
                }
                case "getremoteuserdata":
                {
                    // Arguments: catalog version, social id, social platform.
                    string json;
                    JsonNode userData = state.RemoteUsers.TryGetValue(Un64(a[1]), out json) ? JsonNode.Parse(json) : null;
                    return Res64(new JsonObject { ["userData"] = userData }.ToJsonString());
                }
                case "getleaderboard":
                {
                    // Arguments: first rank, number of ranks.
                    int from = a.Length > 0 && a[0] != "" ? int.Parse(a[0]) : 0;
                    int count = a.Length > 1 ? int.Parse(a[1]) : state.Leaderboard.Count;
                    JsonArray users = new JsonArray();
                    for (int i = from; i < state.Leaderboard.Count && i < from + count; i++)
                        users.Add(JsonNode.Parse(state.Leaderboard[i]));
                    JsonObject res = new JsonObject { ["status"] = 0, ["userList"] = new JsonObject { ["ulist"] = users } };
                    return Res64(res.ToJsonString());
                }
                default:
                    return Err("unknown op " + op);
            }
        }

        static string IdList(IEnumerable<string> ids, string listName, string idName)
        {
            JsonArray list = new JsonArray();
            foreach (string id in ids) list.Add(new JsonObject { [idName] = id });
            return new JsonObject { [listName] = list }.ToJsonString();
        }

        static string EntryList(IEnumerable<string> entries, string listName)
        {
            JsonArray list = new JsonArray();
            foreach (string e in entries) list.Add(JsonNode.Parse(e));
            return new JsonObject { [listName] = list }.ToJsonString();
        }

        /// <summary>
        /// Replaces a catalog version with the entries of the sent list (a wrapper object holding
        /// the list, or a bare array).
        /// </summary>
        void SyncCatalog(Dictionary<int, SortedDictionary<string, string>> catalog, int version, string json, string listName, string idName)
        {
            JsonNode root = JsonNode.Parse(json);
            JsonArray list = root as JsonArray ?? root[listName].AsArray();
            SortedDictionary<string, string> entries = new SortedDictionary<string, string>();
            foreach (JsonNode e in list)
                entries[(string)e[idName]] = e.ToJsonString();
            catalog[version] = entries;
            state.Save();
        }

        /// <summary>Reads the posted fields, url-encoded or multipart.</summary>
        static Dictionary<string, string> ReadForm(HttpListenerRequest request)
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            string body;
            using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
                body = reader.ReadToEnd();
            string contentType = request.ContentType ?? string.Empty;
            int b = contentType.IndexOf("boundary=", StringComparison.Ordinal);
            if (contentType.StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase) && b != -1)
            {
                string boundary = "--" + contentType.Substring(b + 9).Trim('"');
                foreach (string part in body.Split(boundary))
                {
                    int n = part.IndexOf("name=\"", StringComparison.Ordinal);
                    int sep = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
                    if (n == -1 || sep == -1) continue;
                    string name = part.Substring(n + 6, part.IndexOf('"', n + 6) - n - 6);
                    string value = part.Substring(sep + 4);
                    if (value.EndsWith("\r\n")) value = value.Substring(0, value.Length - 2);
                    form[name] = value;
                }
            }
            else
            {
                foreach (string pair in body.Split('&', StringSplitOptions.RemoveEmptyEntries))
                {
                    int eq = pair.IndexOf('=');
                    string name = WebUtility.UrlDecode(eq == -1 ? pair : pair.Substring(0, eq));
                    string value = eq == -1 ? string.Empty : WebUtility.UrlDecode(pair.Substring(eq + 1));
                    form[name] = value;
                }
            }
            return form;
        }
    }
}
