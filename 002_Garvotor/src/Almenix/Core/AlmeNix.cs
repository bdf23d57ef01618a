/*
 * Configures and fronts the clan feature for a host app. A single lazily created instance acts as
 * a builder: Builder returns it, and MessageService, MatchRequest, AsyncMatch and LogState store
 * settings on it and return it for chaining. Init then applies those settings in a fixed order and
 * finally marks the module as initialised. AddToParent mounts the UI root under a host transform
 * and starts the first view, and OnLogout clears the stored user and screen state. The other
 * static members pass host calls and subscriptions straight through to ClanProvider,
 * MatchRequestProvider, UserProvider and the shared Configuration and UserConfigurations state.
 */
using System;
using System.Collections.Generic;
using Almenix.Core.Actions.Geolocation;
using Almenix.Core.Configurations;
using Almenix.Core.Domain.Clans;
using Almenix.Core.Domain.Clans.Events;
using Almenix.Core.Domain.FeatureToggles;
using Almenix.Core.Domain.MatchRequests;
using Almenix.Core.Domain.MatchRequests.Events;
using Almenix.Core.Infrastructure.Clans;
using Almenix.Core.Infrastructure.Connection;
using Almenix.Core.Infrastructure.Utils;
using Almenix.Infrastructure.Factories;
using Almenix.Presentation.Clans;
using Almenix.Presentation.Clans.Dto;
using Almenix.Presentation.Navigations;
using Almenix.Presentation.Services;
using Almenix.Utils;
using static Garvotor.Utils.Log;
using Functional.Maybe;
using UniRx;
using UnityEngine;

namespace Almenix.Core
{
    public class AlmeNix
    {
        /// <summary>
        /// Builder, the fluent setters and SetAsyncMatch all act on this one object.
        /// </summary>
        private static AlmeNix instance;
        /// <summary>
        /// Static, and set only as the last step of Init; OnLogout does not reset it, so Inited
        /// keeps reporting true after a logout.
        /// </summary>
        private static bool inited;
        /// <summary>
        /// Handed to AlmeNixLog by Init; it stays Error unless LogState is called before Init.
        /// </summary>
        private State logState = State.Error;
        private string endpoint;
        private MessagesService messagesService;
        /// <summary>
        /// Nothing unless MatchRequest or AsyncMatch was called; Init enables the matching feature
        /// toggle only when a value is present.
        /// </summary>
        private Maybe<MatchRequest> matchRequest = Maybe<MatchRequest>.Nothing;
        private Maybe<AsyncMatch> asyncMatch = Maybe<AsyncMatch>.Nothing;

        public void Init()
        {
            // MessageService must be called first. Without it Init throws before any other step,
            // so no provider is set and inited stays false.
            if (messagesService == null)
            {
                throw new Exception("AlmeNix with invalid Data configured");
            }

            AlmeNixLog.SetLogState(logState);
            // Registers the service with Provider before the toggles, sprites and clan init below
            // run.
            Provider.Set(messagesService);
            ConfigMatchRequestIfNeeded();
            ConfigAsyncMatchIfNeeded();
            LoadSprites();
            // Runs the clan init action after the feature toggles above are set, and only then
            // raises the inited flag.
            ClanProvider.ProvideInit().Execute();
            inited = true;
        }

        private static void LoadSprites()
        {
            IconSpriteService.LoadSprites();
            EmblemSpriteService.LoadSprites();
            MedalSpriteService.LoadSprites();
        }

        private void ConfigMatchRequestIfNeeded()
        {
            // Do runs only when a match request was configured: it enables the match-request
            // toggle and hands the object to MatchRequestProvider.
            matchRequest.Do(matchRequest =>
            {
                ClanProvider.ProvideFeatureToggle().Enable("match-request");
                MatchRequestProvider.SetMatchRequest(matchRequest);
            });
        }

        private void ConfigAsyncMatchIfNeeded()
        {
            // Same pattern as the match request, with the async-match toggle and
            // AsyncMatchProvider.
            asyncMatch.Do(asyncMatch =>
            {
                ClanProvider.ProvideFeatureToggle().Enable("async-match");
                AsyncMatchProvider.SetAsyncMatch(asyncMatch);
            });
        }

        private static AlmeNix Instance()
        {
            // Creates the instance on first use and returns that same one on every later call.
            return instance ?? (instance = new AlmeNix());
        }

        public static AlmenixLifeCycle AddToParent(Transform parent)
        {
            // Clearing the navigator first means the new root starts with an empty navigator.
            ClanProvider.ProvideNavigator().Clear();
            var almenixRoot = new GameObject {name = "AlmeNix Root"};
            // The RectTransform is stored as Configuration.RootScreenTransform; OnLogout resets it
            // to null.
            Configuration.RootScreenTransform = almenixRoot.AddComponent<RectTransform>();
            almenixRoot.AddComponent<AlmenixLifeCycle>();
            // The root is parented only after its components are added, and Stretch and ScaleOne
            // run once it sits under parent.
            almenixRoot.transform.SetParent(parent);
            almenixRoot.Stretch();
            almenixRoot.ScaleOne();
            // The start view action runs with the UniRx thread-pool and main-thread schedulers
            // passed in.
            ClanProvider.ProvideStartView().Execute(Scheduler.ThreadPool, Scheduler.MainThread);
            // Returns the AlmenixLifeCycle component added above, so the host holds the root's
            // lifecycle.
            return almenixRoot.GetComponent<AlmenixLifeCycle>();
        }

        public static bool Inited()
        {
            return inited;
        }

        public static void OnLogout()
        {
            // Clears the root transform, credentials and stored clan, and empties the navigator.
            // LoggedUsername and LoggedUserLocation are left as they were, and HasCredentials
            // turns false.
            Configuration.RootScreenTransform = null;
            UserConfigurations.LoggedUserId = null;
            UserConfigurations.LoggedUserPassword = null;
            ClanProvider.ProvideClanRepository().Remove();
            ClanProvider.ProvideNavigator().Clear();
        }

        /// <summary>
        /// Only stores the level, which takes effect when Init runs next. Returns the shared
        /// instance for chaining.
        /// </summary>
        public AlmeNix LogState(State logState)
        {
            this.logState = logState;
            return instance;
        }

        public static IObservable<ClanEvent> ObserveClanEvents()
        {
            // CreatedClan events are filtered out; only new, expel, leave and just-updated clan
            // events reach the host.
            return ClanProvider.ProvideClanObservable()
                               .Where(clanEvent => clanEvent.IsNewClan()
                                                   || clanEvent.IsExpelClan()
                                                   || clanEvent.IsLeaveClan()
                                                   || clanEvent.IsJustUpdatedClan());
        }

        public static Func<IObservable<string[]>> GetOtherClanMembersObservable()
        {
            return ClanProvider.ProvideGetOtherClanMembersObservable();
        }

        public static IObservable<MatchRequestAcceptedEvent> ObserveMatchRequestEvents()
        {
            return MatchRequestProvider.ProvideMatchRequestObservable();
        }

        public static IObservable<AnalyticsEvent> ObserveClanAnalyticsEvents()
        {
            return ClanProvider.ProvideClanAnalyticsEventsObservable();
        }

        public static IObservable<Clan> GetUserClan()
        {
            return ClanProvider.ProvideGetLocalClan().Execute();
        }

        public static IObservable<UserInfoDto> ObserveUserClick()
        {
            return UserProvider.ProvideUserInfoEventSubject();
        }

        /// <summary>
        /// RemovePopupContainer sets this back to Nothing.
        /// </summary>
        public static void SetPopupContainer(Transform popupContainer)
        {
            Configuration.PopupContainer = popupContainer.ToMaybe();
        }

        public static void RemovePopupContainer()
        {
            Configuration.PopupContainer = Maybe<Transform>.Nothing; 
        }

        public AlmeNix MatchRequest(MatchRequest matchRequest)
        {
            // Writes to the shared instance rather than this. Init reads the value, so the call
            // must come before Init to take effect.
            instance.matchRequest = matchRequest.ToMaybe();
            return instance;
        }

        public AlmeNix AsyncMatch(AsyncMatch asyncMatch)
        {
            instance.asyncMatch = asyncMatch.ToMaybe();
            return instance;
        }

        /// <summary>
        /// Required before Init, which throws if no service is set.
        /// </summary>
        public AlmeNix MessageService(MessagesService messagesesService)
        {
            instance.messagesService = messagesesService;
            return instance;
        }

        public static AlmeNix Builder()
        {
            return Instance();
        }

        public static void SetLoggedUserId(string userId)
        {
            UserConfigurations.LoggedUserId = userId;
        }

        public static void SetUserLocation(string location)
        {
            // Only the country code is stored; LocalUserLocationService returns this value.
            UserConfigurations.LoggedUserLocation = new LocationInfo() {CountryCode = location}.ToMaybe();
        }

        public static void SetCustomMemberContextMenuItems(Func<IEnumerable<MemberContextMenuItem>> customMemberContextMenuItems)
        {
            ClanProvider.SetCustomMemberContextMenuItems(customMemberContextMenuItems);
        }

        public static void SetLoggedUsername(string username)
        {
            UserConfigurations.LoggedUsername = username;
        }

        public static IObservable<string> GetInviteUserObservable()
        {
            return ClanProvider.ProvideInviteUserObservable();
        }

        public static void ShowClanInfo(string clanId, string referral)
        {
            // Only the id is filled in; the popup opens from this bare DTO with the given
            // referral.
            var clan = new ClanDTO {id = clanId};
            ClanProvider.ProvideNavigator().ShowClanInfoPopupFromRankings(clan, referral, 0);
        }

        public static Navigator ProvideNavigator()
        {
            return ClanProvider.ProvideNavigator();
        }

        public static FeatureToggle ProvideFeatureToggle()
        {
            return ClanProvider.ProvideFeatureToggle();
        }

        /// <summary>
        /// Switches a named toggle on the shared FeatureToggle, like EnableOnlineMembers.
        /// </summary>
        public static void EnableUserProfileNavigation()
        {
            ProvideFeatureToggle().Enable("user-profile-navigation");
        }

        /// <summary>
        /// Static forms of the builder settings, for a host that configures AlmeNix before its
        /// Init: the async match is applied by Init, like AsyncMatch(asyncMatch).
        /// </summary>
        public static void SetAsyncMatch(AsyncMatch asyncMatch)
        {
            Instance().asyncMatch = asyncMatch.ToMaybe();
        }

        public static void SetRequestOnlineMembersInterval(long milliseconds)
        {
            ClanProvider.SetRequestOnlineMembersIntervalInMilliseconds(milliseconds);
        }

        public static void EnableOnlineMembers()
        {
            ProvideFeatureToggle().Enable("online-members");
        }

        public static void SetClanPrefabProvider(ClanPrefabProvider clanPrefabProvider)
        {
            // Registers the prefab provider with Provider, next to the messages service that Init
            // registers.
            Provider.Set(clanPrefabProvider);
        }

        /// <summary>
        /// The item joins the member context menu next to the built-in ones.
        /// </summary>
        public static void AddMemberContextMenuItem(MemberContextMenuItem item)
        {
            // Adds to ClanProvider's internal item list, whereas SetCustomMemberContextMenuItems
            // hands over a function.
            ClanProvider.ProvideInternalMemberContextMenuItems().Add(item);
        }

        /// <summary>
        /// Asks to confirm and expels the member, as the built-in expel item does. This version
        /// keeps no use for the second value the host passes.
        /// </summary>
        public static void ExpelClanUser(Member member, long value)
        {
            ClanProvider.ProvideTryToExpelClanUser().Execute(member);
        }

        public static IObservable<Sprite> GetClanEmblem()
        {
            return ClanProvider.ProvideGetClanEmblemSprite().Execute();
        }
    }
}
