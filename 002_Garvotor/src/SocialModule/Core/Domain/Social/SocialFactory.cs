/*
 * Builds and caches the social module's object graph on top of Provider, one entry per key, so
 * repeated calls return the same instances until Provider.Flush clears them. ProvideSocialService
 * is the root: it pulls in the clan, chat, match request, connection, item request, analytics,
 * user info, context menu and feature toggle dependencies. These in turn share one socket, one
 * message service and one connection service. Some values are not built here and must already be
 * stored in Provider, such as the popup container, avatar resolver, benefit popup and internet
 * notifier; their getters return the default value until then.
 */
using System;
using System.Collections.Generic;
using Almenix.Core.Domain.Clans;
using Almenix.Infrastructure.Factories;
using Quadevel.Core.Domain;
using Quadevel.Presentation.Conversations.Model;
using Quadevel.Presentation.SocialModule;
using Garvotor.I18n;
using Garvotor.Platform.WebSockets;
using Garvotor.Utils;
using Functional.Maybe;
using UnityEngine;
using SocialModule.Core.Domain.Actions;
using SocialModule.Core.Domain.Chat;
using SocialModule.Core.Domain.Clan;
using SocialModule.Core.Domain.ItemRequests;
using SocialModule.Core.Domain.MatchRequests;
using SocialModule.Core.FeatureToggles;
using SocialModule.Core.Infraestructure.Chat;
using SocialModule.Core.Infraestructure.Clan;
using SocialModule.Core.Infraestructure.Connection;
using SocialModule.Core.Infraestructure.Messages;
using SocialModule.Core.Infraestructure.Rankings.Connection;
using SocialModule.Core.Infraestructure.Rankings.Players;
using SocialModule.Core.Infraestructure.Ranking.Users;
using SocialModule.Core.Infraestructure.Utils;
using SocialModule.Core.Processors.Connection;
using SocialModule.Presentation.UX;
using SocialModule.Presentation.UX.Actions;
using UniRx;
using SocialModule.Core.Domain.Events;
using SocialModule.Presentation;
using UsersRanking.Infrastructure.Services;

namespace SocialModule.Core.Domain.Social
{
    public static class SocialFactory
    {
        /// <summary>
        /// The context menu items are passed as the method rather than its result, so the set is
        /// only built when SocialService invokes it.
        /// </summary>
        public static SocialService ProvideSocialService()
        {
            return Provider.GetOrInstanciate<SocialService>(() => new SocialService(
                    ProvideClanService(),
                    ProvideChatService(),
                    MatchRequestFactory.ProvideMatchRequestService(),
                    ProvideConnectionService(),
                    ProvideItemRequestService(),
                    ProvideAnalyticsSubject(),
                    ProvideUserInfoRepository(),
                    ProvideCustomMemberContextMenuItems,
                    ProvideFeatureToggles(),
                    GetChatWithoutClanScreenProvider())
            );
        }

        private static UserInfoRepository ProvideUserInfoRepository()
        {
            return Provider.GetOrInstanciate<UserInfoRepository>(() => new Infraestructure.Clan.UserInfoRepositoryPlayerPrefs());
        }

        private static ChatService ProvideChatService()
        {
            return Provider.GetOrInstanciate<ChatService>(ChatFactory.CreateChatService);
        }

        /// <summary>
        /// The "IR" toggle is read on every call. When it is on, the cached
        /// SocialItemRequestService comes back; when it is off, a fresh DummyItemRequestService
        /// comes back each time, because that path is not stored in Provider.
        /// </summary>
        public static ItemRequestService ProvideItemRequestService()
        {
            return ProvideFeatureToggles().IsEnabled("IR") ? ItemRequestProvider.ProvideItemRequestService() : ItemRequestProvider.ProvideEmptyItemRequestService();
        }

        public static ClanService ProvideClanService()
        {
            return Provider.GetOrInstanciate<ClanService>(ClanFactory.CreateClanService);
        }

        private static UUIDGenerator ProvideUUIDGenerator()
        {
            return Provider.GetOrInstanciate<UUIDGenerator>(() => new UUIDGenerator());
        }

        /// <summary>
        /// Cached under the MessageServiceSocket type name, so every message and connection service
        /// built here wraps the same socket over the single NormalWebSocket.
        /// </summary>
        private static Core.Infraestructure.Messages.Socket ProvideSocket()
        {
            return Provider.GetOrInstanciate<MessageServiceSocket>(() => new MessageServiceSocket(ProvideNormalWebSocket()));
        }

        private static NormalWebSocket ProvideNormalWebSocket()
        {
            return Provider.GetOrInstanciate<NormalWebSocket>(() => new NormalWebSocket());
        }

        /// <summary>
        /// Not cached itself, but only called while ConnectionService is first built, so one ping
        /// service exists per cached connection service.
        /// </summary>
        private static PingService ProvidePingService()
        {
            return new PingServiceImpl(ProvideWebSocketMessageService());
        }

        /// <summary>
        /// ProvideWebSocketMessageService and ProvideMessageService both use the MessageService
        /// key. Whichever runs first creates the one WebSocketMessagesService, and the other
        /// returns that same object.
        /// </summary>
        public static MessageService ProvideWebSocketMessageService()
        {
            return Provider.GetOrInstanciate<MessageService>(()=> new WebSocketMessagesService(ProvideSocket(), ProvideUUIDGenerator()));
        }

        public static ConnectionService ProvideConnectionService()
        {
            return Provider.GetOrInstanciate<ConnectionService>(() => new ConnectionService(ProvideSocket(), ProvidePingService(),
                Scheduler.DefaultSchedulers.AsyncConversions, Scheduler.DefaultSchedulers.TimeBasedOperations,
                Scheduler.MainThread, ProvideInternetNotifier()));
        }

        public static MessageService ProvideMessageService()
        {
            return Provider.GetOrInstanciate<MessageService> (() =>new WebSocketMessagesService(ProvideSocket(), ProvideUUIDGenerator()));
        }

        /// <summary>
        /// Only reads Provider, so it returns the default value unless an InternetNotifier was
        /// stored under its type name beforehand. ConnectionService captures whatever this returns
        /// when it is first built.
        /// </summary>
        public static InternetNotifier ProvideInternetNotifier()
        {
            return Provider.Get<InternetNotifier>();
        }

        public static Log ProvideLog()
        {
            return Provider.GetOrInstanciate<Log>(() => new Log("SocialModule"));
        }

        /// <summary>
        /// The one FeatureToggle read by SocialService, the item request choice, the chat context
        /// menu item and the first time popup params.
        /// </summary>
        public static FeatureToggle ProvideFeatureToggles()
        {
            return Provider.GetOrInstanciate<FeatureToggle>(() => new FeatureToggle());
        }

        /// <summary>
        /// These keys replace the type name as the Provider key, so a Transform, Popup or
        /// Func&lt;string&gt; stored here does not clash with another entry of the same type stored
        /// under its type name.
        /// </summary>
        private static string PopupKey = "popupKey";
        private static string BenefitPopupKey = "benefitPopupKey";
        private static string PopupContainerKey = "popupContainerKey";

        /// <summary>
        /// SocialService and SocialItemRequestService both receive this same cached subject.
        /// </summary>
        public static ISubject<AnalyticsEvent> ProvideAnalyticsSubject()
        {
            return Provider.GetOrInstanciate<ISubject<AnalyticsEvent>>(() => new Subject<AnalyticsEvent>());
        }

        public static UXInfo ProvideUXInfo()
        {
            return Provider.GetOrInstanciate<UXInfo>(() => new UXInfoPlayerPrefs());
        }

        public static GenerateFirstTimePopupParams ProvideGenerateFirstTimePopupParams()
        {
            // The texts, the clan service's feature toggle and the social feature toggles are read
            // once, when the params are first built.
            return Provider.GetOrInstanciate<GenerateFirstTimePopupParams>(() =>
                new GenerateFirstTimePopupParams(I18N.GetInstance().i18nTexts,
                    ProvideClanService().ProvideFeatureToggle(), ProvideFeatureToggles()));
        }

        public static Almenix.Presentation.Navigations.Navigator ProvideClanNavigator()
        {
            // Not cached here; each call asks the clan service for its navigator.
            return ProvideClanService().ProvideNavigator();
        }
        
        /// <summary>
        /// The friends, global and local ranking services are cached under their concrete type
        /// names, and all share the one message service and ranking connection service.
        /// ProvidePlayerRankingService combines the global and local ones.
        /// </summary>
        public static RankingService ProvideFriendsRankingService()
        {
            return Provider.GetOrInstanciate<FriendsRankingService>(() => new FriendsRankingService(ProvideWebSocketMessageService(), ProvideUsersRankingConnectionService()));
        }

        /// <summary>
        /// UnionWith adds into the cached set, so items already present by the set's equality are
        /// not added twice, and an item put in when the set was created stays.
        /// </summary>
        public static void SetCustomMemberContextMenuItems(IEnumerable<MemberContextMenuItem> memberContextMenuItems)
        {
            ProvideCustomMemberContextMenuItems().UnionWith(memberContextMenuItems);
        }

        /// <summary>
        /// The set is built once, so whether it starts with the chat item depends only on what
        /// ProvideChatContextMenuItem returns at that first call.
        /// </summary>
        private static HashSet<MemberContextMenuItem> ProvideCustomMemberContextMenuItems()
        {
            return Provider.GetOrInstanciate<HashSet<MemberContextMenuItem>>(() =>
            {
                var set = new HashSet<MemberContextMenuItem>();
                ProvideChatContextMenuItem().Do(chat => set.Add(chat));
                return set;
            });
        }

        private static Maybe<MemberContextMenuItem> ProvideChatContextMenuItem()
        {
            // On the path that yields an item, choosing it calls
            // SocialModuleOpenChatSingle.Execute with the member's id and "clan_context_menu". The
            // other path gives Nothing, so the set starts empty.
            return ProvideFeatureToggles().SelectOrElse("CS", () => MemberContextMenuItem.ForAllMembersExceptLoggedUser("CMChat", "TID_CHAT_VERB",
                member => ProvideSocialModuleOpenChatSingle().Execute(member.Id, "clan_context_menu")).ToMaybe(),
                () => Maybe<MemberContextMenuItem>.Nothing);
        }
        
        /// <summary>
        /// The observable and the observer are the same cached subject. OnNext on the observer, as
        /// the no-chat screen button does, reaches every subscriber of the observable.
        /// </summary>
        public static UniRx.IObservable<SocialModuleTabsChange> ProvideSocialModuleTabsChangeObservable()
        {
            return ProvideSocialModuleTabsChangeSubject();
        }
        
        public static UniRx.IObserver<SocialModuleTabsChange> ProvideSocialModuleTabsChangeObserver()
        {
            return ProvideSocialModuleTabsChangeSubject();
        }
        
        private static ISubject<SocialModuleTabsChange> ProvideSocialModuleTabsChangeSubject()
        {
            return Provider.GetOrInstanciate<ISubject<SocialModuleTabsChange>>(() => new Subject<SocialModuleTabsChange>());
        }

        private static SocialModuleOpenChatSingle ProvideSocialModuleOpenChatSingle()
        {
            return Provider.GetOrInstanciate<SocialModuleOpenChatSingle>(() => new SocialModuleOpenChatSingle(ProvideChatService()));
        }

        public static RankingService ProvidePlayerRankingGlobalService()
        {
            return Provider.GetOrInstanciate<PlayerRankingGlobalService>(() => new PlayerRankingGlobalService(ProvideWebSocketMessageService(), ProvideUsersRankingConnectionService()));
        }

        /// <summary>
        /// The players' ranking the ranking module shows, by location, over the global and local
        /// services.
        /// </summary>
        public static UsersRanking.Core.Domain.RankingService ProvidePlayerRankingService()
        {
            return Provider.GetOrInstanciate<PlayerRankingByLocationService>(() =>
                new PlayerRankingByLocationService(ProvidePlayerRankingGlobalService(), ProvidePlayerRankingLocalService()));
        }

        public static RankingService ProvidePlayerRankingLocalService()
        {
            return Provider.GetOrInstanciate<PlayerRankingLocalService>(() => new PlayerRankingLocalService(ProvideWebSocketMessageService(), ProvideUsersRankingConnectionService()));
        }

        private static RankingConnectionService ProvideUsersRankingConnectionService()
        {
            return Provider.GetOrInstanciate<RankingConnectionService>(() => new UsersRankingConnectionService(ProvideConnectionService()));
        }

        public static GetLocation ProvideGetLocation()
        {
            return Provider.GetOrInstanciate<GetLocation>(() => new GetLocation(ProvideUserLocationService(), ProvideGeoIpService(), ProvideLocationSubject(), ProvideCountryService()));
        }

        private static UserLocationService ProvideUserLocationService()
        {
            return Provider.GetOrInstanciate<UserLocationService>(() => new LocalUserLocationService());
        }

        private static CountryService ProvideCountryService()
        {
            // ProvideLocalizedResourcesCountryService creates a new object on each call, so
            // caching happens only here.
            return Provider.GetOrInstanciate<CountryService>(ProvideLocalizedResourcesCountryService);
        }

        private static CountryService ProvideLocalizedResourcesCountryService()
        {
            return new LocalizedResourcesCountryService();
        }

        private static GeoIpService ProvideGeoIpService()
        {
            return Provider.GetOrInstanciate<GeoIpService>(() => new GeoIpService(ProvideGetGeoIp()));
        }

        private static Commons.Infrastucture.GeoIpLocation.GetGeoIp ProvideGetGeoIp()
        {
            return Provider.GetOrInstanciate<Commons.Infrastucture.GeoIpLocation.GetGeoIp>(() => new Commons.Infrastucture.GeoIpLocation.GetGeoIp());
        }

        private static Subject<Infraestructure.Utils.LocationInfo> ProvideLocationSubject()
        {
            return Provider.GetOrInstanciate<Subject<Infraestructure.Utils.LocationInfo>>(() => new Subject<Infraestructure.Utils.LocationInfo>());
        }

        /// <summary>
        /// Returns a factory, not a screen. Each invocation loads the NoChatScreen prefab from
        /// Resources, instantiates a new copy and fills in its texts, and the copy's button pushes
        /// a clan tab change through the shared tab subject.
        /// </summary>
        public static Func<GameObject> GetChatWithoutClanScreenProvider()
        {
            return () =>
            {
                var   gameObject = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("SocialModule/Screens/NoChatScreen"));
                var   controller  = gameObject.GetComponent<NoChatScreenController>();
                var i18n        = I18N.GetInstance().i18nTexts;
                controller.SetMessage(i18n.GetText("TID_clan_join_txt"));
                controller.ShowButton(i18n.GetText("TID_clan_explore"));
                controller.OnButtonClick(() => ProvideSocialModuleTabsChangeObserver().OnNext(SocialModuleTabsChange.ForClan()));
                return gameObject;
            };
        }

        public static void SetPopupContainer(Transform popupContainer)
        {
            Provider.Set<Transform>(popupContainer, PopupContainerKey);
        }

        public static Transform ProvidePopupContainer()
        {
            return Provider.Get<Transform>(PopupContainerKey);
        }

        public static void SetPopup(Popup popup)
        {
            Provider.Set<Popup>(popup, PopupKey);
        }

        /// <summary>
        /// Returns whatever SetPopup stored. If nothing is there, it creates a DefaultBenefitPopup
        /// and stores it under the same key, so later calls keep returning that popup.
        /// </summary>
        public static Popup ProvidePopup()
        {
            return Provider.GetOrInstanciate<Popup>(() => new DefaultBenefitPopup(), PopupKey);
        }

        public static void SetUserAvatarResolver(Action<Transform, ContactInfo> action)
        {
            Provider.Set<Action<Transform, ContactInfo>>(action);
        }

        public static Action<Transform, ContactInfo> ProvideUserAvatarResolver()
        {
            // Keyed by the full type name of Action<Transform, ContactInfo>; returns null until
            // SetUserAvatarResolver has run.
            return Provider.Get<Action<Transform, ContactInfo>>();
        }
        
        public static void SetBenefitPopup(Func<string> benefitPopup)
        {
            Provider.Set<Func<string>>(benefitPopup, BenefitPopupKey);
        }

        /// <summary>
        /// Wraps the stored function in a Maybe, which gives Nothing when SetBenefitPopup has not
        /// been called.
        /// </summary>
        public static Maybe<Func<string>> ProvideBenefitPopup()
        {
            return Provider.Get<Func<string>>(BenefitPopupKey).ToMaybe();
        }
        
    }
}
