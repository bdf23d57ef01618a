using System;
using Functional.Maybe;
using Garvotor.Sylania.Authentication.Core.Actions.Messages;
using Garvotor.Sylania.Authentication.Core.Infrastructure;
using Garvotor.Sylania.Shared.Infrastructure;
using Tests.Accounts;
using UniRx;
using UnityEngine;
using Xunit;

namespace Tests.GameServer
{
    /// <summary>
    /// The game's authentication gateway against the game server stand-in, the game pointed at it
    /// by the api_environment setting of an RC build.
    /// </summary>
    public class SignUpAndLogInTests : AgainstGameServer
    {
        [Fact]
        public void APlayerWhoSignedUpWithAnEmailLogsInWithItAgain()
        {
            var sessionStore = new UnitySessionStore();
            // No player exists yet, so the resolver is built for the placeholder player with id 0.
            var resolver = Resolver(new LoggedPlayer(0, "nobody"));
            var gateway = new HttpAuthenticationGateway(resolver, new UnityHttpGateway(sessionStore));
            RegisteredUserDetail registered = null;
            LoginDetail logged = null;

            gateway.RegisterEmailUser("ann@example.com", "UTC", Maybe<string>.Nothing)
                .Subscribe(result => registered = result);
            FrameLoop.RunUntilSettled(TimeSpan.FromSeconds(10));
            // The session is captured after sign-up so that it can be compared with the one the
            // login leaves.
            var signUpSession = sessionStore.GetSession();
            // The login is sent with an empty string as its password.
            gateway.LogInWithEmail("ann@example.com", "", Maybe<string>.Nothing, "UTC")
                .Subscribe(result => logged = result);
            FrameLoop.RunUntilSettled(TimeSpan.FromSeconds(10));

            Assert.Equal(registered.Id, logged.Id);
            Assert.Equal("ann", logged.Username);
            // After the login, the session store holds a value starting with "sid=".
            Assert.StartsWith("sid=", sessionStore.GetSession());
            // The login replaced the stored session instead of keeping the sign-up's.
            Assert.NotEqual(signUpSession, sessionStore.GetSession());
        }
    }
}
