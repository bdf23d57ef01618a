// Stands in for the game's HTTP API server: starts the in-memory server on 127.0.0.1 at the port
// given as the first argument and runs until Ctrl+C.
using System;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port;
            if (args.Length < 1 || !int.TryParse(args[0], out port))
            {
                Console.Error.WriteLine("usage: dotnet run --project stubs/GameServer -- PORT");
                return 2;
            }

            using (var server = new ApiServer(port))
            {
                server.Start();
                Console.WriteLine("Game server stand-in on " + server.Root + " (API address " + server.ApiAddress + ")");
                Console.WriteLine("Point an RC build (UNITY_APP_VERSION with RC) at it with these keys in the playerprefs.json of " +
                                  "the folder UNITY_PLAYERPREFS_PATH names: {\"api_environment\":\"" + server.ApiAddress +
                                  "\",\"rc_microservices_first_app_start\":\"1\"}");
                var stop = new ManualResetEvent(false);
                Console.CancelKeyPress += (sender, e) =>
                {
                    e.Cancel = true;
                    stop.Set();
                };
                stop.WaitOne();
            }
            return 0;
        }
    }
}
