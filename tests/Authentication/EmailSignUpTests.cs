using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Xunit;
using ApiServer = GameServer.ApiServer;

namespace Tests.Authentication
{
    /// <summary>
    /// Signing up by email as the Player runs the game (in a process of its own, the start fills the game's
    /// process-wide providers) against the game server stand-in: the server answers the log-in of a new email
    /// with an error, the authentication screen offers to create the account, and the new player lands home.
    /// </summary>
    public class EmailSignUpTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N"));
        private readonly ApiServer server = new ApiServer(FreePort());

        public EmailSignUpTests()
        {
            server.Start();
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "playerprefs.json"),
                "{\"api_environment\":\"" + server.ApiAddress + "\",\"rc_microservices_first_app_start\":\"1\"}");
        }

        [Fact]
        public void ANewEmailIsOfferedAnAccountAndTheNewPlayerLandsHomeWithTheName()
        {
            var screen = Run("frames 60", "wait",
                "click Canvas/LandingScreen(Clone)/emailLogInButton", "frames 10",
                "type Canvas/AuthenticationScreen(Clone)/emailInput ann@example.com",
                "click Canvas/AuthenticationScreen(Clone)/continueButton", "wait", "frames 10", "list",
                "click Canvas/ModalWidget(Clone)/okButton", "wait", "frames 30", "list");

            var offer = screen.IndexOf("Canvas/ModalWidget(Clone)/title \"TID_create_new_account\"", StringComparison.Ordinal);
            var home = screen.IndexOf("userLevelWidget/userName \"@ann\"", StringComparison.Ordinal);
            Assert.True(offer >= 0, screen);
            Assert.True(home > offer, screen);
            Assert.DoesNotContain("TID_unknown_error", screen);
        }

        private string Run(params string[] commands)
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
            using (var player = Process.Start(start))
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

        public void Dispose()
        {
            server.Dispose();
            if (Directory.Exists(folder))
            {
                Directory.Delete(folder, true);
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
