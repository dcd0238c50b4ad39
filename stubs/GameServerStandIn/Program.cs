// Stands in for the game's server: a console program on 127.0.0.1 that answers the form commands
// the client posts to <base>/playercatalog ("op" and "dt" fields) in the [res]...[/res] /
// [err]...[/err] framing, from state it keeps in memory (optionally loaded from and saved to a
// JSON file).
//
// Usage: GameServerStandIn [--port N] [--state FILE] [--masterlists DIR]
//   port: --port, else $GAME_SERVER_PORT, else 8642 (the client's default setting).
//   state: seeds players, emblems, gift codes, startup gifts and remote users; saved back on change.
//   masterlists: each DIR/<name>.json is announced as catalog <name>, version 1.
using System;

namespace GameServerStandIn
{
    public static class Program
    {
        public const int DefaultPort = 8642;

        public static int Main(string[] args)
        {
            int port = DefaultPort;
            string envPort = Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
            if (!string.IsNullOrEmpty(envPort))
                port = int.Parse(envPort);
            string stateFile = null;
            string masterListsDir = null;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--port": port = int.Parse(args[i + 1]); break;
                    case "--state": stateFile = args[i + 1]; break;
                    case "--masterlists": masterListsDir = args[i + 1]; break;
                    default:
                        Console.Error.WriteLine("Usage: GameServerStandIn [--port N] [--state FILE] [--masterlists DIR]");
                        return 2;
                }
            }

            ServerState state = ServerState.Load(stateFile, masterListsDir);
            using (StandInServer server = new StandInServer(port, state))
            {
                server.Start();
                Console.WriteLine("Game server stand-in listening on {0}", server.BaseURL);
                Console.WriteLine("Press Ctrl+C to stop.");
                System.Threading.ManualResetEvent stop = new System.Threading.ManualResetEvent(false);
                Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
                stop.WaitOne();
            }
            return 0;
        }
    }
}
