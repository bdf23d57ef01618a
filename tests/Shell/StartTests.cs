using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Tests.Shell
{
    /// <summary>
    /// The start as the Player runs it, in a process of its own (the start fills the game's process-wide
    /// providers): a player never logged in on this device ends on the landing screen.
    /// </summary>
    public class StartTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N"));

        [Fact]
        public void ANewPlayerReachesTheLandingScreen()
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
            Directory.CreateDirectory(folder);

            using (var player = Process.Start(start))
            {
                var errors = player.StandardError.ReadToEndAsync();
                player.StandardInput.WriteLine("seconds 10");
                player.StandardInput.WriteLine("list");
                player.StandardInput.WriteLine("quit");
                var screen = player.StandardOutput.ReadToEnd();
                player.WaitForExit(60000);
                errors.Wait();

                Assert.Contains("Canvas/LandingScreen(Clone)/emailLogInButton [button]", screen);
            }
        }

        public void Dispose()
        {
            if (Directory.Exists(folder))
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
