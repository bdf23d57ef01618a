/*
 * Logs in through HttpFacebookGateway, pumps the frame loop so the result can arrive, and checks
 * each field of the sign-in result.
 */
using Garvotor.Sylania.Authentication.Core.Infrastructure;
using UniRx;
using UnityEngine;
using Xunit;

namespace Tests.Accounts
{
    public class FacebookLogInTests
    {
        public FacebookLogInTests()
        {
            FrameLoop.Reset();
        }

        [Fact]
        public void LoggingInWithFacebookGivesTheSignInsTokenIdAndNameWithoutAnEmail()
        {
            FacebookLoginResult login = null;
            new HttpFacebookGateway().LogIn().Subscribe(result => login = result);
            // Five frames let the gateway's result reach the subscriber before the asserts read
            // it.
            FrameLoop.RunFrames(5);

            Assert.False(login.cancelled);
            Assert.StartsWith("standin-", login.accessToken);
            // The full name ends with the id's last six characters, so an id ending "123456" gives
            // "Player 123456".
            Assert.Equal("Player " + login.userId.Substring(login.userId.Length - 6), login.fullName);
            Assert.False(login.email.HasValue);
            Assert.Equal(2, login.language.Length);
        }
    }
}
