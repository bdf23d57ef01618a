/*
 * The host's entry point to the social module. The chained builder steps write into shared static
 * stores (Configurations, Provider, ItemRequestProvider, RankingProvider and the SocialFactory
 * feature toggles) rather than into the instance. Init and the static members later read those
 * stores. The static members all act on the one social service SocialFactory provides, so their
 * behaviour depends on whatever the stores hold at the moment they are called.
 */
using System;
using Almenix.Core.Domain.Clans.Events;
using Almenix.Presentation.Clans;
using Functional.Maybe;
using ItemRequests;
using ItemRequests.Core.Domain;
using SocialModule.Core;
using SocialModule.Core.Configuration;
using SocialModule.Core.Infraestructure.Utils;
using SocialModule.Core.Domain.FTPopup;
using SocialModule.Core.Domain.ItemRequests;
using SocialModule.Core.Domain.Ranking;
using SocialModule.Core.Domain.Social;
using SocialModule.Core.FeatureToggles;
using SocialModule.Core.Infraestructure.Connection;
using SocialModule.Presentation.Tabs;
using UniRx;
using UnityEngine;
using UsersRanking;
using AnalyticsEvent = SocialModule.Core.Domain.Events.AnalyticsEvent;
using State = Garvotor.Utils.Log.State;

namespace SocialModule.Presentation
{
    /// <summary>
    /// The social module as its host sees it: a builder for its settings (WithAppCode ... Init),
    /// then the session, the screens and the streams, over the social service.
    /// </summary>
    public class SocialModule
    {
        /// <summary>
        /// Paths are relative to a Unity Resources folder; Resources.Load looks them up at runtime.
        /// </summary>
        private const string ScreenResource = "SocialModule/Screens/SocialModuleScreen";
        private const string ClansRankingResource = "Clans/Screens/ClansRankingScreen";
        private const string FirstTimePopupProviderKey = "firstTimePopupProvider";

        private int chatBottomOffset;
        private string platformEndpoint;

        private SocialModule()
        {
        }

        /// <summary>
        /// AppCode is static, so a second call overwrites the code for every builder, not just the
        /// new one.
        /// </summary>
        public static SocialModule WithAppCode(string appCode)
        {
            Configurations.AppCode = appCode;
            return new SocialModule();
        }

        public SocialModule WithFirstTimePopupProvider(FirstTimePopupProvider firstTimePopupProvider)
        {
            // Stored under a named key; any lookup must use the same key to find this provider.
            Provider.Set<FirstTimePopupProvider>(firstTimePopupProvider, FirstTimePopupProviderKey);
            return this;
        }

        public SocialModule InternetNotifier(InternetNotifier internetNotifier)
        {
            // Stored by type with no key, so a later call replaces the earlier notifier.
            Provider.Set<InternetNotifier>(internetNotifier);
            return this;
        }

        public SocialModule ChatEndpoint(string chatEndpoint)
        {
            Configurations.ChatServer = chatEndpoint;
            return this;
        }

        /// <summary>
        /// The social server's host; the connection's address is made from it as a WebSocket
        /// address (SocialService adds the port and the features).
        /// </summary>
        public SocialModule ClanEndpoint(string clanEndpoint)
        {
            Configurations.ClanServer = "ws://" + clanEndpoint;
            return this;
        }

        /// <summary>
        /// Kept with the settings; no part of the module reads it yet.
        /// </summary>
        public SocialModule PlatformEndpoint(string platformEndpoint)
        {
            this.platformEndpoint = platformEndpoint;
            return this;
        }

        public SocialModule LogState(State logState)
        {
            Configurations.LogState = logState;
            return this;
        }

        /// <summary>
        /// Kept with the settings; no part of the chat reads it yet.
        /// </summary>
        public SocialModule ChatBottomOffset(int chatBottomOffset)
        {
            this.chatBottomOffset = chatBottomOffset;
            return this;
        }

        /// <summary>
        /// Item requests are on once the host hands a module for them.
        /// </summary>
        public SocialModule ItemRequest(ItemRequestModule itemRequestModule)
        {
            // The module is stored before the feature is enabled, so anything that reacts to the
            // toggle can already find the module.
            ItemRequestProvider.SetItemRequestModule(itemRequestModule);
            SocialFactory.ProvideFeatureToggles().Enable(SocialFeatures.ItemRequest);
            return this;
        }

        public SocialModule UserRanking(UserRankingModule userRankingModule)
        {
            RankingProvider.SetUserRankingModule(userRankingModule);
            SocialFactory.ProvideFeatureToggles().Enable(SocialFeatures.UserRanking);
            return this;
        }

        public void Init()
        {
            SocialFactory.ProvideSocialService().Init();
        }

        public static void Connect(string userId, string password)
        {
            // Sends the features enabled at the time of the call. ItemRequest and UserRanking must
            // therefore run before Connect for those features to be included.
            SocialFactory.ProvideSocialService().Connect(userId, password, SocialFactory.ProvideFeatureToggles().GetEnabledFeatures());
        }

        public static void Disconnect()
        {
            SocialFactory.ProvideSocialService().Disconnect();
        }

        public static void SetPopupContainer(Transform popupContainer)
        {
            // The cast requires a RectTransform; a plain Transform throws InvalidCastException
            // here.
            SocialFactory.ProvideSocialService().SetPopupContainer((RectTransform) popupContainer);
        }

        public static void SetUserLocation(string location)
        {
            // The location is kept in two places: UserConfigurations, which ShowPlayerRanking
            // reads, and the social service, which receives the same code.
            UserConfigurations.LoggedUserLocation = new LocationInfo { CountryCode = location };
            SocialFactory.ProvideSocialService().SetUserLocation(location);
        }

        /// <summary>
        /// The social screen (clan, chat and item request tabs) under the host's container.
        /// </summary>
        public static SocialModuleLifeCycleScreen AddToParent(Transform parent)
        {
            // SetParent with false keeps the prefab's local layout instead of its world position.
            // Setup must run before the lifecycle component is used, because that component
            // forwards to the controller on the same GameObject.
            var tabs = UnityEngine.Object.Instantiate(Resources.Load<SocialModuleTabsScreenController>(ScreenResource));
            tabs.transform.SetParent(parent, false);
            tabs.Setup(SocialFactory.ProvideSocialService());
            return tabs.gameObject.AddComponent<SocialModuleLifeCycleScreen>();
        }

        public static void ShowPlayerRanking(RectTransform parent)
        {
            // Does nothing when no ranking module was given through UserRanking. Without a stored
            // location, the module receives an empty country code.
            RankingProvider.ProvideUserRankingModule().ToMaybe()
                .Do(module => module.AddToParent(parent, UserConfigurations.LoggedUserLocation.ToMaybe()
                    .Select(location => location.CountryCode).OrElse(string.Empty)));
        }

        public static void ShowClanRanking(RectTransform parent)
        {
            // The clans ranking screen gets "ranking" both as its bundle source and as its resume
            // referral, and is created and resumed straight away.
            var screen = UnityEngine.Object.Instantiate(Resources.Load<ClansRankingController>(ClansRankingResource));
            screen.transform.SetParent(parent, false);
            screen.OnCreate(ClansRankingController.GetBundle("ranking"));
            screen.OnResume("ranking");
        }

        public static void ItemToRequestIdProvider(Func<IObservable<string>> itemToRequestIdProvider)
        {
            ItemRequestProvider.SetItemToRequestIdProvider(itemToRequestIdProvider);
        }

        public static IObservable<AnalyticsEvent> ObserveAnalyticsEvents()
        {
            return SocialFactory.ProvideSocialService().ObserveAnalyticEvents();
        }

        public static IObservable<ContributionEvent> ObserveContributionsToClaimAsContributor()
        {
            // Unlike ShowPlayerRanking, there is no guard here; both contribution streams expect
            // ItemRequest to have supplied a module.
            return ItemRequestProvider.ProvideItemRequestModule().ObserveContributionsToClaimAsContributor();
        }

        public static IObservable<ContributionEvent> ObserveContributionsToClaimAsRequester()
        {
            return ItemRequestProvider.ProvideItemRequestModule().ObserveContributionsToClaimAsRequester();
        }

        public static IObservable<int> ObserveUnreadConversationsCount()
        {
            return SocialFactory.ProvideSocialService().ObserveConversationsUnreadBadge();
        }

        public static IObservable<int> ObserveUnreadItemRequestCount()
        {
            return SocialFactory.ProvideSocialService().ObserveUnreadItemRequestCount();
        }

        public static IObservable<bool> ObserveUserHasClanUpdates()
        {
            return SocialFactory.ProvideSocialService().ObserveUserHasClanUpdates();
        }
    }
}
