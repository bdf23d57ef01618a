/*
 * Runs the follow-up work after a player logs in or registers. ExecutePostLogin saves the player's
 * details and sets the tutorial immediately. It returns an observable that, once subscribed, runs
 * invitation, app settings, A/B, shop and subscription setup together. When all of them finish, it
 * performs the campaign, teams and social-module steps and schedules deep linking.
 * ExecutePostLoginWithExistingCredentials replays this path with the details PlayerDetails already
 * holds and clears them if the session is rejected. SetDeepLinking must have been called before
 * any post-login sequence completes.
 */
using Garvotor.Sylania.AppSettings.Core.Domain.Services;
using Garvotor.Sylania.Authentication.Core.Errors;
using Garvotor.Sylania.Authentication.Core.Shared;
using Garvotor.Sylania.Friends.Core.Domain;
using Garvotor.Sylania.Notifications.Core;
using Garvotor.Sylania.Notifications.Presentation;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shop.Services;
using Garvotor.Sylania.Social.Core.Actions;
using Garvotor.Sylania.Social.Core.Domain;
using Garvotor.Sylania.Tutorial.Domain;
using Newtonsoft.Json;
using System;
using Garvotor.Sylania.ABTesting.Core.Domain;
using Functional.Maybe;
using UniRx;
using UnityEngine;

namespace Garvotor.Sylania.Authentication.Core.Service
{
    public class AuthenticationService
    {
        private readonly PlayerDetails playerDetails;
        private readonly CampaingLogin campaignLogin;
        private readonly TeamsAuthenticationService teamsAuthenticationService;
        private readonly FriendInvitationService friendInvitationService;
        /// <summary>
        /// Bound to the action's Execute method in the constructor, so only the delegate is kept.
        /// </summary>
        private readonly Action addUserNameIntoSocialModule;
        private readonly Func<IObservable<Unit>> initializeShop;
        private readonly Func<IObservable<Unit>> initializeSubscriptions;
        private readonly AppSettingsService appSettingsService;
        /// <summary>
        /// The constructor does not set this field; WaitAndListenNotifications dereferences it a
        /// second after login, so SetDeepLinking must have been called by then.
        /// </summary>
        private Deeplinking deepLinking;
        private readonly AuthenticationFeatureCheckerGateway authenticationFeatureCheckerGateway;
        private readonly ABTestingGateway abTestingGateway;
        private readonly TutorialService tutorialService;

        /// <summary>
        /// Leaves every field unset; it is only meaningful for subclasses that override the virtual
        /// members.
        /// </summary>
        protected AuthenticationService()
        {
        }

        public AuthenticationService(
            PlayerDetails playerDetails,
            CampaingLogin campaignLogin,
            TeamsAuthenticationService teamsAuthenticationService,
            AddUserNameIntoSocialModule addUserNameIntoSocialModule,
            ShopService shopService,
            FriendInvitationService friendInvitationService,
            SubscriptionsService subscriptionsService,
            AppSettingsService appSettingsService,
            ABTestingGateway abTestingGateway,
            AuthenticationFeatureCheckerGateway authenticationFeatureCheckerGateway,
            TutorialService tutorialService)
        {
            this.playerDetails = playerDetails;
            this.campaignLogin = campaignLogin;
            this.teamsAuthenticationService = teamsAuthenticationService;
            this.friendInvitationService = friendInvitationService;
            this.addUserNameIntoSocialModule = addUserNameIntoSocialModule.Execute;
            this.appSettingsService = appSettingsService;
            this.abTestingGateway = abTestingGateway;
            this.authenticationFeatureCheckerGateway = authenticationFeatureCheckerGateway;
            this.tutorialService = tutorialService;

            initializeShop = shopService.Initialize;
            initializeSubscriptions = subscriptionsService.Initialize;
        }

        public virtual IObservable<Unit> ExecutePostRegister(long id, string email, UserProfile profile)
        {
            // Registration is a login with isNewUser true, which enables the tutorial and skips
            // the existing-user A/B postulation.
            return ExecutePostLogin(id, email, profile, true);
        }

        public virtual IObservable<Unit> ExecutePostLogin(long id, string email, UserProfile profile, bool isNewUser = false)
        {
            // These two steps run at call time, before anyone subscribes, so the details are saved
            // and the tutorial toggled even if the returned observable is never subscribed or
            // later fails.
            CreateSession(id, email, profile);
            EnableTutorial(isNewUser);

            // The source methods are called now, but Merge subscribes to them together only on
            // subscription. Last waits until every source completes and passes on the final value.
            // ReturnUnit guarantees at least one value, so Last does not fail on an empty sequence
            // when the other sources complete without emitting. An error from any source skips all
            // the Do steps below.
            return Observable.Merge(new[]
                {
                    Observable.ReturnUnit(),
                    ConfirmPendingInvitation(),
                    InitializeAppSettings(),
                    PostulateExistingUser(!isNewUser),
                    initializeShop(),
                    initializeSubscriptions()
                })
                .Last()
                .Do(_ => DoCampaignAuthentication())
                .Do(_ => DoTeamsAuthentication())
                .Do(_ => AddUsernameIntoSocialModule())
                .Do(_ => WaitAndListenNotifications());
        }

        public virtual IObservable<ReloginResult> ExecutePostLoginWithExistingCredentials()
        {
            // GetId and GetProfile must both hold values, meaning WasAlreadyLoggedIn must be true,
            // since Value throws on Nothing; the stored details are then saved again unchanged.
            return ExecutePostLogin(playerDetails.GetId().Value, playerDetails.GetEmail(),
                    playerDetails.GetProfile().Value, false)
                .Select(_ => ReloginResult.Success)
                .Catch((InvalidSession _) =>
                {
                    DeleteExistingCredentials();
                    return Observable.Return(ReloginResult.Fail);
                });
        }

        private IObservable<Unit> PostulateExistingUser(bool isExistingUser)
        {
            // The postulation runs only for returning users and only when the feature check allows
            // it; otherwise a single Unit completes at once.
            return authenticationFeatureCheckerGateway.IsAbTestingExistingUserPostulationEnabled() && isExistingUser
                ? abTestingGateway.PostulateExistingUser().AsUnitObservable()
                : Observable.ReturnUnit();
        }

        public virtual bool WasAlreadyLoggedIn()
        {
            return playerDetails.GetId().IsSomething();
        }

        public void SetDeepLinking(Deeplinking deepLinking)
        {
            this.deepLinking = deepLinking;
        }

        private void EnableTutorial(bool isNewUser)
        {
            tutorialService.ToggleTutorial(isNewUser);
        }

        private IObservable<Unit> InitializeAppSettings()
        {
            return appSettingsService.Initialize();
        }

        private IObservable<Unit> ConfirmPendingInvitation()
        {
            return friendInvitationService.ConfirmPendingInvitation();
        }

        private void WaitAndListenNotifications()
        {
            // Deep linking runs one second later; the timer subscription is not kept, so nothing
            // here can cancel it.
            var delay = TimeSpan.FromSeconds(1);

            Observable.Timer(delay).Subscribe(_ => deepLinking.Execute());
        }

        private void CreateSession(long id, string email, UserProfile profile)
        {
            playerDetails.Save(id, email, profile);
        }

        private void DeleteExistingCredentials()
        {
            playerDetails.Reset();
        }

        private void AddUsernameIntoSocialModule()
        {
            addUserNameIntoSocialModule();
        }

        private void DoTeamsAuthentication()
        {
            teamsAuthenticationService.Authenticate();
        }

        /// <summary>
        /// Called only from the post-login chain after CreateSession has saved the id, so
        /// GetId().Value holds a value here.
        /// </summary>
        private void DoCampaignAuthentication()
        {
            // Passes the bare id number as a string.
            campaignLogin.Login(playerDetails.GetId().Value.ToString(), playerDetails.GetEmail());
        }
    }
}
