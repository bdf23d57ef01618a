using System;
using Tests.Authentication;
using Xunit;

namespace Tests.Economy
{
    /// <summary>
    /// The home's mission widget (the missions module as the start wires it), as the Player runs the game against the
    /// game server stand-in: a task done is collected from the missions screen, whose claim is paid in crowns and starts
    /// the next task, which the screen shows once its collect animation ends; a mission past its time is dismissed from
    /// the timed-up popup.
    /// </summary>
    public class MissionTests : IDisposable
    {
        private const string Widget = "Canvas/HomeScreen(Clone)/missionButtonWidget/missionButtons0";
        private readonly PlayerAgainstGameServer game = new PlayerAgainstGameServer();

        [Fact]
        public void ADoneTaskIsCollectedAndPaidInCrowns()
        {
            game.Run(PlayerAgainstGameServer.SignUp("mia"));
            var player = game.Server.Store.FindByEmail("mia@example.com");
            player.MissionStatus = "PENDING_COLLECT";
            player.MissionStarted = DateTime.UtcNow;
            player.MissionProgress = 5;

            var screen = game.Run("frames 60", "wait", "frames 30", "click " + Widget, "wait", "frames 60", "wait", "frames 60", "list");

            Assert.Equal(1, player.MissionTask);
            Assert.Equal("IN_PROGRESS", player.MissionStatus);
            Assert.Equal(20, player.Amount("crown"));
            Assert.Contains("Canvas/MissionsScreen(Clone)/taskContainer/defaultTaskPrefab(Clone)#2/progressContainer/progressText \"0/3\"", screen);
        }

        [Fact]
        public void AMissionPastItsTimeIsDismissed()
        {
            game.Run(PlayerAgainstGameServer.SignUp("max"));
            var player = game.Server.Store.FindByEmail("max@example.com");
            player.MissionStatus = "IN_PROGRESS";
            player.MissionStarted = DateTime.UtcNow.AddDays(-2);

            var screen = game.Run("frames 60", "wait", "frames 60", "list", "click Canvas/MissionTimeOutPopup(Clone)/okButton", "wait", "frames 30");

            Assert.Contains("Canvas/MissionTimeOutPopup(Clone)/okButton [button]", screen);
            Assert.Equal("DISMISSED", player.MissionStatus);
        }

        public void Dispose()
        {
            game.Dispose();
        }
    }
}
