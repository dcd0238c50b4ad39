using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// What several tests share: a fresh engine with the shipped master lists read, painted art and a
/// colour comparison.
/// </summary>
static class TestSupport
{
    /// <summary>
    /// Empties the engine and PlayerPrefs, forgets the user, and reads every shipped master list.
    /// </summary>
    public static void FreshStart()
    {
        EngineHost.Reset();
        PlayerPrefs.DeleteAll();
        Singleton<UserDataManager>.Release();
        Singleton<LocalStorage>.Release();
        Singleton<ProgressManager>.Release();
        Singleton<RewardsDataManager>.Release();
        int n = 1;
        while (!ProjectConfigConstants.CheckMasterlistsDownload(n, new Dictionary<string, MasterListVersionData>(), true, null))
        {
            n++;
        }
    }

    /// <summary>
    /// Runs frames until done, at most max.
    /// </summary>
    public static void RunFramesUntil(System.Func<bool> done, int max = 3000)
    {
        for (int i = 0; i < max && !done(); i++)
            EngineHost.RunFrame();
    }

    // The stand-in's art is a blank placeholder, and Resources hands back the same object on
    // every load of a path, so a test paints the art it needs before the game reads it.
    public static void Paint(string path, int width, int height, System.Func<int, int, Color> pixel)
    {
        Texture2D tex = Resources.Load<Texture2D>(path);
        tex.Reinitialize(width, height);
        for (int y = 0; y < height; y++)
            for (int x = 0; x < width; x++)
                tex.SetPixel(x, y, pixel(x, y));
        tex.Apply();
    }

    /// <summary>
    /// A loopback port that nothing listens on, for a server stand-in or a silent listener.
    /// </summary>
    public static int FreePort()
    {
        System.Net.Sockets.TcpListener probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        probe.Start();
        int port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    public static void AssertColor(Color expected, Color actual)
    {
        Assert.True(Mathf.Abs(expected.r - actual.r) < 0.01f && Mathf.Abs(expected.g - actual.g) < 0.01f
            && Mathf.Abs(expected.b - actual.b) < 0.01f && Mathf.Abs(expected.a - actual.a) < 0.01f,
            "expected " + expected + " got " + actual);
    }
}
