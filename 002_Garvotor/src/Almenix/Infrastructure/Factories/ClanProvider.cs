/*
 * Builds the clan feature's object graph as a static composition root. Each Provide method
 * assembles its object from other Provide methods and hands the construction to
 * Provider.GetOrInstanciate as a lambda, or reads back something the host stored with
 * Provider.Set. A few channels are threaded through many consumers. The ClanEvent subject reaches
 * creation, lookup, expulsion, leaving and joining. The members-amount subject links remote and
 * local clan lookups, and the location subject links GetLocation with the location cache.
 * ProvideInit gathers the background processes into one Init, and the member context menu is
 * composed from built-in items, feature toggles and host-supplied items.
 */
using Almenix.Core.Actions.Clans;
using Almenix.Core.Actions.Connection;
using Almenix.Core.Actions.Geolocation;
using Almenix.Core.Configurations;
using Almenix.Core.Domain.Clans;
using Almenix.Core.Domain.Clans.Events;
using Almenix.Core.Domain.Clans.Service;
using Almenix.Core.Domain.Countries;
using Almenix.Core.Domain.FeatureToggles;
using Almenix.Core.Infrastructure.Clans;
using Almenix.Core.Infrastructure.Connection;
using Almenix.Core.Infrastructure.Utils;
using Almenix.Core.Processors;
using Almenix.Core.Processors.Clans;
using Almenix.Infrastructure.Countries;
using Almenix.Presentation.Clans;
using Almenix.Presentation.Clans.Actions;
using Almenix.Presentation.Clans.Actions.Profiles;
using Almenix.Presentation.Navigations;
using Almenix.Utils;
using Commons.Infrastucture.GeoIpLocation;
using Almenix.Core.Infrastructure.Emblems;
using Garvotor.I18n;
using Garvotor.Utils;
using Functional.Maybe;
using System.Collections.Generic;
using UniRx;

namespace Almenix.Infrastructure.Factories
{
    using Core.Actions;
    using Core.Processors;
    using Utils;

    public static class ClanProvider
    {
        public static CountryService ProvideCountryService()
        {
            // The private factory is passed as a method group, so the concrete
            // LocalizedResourcesCountryService type is named in one place only; swapping the
            // implementation means changing that single method.
            return Provider.GetOrInstanciate(ProvideLocalizedResourcesCountryService);
        }
        private static CountryService ProvideLocalizedResourcesCountryService()
        {
            return new LocalizedResourcesCountryService();
        }
        public static MessagesService ProvideMessagesService()
        {
            // Nothing in this class creates a MessagesService, so one has to be registered in
            // Provider before any factory that takes it runs, including the clan service,
            // connection checks and the Init processes.
            return Provider.Get<MessagesService>();
        }

        public static Init ProvideInit()
        {
            // Init receives the two clan-sync processes, the expel process, the location cache and
            // the match-request process from MatchRequestProvider; building it pulls in the clan
            // service, repository, navigator and the shared subjects through those factories.
            return Provider.GetOrInstanciate(() => new Init(
                ProvideRetriveClanWhenClanIsOutOfDate(),
                ProvideProcessExpelClan(),
                ProvideCacheuserLocationWhenItChanges(),
                ProvideRetriveClanWhenReconnection(),
                MatchRequestProvider.ProvideProcessMatchRequestCreated()
            ));
        }

        private static CacheUserLocationWhenItChanges ProvideCacheuserLocationWhenItChanges()
        {
            // The location subject given here is the same one ProvideGetLocation passes to
            // GetLocation, which is the link between the location lookup and this cache.
            return Provider.GetOrInstanciate(() => new CacheUserLocationWhenItChanges(ProvideLocationSubject(), ProvideGetLocation()));
        }

        private static ProcessExpelClan ProvideProcessExpelClan()
        {
            return Provider.GetOrInstanciate(() => new ProcessExpelClan(ProvideMessagesService(), ProvideClanSubject(), ProvideClanRepository(),
                    ProvideNavigator(), ProvideI18nTexts()));
        }

        private static Startable ProvideRetriveClanWhenClanIsOutOfDate()
        {
            // Returned as Startable rather than its concrete type, so Init only sees something to
            // start; the same shared ClanEvent subject and repository are used as in the
            // user-facing actions.
            return Provider.GetOrInstanciate(() => new RetrieveClanWhenClanIsOutOfDate(ProvideMessagesService(), ProvideGetRemoteClan(), ProvideClanSubject(), ProvideClanRepository()));
        }
        private static Startable ProvideRetriveClanWhenReconnection()
        {
            return Provider.GetOrInstanciate(() => new SyncClanWhenUserGetsConnection(ProvideMessagesService(), ProvideGetRemoteClan(), ProvideClanRepository(), ProvideClanSubject(), ProvideNavigator()));
        }

        public static Garvotor.Utils.Log ProvideLog()
        {
            // The string passed to Log is used exactly as written, with its mixed casing.
            return Provider.GetOrInstanciate(() => new Garvotor.Utils.Log("AlmeNix"));
        }

        public static CreateClan ProvideCreateClan()
        {
            // Clan creation needs the repository and MapClan as well as the service, and publishes
            // through the ClanEvent subject that ProvideClanObservable exposes.
            return Provider.GetOrInstanciate(() => new CreateClan(ProvideClanService(),ProvideClanRepository(), ProvideMapClan(), ProvideClanSubject()));
        }

        public static UpdateClan ProvideUpdateClan()
        {
            return Provider.GetOrInstanciate(() => new UpdateClan(ProvideClanService()));
        }
        private static MapClan ProvideMapClan()
        {
            // MapClan needs both country and emblem lookups; both the repository and the remote
            // clan lookups receive it.
            return Provider.GetOrInstanciate(() => new MapClan(ProvideCountryService(), ProvideEmblemService()));
        }

        public static Almenix.Core.Domain.Clans.Emblems.EmblemService ProvideEmblemService()
        {
            return Provider.GetOrInstanciate<Almenix.Core.Domain.Clans.Emblems.EmblemService>(() => new InMemoryEmblemService());
        }

        public static ClanService ProvideClanService()
        {
            // The explicit type argument makes the entry be requested as ClanService while a
            // WebSocketClanService is built, so consumers depend only on the interface.
            return Provider.GetOrInstanciate<ClanService>(() => new WebSocketClanService(ProvideMessagesService()));
        }

        private static UUIDGenerator ProvideUUIDGenerator()
        {
            return Provider.GetOrInstanciate(() => new UUIDGenerator());
        }

        public static IObservable<ClanEvent> ProvideClanObservable()
        {
            // The subject itself is returned, only typed as IObservable, so a caller can still
            // cast it back and push events; compare ProvideClanMembersAmountObservable, which
            // wraps with AsObservable.
            return ProvideClanSubject();
        }
        public static UniRx.Subject<ClanEvent> ProvideClanSubject()
        {
            return Provider.GetOrInstanciate(() => new UniRx.Subject<ClanEvent>());
        }

        public static Subject<int> ProvideClanMembersAmountSubject()
        {
            return Provider.GetOrInstanciate(() => new Subject<int>());
        }

        public static IObservable<int> ProvideClanMembersAmountObservable()
        {
            // AsObservable hides the subject, so subscribers through this method cannot emit
            // counts; GetRemoteClan and GetLocalClan emit them through the subject itself.
            return ProvideClanMembersAmountSubject().AsObservable();
        }

        public static UniRx.Subject<AnalyticsEvent> ProvideClanAnalyticsEventSubject()
        {
            return Provider.GetOrInstanciate(() => new UniRx.Subject<AnalyticsEvent>());
        }
        public static IObservable<AnalyticsEvent> ProvideClanAnalyticsEventsObservable()
        {
            return ProvideClanAnalyticsEventSubject();
        }

        public static Navigator ProvideNavigator()
        {
            return Provider.GetOrInstanciate<Navigator>(() => new UnityNavigator());
        }

        /// <summary>
        /// The prefab paths the host gave through AlmeNix.SetClanPrefabProvider.
        /// </summary>
        public static ClanPrefabProvider ProvideClanPrefabProvider()
        {
            // Like the messages service, this is only read, so the host must have registered a
            // ClanPrefabProvider first.
            return Provider.Get<ClanPrefabProvider>();
        }

        public static void SetLocalizedResources(I18nTexts i18NTexts)
        {
            Provider.Set(i18NTexts);
        }
        public static I18nTexts ProvideI18nTexts()
        {
            // Texts are read from the I18N instance, not from Provider, so this call does not
            // return what SetLocalizedResources stores.
            return I18N.GetInstance().i18nTexts;
        }

        public static GetRemoteClan ProvideGetRemoteClan()
        {
            // Remote clan retrieval pushes member counts into the same subject GetLocalClan uses,
            // so both local and remote loads feed one observable.
            return Provider.GetOrInstanciate(() => new GetRemoteClan(ProvideClanService(), ProvideMapClan(), ProvideClanMembersAmountSubject()));
        }

        public static GetClanById ProvideGetClanById()
        {
            return Provider.GetOrInstanciate(() => new GetClanById(ProvideClanService(), ProvideMapClan(), ProvideClanSubject()));
        }

        public static GetOnlineMembers ProvideGetOnlineMembers()
        {
            return Provider.GetOrInstanciate(() => new GetOnlineMembers(ProvideClanService()));
        }

        public static GetLocalClan ProvideGetLocalClan()
        {
            return Provider.GetOrInstanciate(() => new GetLocalClan(ProvideClanRepository(), ProvideClanMembersAmountSubject()));
        }

        public static DispatchOpenProfileNotification ProvideDispatchOpenProfileNotification()
        {
            return Provider.GetOrInstanciate(() => new DispatchOpenProfileNotification(UserProvider.ProvideUserInfoEventSubject(), ProvideClanRepository()));
        }

        public static TryToExpelClanUser ProvideTryToExpelClanUser()
        {
            // The expel flow needs the navigator and texts for its prompt, the raw ExpelClanUser
            // action, the analytics subject, a by-id lookup and the repository; all of them come
            // from this class.
            return Provider.GetOrInstanciate(() => new TryToExpelClanUser(ProvideNavigator(), ProvideI18nTexts(), ProvideExpelClanUser(), 
            ProvideClanAnalyticsEventSubject(), ProvideGetClanById(), ProvideClanSubject(), ProvideClanRepository()));
        }

        public static GetClansRanking ProvideGetClansRanking()
        {
            // Country and general rankings use separate in-memory repositories, keyed apart in
            // ProvideCountryClansRankingRepository and ProvideGeneralClansRankingRepository.
            return Provider.GetOrInstanciate(() => new GetClansRanking(ProvideCountryClansRankingRepository(), ProvideGeneralClansRankingRepository(), ProvideClanService()));
        }

        public static UserClanRepository ProvideClanRepository()
        {
            // Stored under the UserClanRepository interface; every factory that reads or writes
            // the user's clan goes through this method.
            return Provider.GetOrInstanciate<UserClanRepository>(()=> new PlayerPrefsUserClanRepository(ProvideMapClan()));
        }

        public static IsConnected ProvideIsConnected()
        {
            return Provider.GetOrInstanciate(() => new IsConnected(ProvideMessagesService()));
        }

        public static IObservable<Clan> ProvideClanChangesObservable()
        {
            return ProvideClanChangesSubject();
        }
        public static UniRx.Subject<Clan> ProvideClanChangesSubject()
        {
            return Provider.GetOrInstanciate(() => new UniRx.Subject<Clan>());
        }

        public static SearchClan ProvideSearchClan()
        {
            return Provider.GetOrInstanciate(() => new SearchClan(ProvideClanService(), ProvideHighlightClansRepository()));
        }

        public static AddClanUser ProvideAddClanUser()
        {
            return Provider.GetOrInstanciate(() => new AddClanUser(ProvideClanService(), ProvideClanSubject()));
        }

        public static LeaveClan ProvideLeaveClan()
        {
            return Provider.GetOrInstanciate(() => new LeaveClan(ProvideClanService(), ProvideClanRepository(), ProvideClanSubject()));
        }

        public static ExpelClanUser ProvideExpelClanUser()
        {
            return Provider.GetOrInstanciate(() => new ExpelClanUser(ProvideClanService()));
        }

        public static GetGeoIp ProvideGetGeoIp()
        {
            return Provider.GetOrInstanciate(() => new GetGeoIp());
        }

        public static GetConnectionChanges ProvideGetConnectionChanges()
        {
            return Provider.GetOrInstanciate(() => new GetConnectionChanges(ProvideMessagesService()));
        }

        public static GetLocation ProvideGetLocation()
        {
            // GetLocation combines the stored user location, country data, GeoIP lookup and the
            // location subject.
            return Provider.GetOrInstanciate(() => new GetLocation(ProvideUserLocationService(), ProvideCountryService(), ProvideGeoIpService(), ProvideLocationSubject()));
        }

        private static UserLocationService ProvideUserLocationService()
        {
            return Provider.GetOrInstanciate<UserLocationService>(() => new LocalUserLocationService());
        }
        private static UniRx.Subject<LocationInfo> ProvideLocationSubject()
        {
            return Provider.GetOrInstanciate(() => new UniRx.Subject<LocationInfo>());
        }

        public static GeoIpService ProvideGeoIpService()
        {
            return Provider.GetOrInstanciate(() => new GeoIpService(ProvideGetGeoIp()));
        }

        public static ClansRepository ProvideHighlightClansRepository()
        {
            // All three ClansRepository entries share one type, so the string key passed with each
            // ("highlight", "country_ranking", "general_ranking") is what lets Provider tell them
            // apart.
            return Provider.GetOrInstanciate<ClansRepository>(()=> new InMemoryClanListRepository(), "highlight");
        }

        public static ClansRepository ProvideCountryClansRankingRepository()
        {
            return Provider.GetOrInstanciate<ClansRepository>(()=> new InMemoryClanListRepository(), "country_ranking");
        }

        public static ClansRepository ProvideGeneralClansRankingRepository()
        {
            return Provider.GetOrInstanciate<ClansRepository>(()=> new InMemoryClanListRepository(), "general_ranking");
        }

        public static StartView ProvideStartView()
        {
            return Provider.GetOrInstanciate(() => new StartView(ProvideGetLocalClan(), ProvideNavigator()));
        }

        public static HasLocalClan ProvideHasLocalClan()
        {
            return Provider.GetOrInstanciate(() => new HasLocalClan(ProvideClanRepository()));
        }

        public static CountDown ProvideCountDown()
        {
            // The countdown runs on UniRx's AsyncConversions default scheduler.
            return Provider.GetOrInstanciate(()=> new CountDown(Scheduler.DefaultSchedulers.AsyncConversions));
        }

        public static GetClanMemberName ProvideGetClanMemberName()
        {
            return Provider.GetOrInstanciate(()=> new GetClanMemberName(ProvideClanRepository()));
        }

        public static RestoreRemoteClan ProvideRestoreRemoteClan()
        {
            return Provider.GetOrInstanciate(() => new RestoreRemoteClan(ProvideGetRemoteClan(), ProvideClanSubject()));
        }

        public static IsUserInClan ProvideIsUserInClan()
        {
            return Provider.GetOrInstanciate(()=> new IsUserInClan(ProvideClanRepository()));
        }

        public static SwitchClan ProvideSwitchClan()
        {
            // Switching is composed from the leave and add-user actions plus the repository, so it
            // shares their service and ClanEvent subject.
            return Provider.GetOrInstanciate(() => new SwitchClan(ProvideLeaveClan(), ProvideAddClanUser(), ProvideClanRepository()));
        }

        public static SaveUserClan ProvideSaveUserClan()
        {
            return Provider.GetOrInstanciate(() => new SaveUserClan(ProvideClanRepository()));
        }

        /// <summary>
        /// How often the online members of the clan are asked for; the host may set it, otherwise
        /// the connection provider's default holds.
        /// </summary>
        public static void SetRequestOnlineMembersIntervalInMilliseconds(long milliseconds)
        {
            // The long is boxed as object and stored under RequestOnlineMembersIntervalID;
            // ProvideRequestOnlineMembersIntervalInMilliseconds reads that same key.
            Provider.Set<object>(milliseconds, RequestOnlineMembersIntervalID);
        }

        public static long ProvideRequestOnlineMembersIntervalInMilliseconds()
        {
            // The unboxing cast succeeds only if the stored object is a boxed long; the setter
            // stores one from its long parameter, and the fallback is the value produced by the
            // lambda.
            return (long) Provider.GetOrInstanciate<object>(() => Configuration.STATUS_REFRESH_TIME, RequestOnlineMembersIntervalID);
        }

        public static FeatureToggle ProvideFeatureToggle()
        {
            return Provider.GetOrInstanciate(()=> new FeatureToggle());
        }

        public static System.Func<IObservable<string[]>> ProvideGetOtherClanMembersObservable()
        {
            // The lambda calls Execute while the entry is being built, and the function Execute
            // returns is what gets stored; each call of that function yields an observable of
            // member identifiers.
            return Provider.GetOrInstanciate<System.Func<IObservable<string[]>>>(() => new GetOtheClanMembers(ProvideHasLocalClan(), ProvideGetLocalClan()).Execute());
        }

        public static IObservable<string> ProvideInviteUserObservable()
        {
            // Every subscription enables the "invite-user" feature toggle, so the invite option is
            // switched on by whoever listens for invites; the subject is stored under
            // InviteUserSubjectID.
            return ProvideInviteUserSubject().DoOnSubscribe(() => ProvideFeatureToggle().Enable("invite-user"));
        }
        public static UniRx.ISubject<string> ProvideInviteUserSubject()
        {
            return Provider.GetOrInstanciate(() => new UniRx.Subject<string>(), InviteUserSubjectID);
        }

        public static void SetCustomMemberContextMenuItems(System.Func<IEnumerable<MemberContextMenuItem>> customMemberContextMenuItems)
        {
            // Stores the host's function, not its result; ProvideMemberContextMenuItems invokes it
            // on every call.
            Provider.Set(customMemberContextMenuItems);
        }
        private static Maybe<System.Func<IEnumerable<MemberContextMenuItem>>> GetCustomMemberContextMenuItems()
        {
            // ToMaybe turns a null result into Nothing, so when no custom items were set the union
            // step is skipped.
            return Provider.Get<System.Func<IEnumerable<MemberContextMenuItem>>>().ToMaybe();
        }

        /// <summary>
        /// The cached set of built-in items; items the host adds go into it and stay.
        /// </summary>
        public static HashSet<MemberContextMenuItem> ProvideInternalMemberContextMenuItems()
        {
            // The set is built once inside the lambda, so the "user-profile-navigation" toggle is
            // checked at that moment; later toggle changes do not add or remove the profile item.
            return Provider.GetOrInstanciate(() =>{
                var memberContextMenuItems = new HashSet<MemberContextMenuItem>(){
                    ProvideExpelContextMenuItem()
                };
                // The profile item is added only when ProvideProfileContextMenuItem yields a
                // value; otherwise the set holds just the expel item.
                ProvideProfileContextMenuItem().Do(profile => memberContextMenuItems.Add(profile));
                return memberContextMenuItems;
            });
        }

        public static HashSet<MemberContextMenuItem> ProvideMemberContextMenuItems()
        {
            var internals = ProvideInternalMemberContextMenuItems();
            // Custom items are added to a copy of the cached set, so each call reflects the
            // current factory output. Custom items that are equal
            // to existing ones collapse, because the HashSet uses their equality.
            var memberContextMenuItemsWithCustom = new HashSet<MemberContextMenuItem>(internals, internals.Comparer);
            // The host function is invoked on each call, so its current output is merged into the
            // copy while the internal set is left unchanged.
            GetCustomMemberContextMenuItems().Do(custom => memberContextMenuItemsWithCustom.UnionWith(custom()));
            return memberContextMenuItemsWithCustom;
        }

        private static MemberContextMenuItem ProvideExpelContextMenuItem()
        {
            // The expel action is resolved inside the click handler, so TryToExpelClanUser and its
            // dependencies are only built when a leader actually picks the item.
            return MemberContextMenuItem.ForOtherMembersWhenUserIsTheLeader("CMKickUser", "TID_CLAN_EXPEL", member => {
                ProvideTryToExpelClanUser().Execute(member);
            });
        }

        private static Maybe<MemberContextMenuItem> ProvideProfileContextMenuItem()
        {
            // SelectOrElse chooses between a profile item for all members and Nothing depending on
            // the "user-profile-navigation" toggle; picking it dispatches an open-profile
            // notification with the member's id and name.
            return ProvideFeatureToggle().SelectOrElse("user-profile-navigation", () => MemberContextMenuItem.ForAll("CMProfile", "TID_PROFILE", member => {
                ProvideDispatchOpenProfileNotification().Execute(member.Id, member.Name);
            }).ToMaybe(), () => Maybe<MemberContextMenuItem>.Nothing);
        }

        public static GetClanEmblemSprite ProvideGetClanEmblemSprite()
        {
            // The emblem sprite is derived from the local clan, not a remote lookup.
            return Provider.GetOrInstanciate(()=> new GetClanEmblemSprite(ProvideGetLocalClan()));
        }

        /// <summary>
        /// Key under which the invite-user subject is stored in Provider.
        /// </summary>
        private static string InviteUserSubjectID = "inviteUserSubjectID";
        /// <summary>
        /// Key shared by the interval setter and getter; both must use it for a host value to be
        /// seen.
        /// </summary>
        private const string RequestOnlineMembersIntervalID = "RequestOnlineMembersIntervalKey";
    }
}
