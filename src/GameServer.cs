using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's link to its server. The base URL is a setting: Resources/Settings/GameServer.json,
/// overridden by the PlayerPrefs key BaseURLKey. Requests are queued in the CommandsManager and
/// sent on FlushQueue; their answers arrive while this component updates.
/// </summary>
public class GameServer : MonoBehaviorSingleton<GameServer>
{
    public const string BaseURLKey = "GameServerBaseURL";
    const string SettingsPath = "Settings/GameServer";

    [Serializable]
    class Settings
    {
        public string baseURL;
    }

    [Serializable]
    class MasterListVersionList
    {
        public List<MasterListVersionData> versions;
    }

    /// <summary>
    /// A request with its op, its argument chunk and a callback that gets the raw answer.
    /// </summary>
    class Command : BLCommand
    {
        Action<bool, string> onResponse;

        public Command(string op, string chunk, Action<bool, string> onResponse)
        {
            cmdName = op;
            cmdChunk = chunk;
            this.onResponse = onResponse;
        }

        protected override void CommandResponse(bool res, string data, float responseTime)
        {
            if (onResponse != null)
                onResponse(res, data);
        }
    }

    /// <summary>
    /// When set, the catalogs are downloaded even when the local copies are up to date.
    /// </summary>
    public bool alwaysDownloadFromServer;

    string defaultBaseURL;

    public string GetBaseURL()
    {
        if (defaultBaseURL == null)
        {
            defaultBaseURL = "http://127.0.0.1:8642";
            TextAsset asset = Resources.Load<TextAsset>(SettingsPath);
            if (asset != null)
            {
                Settings settings = JsonUtility.FromJson<Settings>(asset.text);
                if (settings != null && !string.IsNullOrEmpty(settings.baseURL))
                    defaultBaseURL = settings.baseURL;
            }
        }
        return PlayerPrefs.GetString(BaseURLKey, defaultBaseURL).TrimEnd('/');
    }

    /// <summary>
    /// Asks the server for the version of each catalog, keyed by catalog name. On failure the
    /// callback gets false and an empty dictionary.
    /// </summary>
    public void ReadMasterListVersions(Action<bool, Dictionary<string, MasterListVersionData>> callback)
    {
        Singleton<CommandsManager>.Instance.Add(new Command("getmasterlistversions", string.Empty, delegate(bool res, string data)
        {
            Dictionary<string, MasterListVersionData> versions = new Dictionary<string, MasterListVersionData>();
            if (res)
            {
                MasterListVersionList list = JsonUtility.FromJson<MasterListVersionList>(data.DecodeFrom64());
                if (list != null && list.versions != null)
                {
                    foreach (MasterListVersionData v in list.versions)
                        versions[v.name] = v;
                }
            }
            else
            {
                Debug.LogFormat("ReadMasterListVersions failed: {0}", data);
            }
            if (callback != null)
                callback(res, versions);
        }));
        FlushQueue(false);
    }

    /// <summary>
    /// Asks the server for the saved data of the user linked to this social account.
    /// </summary>
    public void GetRemoteUserData(Action<bool, RemoteUserDataResponse> callback, string socialId, SocialPlatformType socialPlatformType)
    {
        string chunk = string.Format("{0}.{1}.{2}", PlayerEditorMenu.CurrentPlayersVersion, socialId.EncodeTo64(), (int)socialPlatformType);
        Request("getremoteuserdata", chunk, callback);
    }

    /// <summary>
    /// Asks the server for count leaderboard rows from rank fromRank on.
    /// </summary>
    public void GetLeaderboard(int fromRank, int count, Action<bool, UserInfoResponse> callback)
    {
        Request("getleaderboard", string.Format("{0}.{1}", fromRank, count), callback);
    }

    /// <summary>
    /// Sends op with its argument chunk; the callback gets the answer's Base64 JSON as a T (null on
    /// failure).
    /// </summary>
    void Request<T>(string op, string chunk, Action<bool, T> callback) where T : class
    {
        Singleton<CommandsManager>.Instance.Add(new Command(op, chunk, delegate(bool res, string data)
        {
            T response = null;
            if (res)
                response = JsonUtility.FromJson<T>(data.DecodeFrom64());
            if (callback != null)
                callback(res, response);
        }));
        FlushQueue(false);
    }

    /// <summary>
    /// Sends the queued requests. Without force nothing is sent while the device has no network;
    /// the requests stay queued for a later flush.
    /// </summary>
    public void FlushQueue(bool force)
    {
        if (!force && Application.internetReachability == NetworkReachability.NotReachable)
            return;
        Singleton<CommandsManager>.Instance.Flush();
    }

    void Update()
    {
        Singleton<CommandsManager>.Instance.Update();
    }
}
