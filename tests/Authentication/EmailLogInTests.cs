using System;
using System.Linq;
using Xunit;

namespace Tests.Authentication
{
    /// <summary>
    /// Logging in by email on another device (AuthenticationPresenter over LogInWithEmail and ResetPassword as the start
    /// wires them), as the Player runs the game against the game server stand-in, for a player who signed up and then
    /// chose a password in the account settings: the server asks for the password, which logs the player in and lets
    /// the player log out there; a forgotten one is reset by mail.
    /// </summary>
    public class EmailLogInTests : IDisposable
    {
        /// <summary>
        /// Prefixes of the cloned objects' paths as the Player prints them and as the commands
        /// address them.
        /// </summary>
        private const string Authentication = "Canvas/AuthenticationScreen(Clone)/";
        private const string Settings = "Canvas/SettingsPopup(Clone)/";
        private readonly PlayerAgainstGameServer game = new PlayerAgainstGameServer();

        public EmailLogInTests()
        {
            // The sign-up ends on the home screen, and the settings commands continue from there.
            // Closing the settings brings up a modal, whose OK button is clicked.
            game.Run(PlayerAgainstGameServer.SignUp("bob").Concat(new[]
            {
                "click Canvas/HomeScreen(Clone)/headerContainer/UserHeader(Clone)/settingsButton", "wait", "frames 30",
                "click " + Settings + "generalPage/accountButton", "frames 10",
                "type " + Settings + "accountPage/newPassword secret12",
                "type " + Settings + "accountPage/repeatNewPassword secret12",
                "click " + Settings + "closeButton", "wait", "frames 30", "click Canvas/ModalWidget(Clone)/okButton", "wait"
            }).ToArray());
            // Only the local PlayerPrefs folder is wiped; the server keeps the account and its
            // password.
            game.NewDevice();
        }

        [Fact]
        public void ThePasswordTheServerAsksForLogsThePlayerIn()
        {
            // The first "list" runs after the email is submitted and before the password is typed;
            // the second runs after logging in.
            var screen = game.Run("frames 60", "wait", "click Canvas/LandingScreen(Clone)/emailLogInButton", "frames 10",
                "type " + Authentication + "emailInput bob@example.com", "click " + Authentication + "continueButton",
                "wait", "frames 10", "list", "type " + Authentication + "passwordInput secret12",
                "click " + Authentication + "logInButton", "wait", "frames 30", "list");

            // Keeps only the output printed before the password was typed. If that echo is
            // missing, IndexOf gives -1 and Substring throws.
            var beforePassword = screen.Substring(0, screen.IndexOf("typed into " + Authentication + "passwordInput", StringComparison.Ordinal));
            // The player's name must not appear on the strength of the email alone.
            Assert.DoesNotContain("userLevelWidget/userName", beforePassword);
            // No modal of any kind, error or otherwise, appears anywhere in this run.
            Assert.DoesNotContain("Canvas/ModalWidget(Clone)/title", screen);
            // Once logged in, the home header shows the name with an @ prefix.
            Assert.Contains("userLevelWidget/userName \"@bob\"", screen);
        }

        [Fact]
        public void ThePasswordOfTheLogInLetsThePlayerLogOut()
        {
            var screen = game.Run("frames 60", "wait", "click Canvas/LandingScreen(Clone)/emailLogInButton", "frames 10",
                "type " + Authentication + "emailInput bob@example.com", "click " + Authentication + "continueButton",
                "wait", "frames 10", "type " + Authentication + "passwordInput secret12",
                "click " + Authentication + "logInButton", "wait", "frames 30",
                "click Canvas/HomeScreen(Clone)/headerContainer/UserHeader(Clone)/settingsButton", "wait", "frames 30",
                "click " + Settings + "logoutButton", "wait", "frames 10", "list",
                "click Canvas/ModalWidget(Clone)/okButton", "wait", "frames 30", "list");

            // Keeps the output from the last OK click on the modal onward, which is after the
            // logout was confirmed.
            var afterLogOut = screen.Substring(screen.LastIndexOf("clicked Canvas/ModalWidget(Clone)/okButton", StringComparison.Ordinal));
            // Logging out first asks for confirmation with this key.
            Assert.Contains("Canvas/ModalWidget(Clone)/text \"TID_confirm_exit_app\"", screen);
            // The must-set-password prompt never appears, because a password was already chosen.
            Assert.DoesNotContain("TID_must_set_pass_title", screen);
            // After the logout, the landing screen is back and the home screen is gone.
            Assert.Contains("Canvas/LandingScreen(Clone)/emailLogInButton [button]", afterLogOut);
            Assert.DoesNotContain("Canvas/HomeScreen(Clone)", afterLogOut);
        }

        [Fact]
        public void AForgottenPasswordIsSentByMail()
        {
            var screen = game.Run("frames 60", "wait", "click Canvas/LandingScreen(Clone)/emailLogInButton", "frames 10",
                "type " + Authentication + "emailInput bob@example.com", "click " + Authentication + "continueButton",
                "wait", "frames 10", "click " + Authentication + "forgotPasswordButton", "wait", "frames 10", "list");

            // The forgotten-password button answers with the password-sent modal.
            Assert.Contains("Canvas/ModalWidget(Clone)/title \"TID_password_sent\"", screen);
            // Asking for the mail logs nobody in.
            Assert.DoesNotContain("userLevelWidget/userName", screen);
        }

        public void Dispose()
        {
            // Stops the server and deletes the PlayerPrefs folder that the runs shared.
            game.Dispose();
        }
    }
}
