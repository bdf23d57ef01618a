using System;
using Garvotor.Deeplink.Domain;
using Garvotor.Sylania.AppLinks.Infrastructure;
using UniRx;
using UnityEngine;
using Xunit;

namespace Tests.Accounts
{
    public class AppLinksTests
    {
        public AppLinksTests()
        {
            // xUnit builds a new instance for each test, so each test starts from a reset
            // FrameLoop.
            FrameLoop.Reset();
        }

        [Fact]
        public void AFriendInvitationLinkTheGameMakesOpensThatFriendsInvitation()
        {
            var appLinks = new CustomURLDynamicLinks(new LoggedPlayer(7, "ana"));
            long invitingFriend = 0;
            appLinks.OnFriendInvitationOpened += friendId => invitingFriend = friendId;

            Uri link = null;
            appLinks.GetFriendInviteLink().Subscribe(made => link = made);
            // The link is used right after Subscribe with no frames run, and the listener is
            // looked up by name. The test therefore relies on both being ready as soon as
            // CustomURLDynamicLinks has been built and has answered.
            GameObject.Find(DeeplinkListenerFactory.ListenerName).SendMessage("OnDeeplinkReceived", link.ToString());

            Assert.Equal(7, invitingFriend);
        }

        [Fact]
        public void AScreenLinkNamesTheScreenToOpen()
        {
            var appLinks = new CustomURLDynamicLinks(new LoggedPlayer(7, "ana"));
            string screen = null;
            appLinks.OnDeeplinkToScreen += location => screen = location;

            // The location query value "shop" is expected to be passed on unchanged.
            GameObject.Find(DeeplinkListenerFactory.ListenerName).SendMessage("OnDeeplinkReceived", "tc2://screen/?location=shop");

            Assert.Equal("shop", screen);
        }
    }
}
