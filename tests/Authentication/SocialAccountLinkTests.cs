using System;
using System.Linq;
using Xunit;

namespace Tests.Authentication
{
    /// <summary>
    /// Linking a Facebook account to an email player from the settings and unlinking it again (LinkAccountPresenter
    /// and FacebookConnectedWidgetPresenter over the actions the start's ActionProvider builds), as the Player runs the
    /// game against the game server stand-in: the link button gives way to the linked account, and comes back once
    /// the account is unlinked.
    /// </summary>
    public class SocialAccountLinkTests : IDisposable
    {
        private const string Settings = "Canvas/SettingsPopup(Clone)/";
        private const string LinkButton = Settings + "generalPage/facebookLoginContainer/fbButton [button]";
        private const string UnlinkButton = Settings + "accountPage/facebookConnectedWidget/unlinkButton [button]";
        private readonly PlayerAgainstGameServer game = new PlayerAgainstGameServer();

        [Fact]
        public void ALinkedAccountShowsInTheSettingsUntilItIsUnlinked()
        {
            var screen = game.Run(PlayerAgainstGameServer.SignUp("ann").Concat(new[]
            {
                "click Canvas/HomeScreen(Clone)/headerContainer/UserHeader(Clone)/settingsButton", "wait", "frames 30",
                "list", "click " + Settings + "generalPage/facebookLoginContainer/fbButton", "wait", "frames 10",
                "click Canvas/ModalWidget(Clone)/okButton", "wait", "seconds 4", "list",
                "click " + Settings + "generalPage/facebookAccountButton", "frames 10",
                "click " + Settings + "accountPage/facebookConnectedWidget/unlinkButton", "frames 10",
                "click Canvas/ModalWidget(Clone)/okButton", "wait", "frames 30", "list"
            }).ToArray());

            var lists = screen.Split(new[] { "clicked " }, StringSplitOptions.None)
                .Where(part => part.Contains(Settings + "closeButton [button]")).ToArray();
            Assert.Equal(3, lists.Length);
            Assert.Contains(LinkButton, lists[0]);
            Assert.DoesNotContain(UnlinkButton, lists[0]);
            Assert.DoesNotContain(LinkButton, lists[1]);
            Assert.Contains(UnlinkButton, lists[1]);
            Assert.Contains(LinkButton, lists[2]);
            Assert.DoesNotContain(UnlinkButton, lists[2]);
        }

        public void Dispose()
        {
            game.Dispose();
        }
    }
}
