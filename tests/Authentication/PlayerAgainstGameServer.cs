using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using ApiServer = GameServer.ApiServer;

namespace Tests.Authentication
{
    /// <summary>
    /// The Player run the way the README points it at the game server stand-in (an RC version and the api_environment
    /// setting), in a process of its own (the start fills the game's process-wide providers), its PlayerPrefs kept in a
    /// folder of the test's so a later run finds the player logged in.
    /// </summary>
    internal sealed class PlayerAgainstGameServer : IDisposable
    {
        /// <summary>The README's sign-up by email of a new NAME@example.com, ending on the home screen.</summary>
        public static string[] SignUp(string name) => new[]
        {
            "frames 60", "wait", "click Canvas/LandingScreen(Clone)/emailLogInButton", "frames 10",
            "type Canvas/AuthenticationScreen(Clone)/emailInput " + name + "@example.com",
            "click Canvas/AuthenticationScreen(Clone)/continueButton", "wait", "frames 10", "list",
            "click Canvas/ModalWidget(Clone)/okButton", "wait", "frames 30"
        };

        private readonly string folder = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N"));
        private readonly ApiServer server = new ApiServer(FreePort());

        public PlayerAgainstGameServer()
        {
            server.Start();
            NewDevice();
        }

        /// <summary>The next run is on a device the player never used: only the server's address is set.</summary>
        public void NewDevice()
        {
            if (Directory.Exists(folder))
            {
                Directory.Delete(folder, true);
            }
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "playerprefs.json"),
                "{\"api_environment\":\"" + server.ApiAddress + "\",\"rc_microservices_first_app_start\":\"1\"}");
        }

        /// <summary>Types the commands into a Player, then quits it, and gives back what it printed.</summary>
        public string Run(params string[] commands)
        {
            using (var player = Launch())
            {
                var errors = player.StandardError.ReadToEndAsync();
                foreach (var command in commands)
                {
                    player.StandardInput.WriteLine(command);
                }
                player.StandardInput.WriteLine("quit");
                var screen = player.StandardOutput.ReadToEnd();
                player.WaitForExit(60000);
                errors.Wait();
                return screen;
            }
        }

        /// <summary>A Player left running, so that what a step shows decides the next step's commands.</summary>
        public Session Start()
        {
            return new Session(Launch());
        }

        private Process Launch()
        {
            var start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Player.dll") + "\"")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false
            };
            start.Environment["UNITY_PLAYERPREFS_PATH"] = folder;
            start.Environment["UNITY_PERSISTENT_DATA_PATH"] = folder;
            start.Environment["UNITY_APP_VERSION"] = "1.0.0-RC1";
            return Process.Start(start);
        }

        public void Dispose()
        {
            server.Dispose();
            if (Directory.Exists(folder))
            {
                Directory.Delete(folder, true);
            }
        }

        internal sealed class Session : IDisposable
        {
            /// <summary>Typed after a step's commands: the Player answers it as an unknown command once the step is done.</summary>
            private const string EndOfStep = "end-of-step";

            private readonly Process player;

            public Session(Process player)
            {
                this.player = player;
                player.StandardError.ReadToEndAsync();
            }

            /// <summary>Types the commands and gives back what they printed.</summary>
            public string Step(params string[] commands)
            {
                foreach (var command in commands)
                {
                    player.StandardInput.WriteLine(command);
                }
                player.StandardInput.WriteLine(EndOfStep);
                var printed = new StringBuilder();
                string line;
                while ((line = player.StandardOutput.ReadLine()) != null && !line.Contains(EndOfStep))
                {
                    printed.AppendLine(line);
                }
                return printed.ToString();
            }

            public void Dispose()
            {
                player.StandardInput.WriteLine("quit");
                player.StandardOutput.ReadToEnd();
                player.WaitForExit(60000);
                player.Dispose();
            }
        }

        private static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint) probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }
    }
}
