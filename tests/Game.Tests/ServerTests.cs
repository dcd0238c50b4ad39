using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using GameServerStandIn;
using UnityEngine;
using Xunit;

public class ServerTests
{
    static void UseServer(string baseURL)
    {
        // Reset comes first because it empties PlayerPrefs, so the base URL set afterwards
        // survives; the released CommandsManager is rebuilt on its next use rather than carrying
        // the previous test's state.
        EngineHost.Reset();
        Singleton<CommandsManager>.Release();
        PlayerPrefs.SetString(GameServer.BaseURLKey, baseURL);
    }

    [Fact]
    public void AddedPlayerComesBackFromTheServer()
    {
        using (StandInServer server = new StandInServer(TestSupport.FreePort(), new ServerState()))
        {
            server.Start();
            UseServer(server.BaseURL);
            BlackLord blackLord = MonoBehaviorSingleton<BlackLord>.Instance;

            bool? added = null;
            blackLord.AddPlayer(new PlayerAppearance { pid = "p_test", hairNum = 7, isGoalKeeper = true }, (res, data) => added = res);
            TestSupport.RunFramesUntil(() => added != null);
            Assert.True(added);

            bool? got = null;
            PlayerAppearance back = null;
            blackLord.GetPlayerData("p_test", (res, pd) => { got = res; back = pd; });
            TestSupport.RunFramesUntil(() => got != null);
            Assert.True(got);
            Assert.Equal("p_test", back.pid);
            Assert.Equal(7, back.hairNum);
            Assert.True(back.isGoalKeeper);
        }
    }

    [Fact]
    public void ErrAnswerReachesTheCallbackAsFailure()
    {
        using (StandInServer server = new StandInServer(TestSupport.FreePort(), new ServerState()))
        {
            server.Start();
            UseServer(server.BaseURL);

            bool? removed = null;
            // A fresh ServerState holds no player named nobody, so the server's error answer must
            // reach the callback as false.
            MonoBehaviorSingleton<BlackLord>.Instance.RemovePlayer("nobody", (res, data) => removed = res);
            TestSupport.RunFramesUntil(() => removed != null);
            Assert.False(removed);
        }
    }

    [Fact]
    public void TimeoutReachesTheCallbackAsFailure()
    {
        // A server that takes the connection and never answers.
        TcpListener silent = new TcpListener(IPAddress.Loopback, 0);
        // Port 0 lets the system pick a free port, and nothing ever accepts or answers on it, so
        // only the client's timeout can end the request.
        silent.Start();
        // TimeOut is a static shared by every test, so it is saved here and restored in finally;
        // it is lowered to one second only after UseServer, which keeps the wait short.
        float timeOut = BLCommand.TimeOut;
        try
        {
            UseServer("http://127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port);
            BLCommand.TimeOut = 1f;

            bool? added = null;
            MonoBehaviorSingleton<BlackLord>.Instance.AddPlayer(new PlayerAppearance { pid = "p_late" }, (res, data) => added = res);
            TestSupport.RunFramesUntil(() => added != null);
            Assert.False(added);
        }
        finally
        {
            BLCommand.TimeOut = timeOut;
            silent.Stop();
        }
    }

    [Fact]
    public void WithTheServerDownMasterListVersionsFailSoTheLoaderReadsLocalData()
    {
        UseServer("http://127.0.0.1:" + TestSupport.FreePort());

        bool? res = null;
        Dictionary<string, MasterListVersionData> versions = null;
        MonoBehaviorSingleton<GameServer>.Instance.ReadMasterListVersions((ok, v) => { res = ok; versions = v; });
        TestSupport.RunFramesUntil(() => res != null);

        Assert.False(res);
        Assert.Empty(versions);
    }
}
