/*
 * Starts the PlayerEditor and TeamEditor scenes through Program.Main, with the command scripts of
 * StartTests.Example fed on standard input. Before each start, Run resets the engine, the commands
 * singleton, the clipboard and the server base URL stored in PlayerPrefs. The player test points
 * the editor at a StandInServer on a free port and inspects that server's catalog afterwards. The
 * team test reads the exported row back off the clipboard.
 */
using System;
using System.IO;
using GameServerStandIn;
using UnityEngine;
using Xunit;

public class EditorTests
{
    [Fact]
    public void PlayerEditorSavesListsLoadsAndRemovesPlayersOnTheServer()
    {
        // Held outside the server so that its catalog can still be read once the script has run.
        ServerState state = new ServerState();
        using (StandInServer server = new StandInServer(TestSupport.FreePort(), state))
        {
            server.Start();
            Run("PlayerEditor", "playerEditor.txt", server.BaseURL);

            // p2 was removed; the missing player's fetch failed and cleared the editor.
            Assert.Equal(new[] { "p1" }, state.Catalog(state.Players, PlayerEditorMenu.CurrentPlayersVersion).Keys);
            Assert.Contains("\"pid\":\"p1\"", state.Catalog(state.Players, PlayerEditorMenu.CurrentPlayersVersion)["p1"]);
            Assert.Equal("", PlayerEditor.Instance.playerId.text);
            Assert.Equal("0", PlayerEditor.Instance.hairNum.text);
        }
    }

    [Fact]
    public void TeamEditorExportsTheTeamWithItsNewKitAndPlayer()
    {
        // No server is started for this test; Run still writes a base URL before the scene starts.
        Run("TeamEditor", "teamEditor.txt", "http://127.0.0.1:1");

        // The export is one tab-separated row; the fields checked are the id, the player list, a
        // count, and two colours.
        string[] row = GUIUtility.systemCopyBuffer.Split('\t');
        Assert.Equal("rival_01", row[0]);
        Assert.StartsWith("defender_02;defender_02;", row[3]);
        Assert.Equal("2", row[7]);
        Assert.Equal(ColorEx.ConvertFromColor(Color.red).ToString(), row[8]);
        Assert.Equal(ColorEx.ConvertFromColor(Color.cyan).ToString(), row[13]);
    }

    static void Run(string scene, string commands, string baseURL)
    {
        EngineHost.Reset();
        // Released so that this run gets a new commands manager rather than one left over from an
        // earlier scene run.
        Singleton<CommandsManager>.Release();
        // Cleared so that a row left by another test cannot satisfy the assertions.
        GUIUtility.systemCopyBuffer = "";
        PlayerPrefs.SetString(GameServer.BaseURLKey, baseURL);
        // Standard input is replaced before Main starts, since the commands are read from it.
        Console.SetIn(new StringReader(StartTests.Example(commands)));
        Program.Main(scene);
    }
}
