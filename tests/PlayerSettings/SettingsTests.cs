/*
 * Drives the whole game through PlayerAgainstGameServer with a script of text commands (frames,
 * wait, click, type, back, list) and checks the "list" output, a text dump of scene controls with
 * their states. Each test first signs up a new player. Later Run calls on the same instance carry
 * on with that player, so one run can check what an earlier run left behind. Dispose releases the
 * game.
 */
using System;
using System.Linq;
using Tests.Authentication;
using Xunit;

namespace Tests.PlayerSettings
{
    /// <summary>
    /// The settings the player changes from the home screen's header (SettingsPresenter and its general page as the
    /// start wires them), as the Player runs the game against the game server stand-in: the music switch is kept on the
    /// device and the mail news switch on the server, so the next run's settings show both as left.
    /// </summary>
    public class SettingsTests : IDisposable
    {
        /// <summary>
        /// Path prefix of the settings popup; control paths are built by appending to it.
        /// </summary>
        private const string Settings = "Canvas/SettingsPopup(Clone)/";
        private const string OpenSettings = "click Canvas/HomeScreen(Clone)/headerContainer/UserHeader(Clone)/settingsButton";
        private readonly PlayerAgainstGameServer game = new PlayerAgainstGameServer();

        [Fact]
        public void MusicTurnedOffAndMailNewsTurnedOnAreShownSoTheNextTime()
        {
            game.Run(PlayerAgainstGameServer.SignUp("ann"));
            // This run lists the screen twice: once after opening settings, and once after the
            // clicks and closing.
            var first = game.Run("frames 60", "wait", OpenSettings, "wait", "frames 30", "list",
                "click " + Settings + "generalPage/music", "click " + Settings + "generalPage/mailNews",
                "click " + Settings + "closeButton", "wait", "frames 30", "list");
            var next = game.Run("frames 60", "wait", OpenSettings, "wait", "frames 30", "list");

            // The sound, music and vibration switches read "on" when the sound is off.
            Assert.Contains(Settings + "generalPage/music [toggle off]", first);
            // Assert.Contains needs only one of the two listings in first to hold the line.
            Assert.Contains(Settings + "generalPage/mailNews [toggle off]", first);
            // Across both listings the close button appears exactly once, so the listing taken
            // after closing no longer shows the popup.
            Assert.Equal(1, Count(first, Settings + "closeButton [button]"));
            Assert.Contains(Settings + "generalPage/music [toggle on]", next);
            Assert.Contains(Settings + "generalPage/mailNews [toggle on]", next);
            // The sound switch was never touched.
            Assert.Contains(Settings + "generalPage/sound [toggle off]", next);
        }

        [Fact]
        public void TheBackKeyClosesTheSettings()
        {
            game.Run(PlayerAgainstGameServer.SignUp("cid"));
            var screen = game.Run("frames 60", "wait", OpenSettings, "wait", "frames 30", "list", "back", "frames 30", "list");

            // Keeps the text from the last occurrence of "frame " on, which holds the listing
            // taken after back.
            var afterBack = screen.Substring(screen.LastIndexOf("frame ", StringComparison.Ordinal));
            Assert.Contains(Settings + "closeButton [button]", screen);
            // No settings path is left once back was pressed.
            Assert.DoesNotContain(Settings, afterBack);
            Assert.Contains("Canvas/HomeScreen(Clone)/createGameButton [button]", afterBack);
        }

        [Fact]
        public void TheSettingsOpenAgainAfterLoggingOutAndBackInWithThePasswordSet()
        {
            // Sets a password on the account page, confirms the modal, logs out, logs back in by
            // email and password, and reopens settings.
            var screen = game.Run(PlayerAgainstGameServer.SignUp("dee").Concat(new[]
            {
                OpenSettings, "wait", "frames 30", "click " + Settings + "generalPage/accountButton", "frames 10",
                "type " + Settings + "accountPage/newPassword secret12", "type " + Settings + "accountPage/repeatNewPassword secret12",
                "click " + Settings + "closeButton", "wait", "frames 30", "click Canvas/ModalWidget(Clone)/okButton", "wait",
                "frames 30", OpenSettings, "wait", "frames 30", "click " + Settings + "logoutButton", "wait", "frames 10",
                "click Canvas/ModalWidget(Clone)/okButton", "wait", "frames 30",
                "click Canvas/LandingScreen(Clone)/emailLogInButton", "frames 10",
                "type Canvas/AuthenticationScreen(Clone)/emailInput dee@example.com",
                "click Canvas/AuthenticationScreen(Clone)/continueButton", "wait", "frames 10",
                "type Canvas/AuthenticationScreen(Clone)/passwordInput secret12",
                "click Canvas/AuthenticationScreen(Clone)/logInButton", "wait", "frames 30", OpenSettings, "wait", "frames 30", "list"
            }).ToArray());

            // Only text after the log-in click counts, so earlier mentions of the settings popup
            // before logging out don't satisfy the asserts.
            var afterLogIn = screen.Substring(screen.LastIndexOf("clicked Canvas/AuthenticationScreen(Clone)/logInButton", StringComparison.Ordinal));
            Assert.Contains(Settings + "closeButton [button]", afterLogIn);
            // The account name is shown as "@" followed by the sign-up name.
            Assert.Contains(Settings + "generalPage/accountName \"@dee\"", afterLogIn);
        }

        private static int Count(string text, string part)
        {
            // Splitting gives one more piece than there are occurrences; for example, "a|b|c"
            // split on "|" gives 3 pieces, meaning 2 occurrences.
            return text.Split(new[] { part }, StringSplitOptions.None).Length - 1;
        }

        public void Dispose()
        {
            game.Dispose();
        }
    }
}
