using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using ApiServer = GameServer.ApiServer;
using static Tests.Helpers;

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

        /// <summary>The game server the runs reach, whose state a test reads.</summary>
        public ApiServer Server => server;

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

        /// <summary>The Remote Config values the Player's fetch brings (a JSON object of keys and values), or null for none.</summary>
        public string RemoteSettings { get; set; }

        /// <summary>Types the commands into a Player, then quits it, and gives back what it printed.</summary>
        public string Run(params string[] commands) => Run(Launch(), commands);

        /// <summary>Types the commands into the started Player, then quits it, and gives back what it printed.</summary>
        internal static string Run(Process started, params string[] commands)
        {
            using (var player = started)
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

        /// <summary>A Player kept running, for a run that picks what to touch from what it has seen.</summary>
        public RunningPlayer Start()
        {
            return new RunningPlayer(Launch());
        }

        private Process Launch()
        {
            var start = PlayerStart(folder);
            start.Environment["UNITY_APP_VERSION"] = "1.0.0-RC1";
            if (RemoteSettings != null)
            {
                start.Environment["UNITY_REMOTE_CONFIG"] = Path.Combine(folder, "remote-config.json");
                File.WriteAllText(start.Environment["UNITY_REMOTE_CONFIG"], RemoteSettings);
            }
            return Process.Start(start);
        }

        /// <summary>The Player in a process of its own (the start fills the game's process-wide providers), its PlayerPrefs and data in FOLDER.</summary>
        internal static ProcessStartInfo PlayerStart(string folder)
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
            return start;
        }

        public void Dispose()
        {
            server.Dispose();
            if (Directory.Exists(folder))
            {
                Directory.Delete(folder, true);
            }
        }
    }

    /// <summary>A running Player: each Type gives back what that batch of commands printed; Dispose quits it.</summary>
    internal sealed class RunningPlayer : IDisposable
    {
        private readonly Process player;
        private readonly Task<string> errors;
        private int batches;

        public RunningPlayer(Process player)
        {
            this.player = player;
            errors = player.StandardError.ReadToEndAsync();
        }

        public string Type(params string[] commands)
        {
            // The Player answers a line it does not know with "unknown command: LINE": a numbered one ends the batch.
            var end = "end-of-batch-" + ++batches;
            foreach (var command in commands)
            {
                player.StandardInput.WriteLine(command);
            }
            player.StandardInput.WriteLine(end);
            var printed = new StringBuilder();
            string line;
            while ((line = player.StandardOutput.ReadLine()) != null && !line.StartsWith("unknown command: " + end, StringComparison.Ordinal))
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
            errors.Wait();
            player.Dispose();
        }
    }
}
