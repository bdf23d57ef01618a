using System;
using System.Diagnostics;
using System.IO;
using Tests.Authentication;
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
            Directory.CreateDirectory(folder);

            var screen = PlayerAgainstGameServer.Run(Process.Start(PlayerAgainstGameServer.PlayerStart(folder)), "seconds 10", "list");

            Assert.Contains("Canvas/LandingScreen(Clone)/emailLogInButton [button]", screen);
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
