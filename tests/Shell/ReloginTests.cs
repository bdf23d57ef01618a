/*
 * Saves a player with PlayerPrefs in a temporary folder, builds an AuthenticationService whose
 * subscriptions step either completes or fails with InvalidSession, and calls Context's private
 * static InitGame through reflection with a recording navigator. The theory runs both cases: a
 * valid session goes home and keeps the saved id; an invalid one goes to landing, and a fresh
 * UnityPlayerDetails finds no id. The other collaborators do nothing or complete at once, so the
 * subscriptions answer is the only thing the two cases change.
 */
using System;
using System.IO;
using System.Reflection;
using Garvotor.Sylania.AppSettings.Core.Domain.Services;
using Garvotor.Sylania.Authentication.Core.Errors;
using Garvotor.Sylania.Authentication.Core.Infrastructure;
using Garvotor.Sylania.Authentication.Core.Service;
using Garvotor.Sylania.Authentication.Core.Shared;
using Garvotor.Sylania.Authentication.Presentation;
using Garvotor.Sylania.Friends.Core.Domain;
using Garvotor.Sylania.Notifications.Core;
using Garvotor.Sylania.PlayerSettings.Infrastructure;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.UnityDelivery;
using Garvotor.Sylania.Shop.Infrastructure.UnityWrappers;
using Garvotor.Sylania.Shop.Services;
using Garvotor.Sylania.Social.Core.Actions;
using Garvotor.Sylania.Social.Core.Domain;
using Garvotor.Sylania.Tutorial.Domain;
using UniRx;
using UnityEngine;
using Xunit;

namespace Tests.Shell
{
    /// <summary>
    /// The start's choice for a player already logged in on this device (Context's InitGame over the
    /// AuthenticationService): the re-login goes home; when the server says the session is no longer valid, the
    /// saved credentials are wiped and the player goes to the landing screen.
    /// </summary>
    public class ReloginTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N"));

        public ReloginTests()
        {
            // Points PlayerPrefs at a folder of its own so saved credentials do not carry over
            // between tests.
            Environment.SetEnvironmentVariable(PlayerPrefs.FolderVariable, folder);
            FrameLoop.Reset();
        }

        [Theory]
        [InlineData(true, "home")]
        [InlineData(false, "landing")]
        public void ALoggedPlayerGoesHomeUnlessTheSessionIsNoLongerValid(bool sessionValid, string screen)
        {
            var player = new UnityPlayerDetails(new UnitySettingsRepository());
            // Saves id 7 and the email; a UnityPlayerDetails built later over a new repository
            // reads them from the same folder.
            player.Save(7, "ana@example.com", UserProfile.NotFromFacebook(7, "ana"));
            var authentication = new AuthenticationService(player, new NoCampaign(), new NoTeams(),
                new AddUserNameIntoSocialModule(player), new DummyShopService(null), new NoInvitation(),
                new Subscriptions(sessionValid), new AppSettings(), null, new NoPostulation(), new Tutorial());
            var navigator = new RecordingNavigator();

            // InitGame is non-public and static, so it is looked up by name and invoked with the
            // service, the navigator and null; a rename or signature change makes GetMethod return
            // null or Invoke throw.
            var started = false;
            ((UniRx.IObservable<Unit>) typeof(Context).GetMethod("InitGame", BindingFlags.NonPublic | BindingFlags.Static)
                .Invoke(null, new object[] { authentication, navigator, null })).Subscribe(_ => started = true);

            // Both cases expect a value: the InvalidSession failure is handled on the way to
            // landing rather than reaching this subscriber.
            Assert.True(started);
            Assert.Equal(screen, navigator.Went);
            // A new UnityPlayerDetails reads storage again, so this checks what was persisted: the
            // id survives only when the session was valid.
            Assert.Equal(sessionValid, new UnityPlayerDetails(new UnitySettingsRepository()).GetId().HasValue);
        }

        public void Dispose()
        {
            if (Directory.Exists(folder))
            {
                Directory.Delete(folder, true);
            }
        }

        private class RecordingNavigator : LandingNavigator
        {
            public string Went;
            public override void GoToHome() => Went = "home";
            public override void GoToLanding() => Went = "landing";
        }

        // The membership request answers 401 (InvalidSession) when the server no longer knows the session.
        private class Subscriptions : SubscriptionsService
        {
            private readonly bool sessionValid;
            public Subscriptions(bool sessionValid) => this.sessionValid = sessionValid;

            /// <summary>
            /// The step the theory varies: completes at once, or fails with InvalidSession.
            /// </summary>
            public UniRx.IObservable<Unit> Initialize() => sessionValid
                ? Observable.ReturnUnit()
                : Observable.Throw<Unit>(new InvalidSession());

            /// <summary>
            /// Members the re-login path is not expected to reach throw NotSupportedException, so
            /// any call to them fails the test.
            /// </summary>
            public void Setup(UnityStoreController controller, Action callback) => throw new NotSupportedException();
            public void ValidateSubscription(string productId, string receipt, Action<bool> callback) => throw new NotSupportedException();
            public bool IsSubscribed() => false;
            public bool WasSubscribedButNotAnymore(string subscriptionId) => false;
        }

        private class NoCampaign : CampaingLogin
        {
            public void Login(string userId, string email)
            {
            }
        }

        private class NoTeams : TeamsAuthenticationService
        {
            public override void Authenticate()
            {
            }
        }

        private class NoInvitation : FriendInvitationService
        {
            public override UniRx.IObservable<Unit> ConfirmPendingInvitation() => Observable.ReturnUnit();
        }

        private class AppSettings : AppSettingsService
        {
            public override UniRx.IObservable<Unit> Initialize() => Observable.ReturnUnit();
        }

        private class NoPostulation : AuthenticationFeatureCheckerGateway
        {
            public bool IsAbTestingExistingUserPostulationEnabled() => false;
        }

        private class Tutorial : TutorialService
        {
            public override void ToggleTutorial(bool toggle)
            {
            }
        }
    }
}
