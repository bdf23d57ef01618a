/*
 * Connects the game to the social module. Initialize builds and configures the module instance
 * from environment settings and feature flags, registers it with AlmeNix, and subscribes to its
 * event streams; Shutdown disconnects and disposes those subscriptions. Clan events and the user's
 * clan lookup keep the PlayerDetails team flag current. Lives received through item requests are
 * claimed and then shown in a popup. Other members expose module streams to presenters:
 * contributor rewards, created matches and a combined unread badge count. Initialize must run
 * before ObserveUnreadNotificationsCount, which reads the item request module that Initialize
 * sets.
 */
using System;
using Almenix.Core;
using Almenix.Core.Domain.Clans;
using Garvotor.Sylania.Authentication.Core;
using Garvotor.Sylania.ItemRequest.Core.Actions;
using Garvotor.Sylania.ItemRequest.Presentation.Popups;
using Garvotor.Sylania.PlayerSettings.Core.Actions;
using Garvotor.Sylania.Shared.Core.Service;
using Garvotor.Sylania.Social.Core;
using Garvotor.Sylania.Social.Core.Actions;
using Garvotor.Sylania.Social.Core.Messages;
using Garvotor.Sylania.Social.Presentation;
using Garvotor.Sylania.Social.UnityDelivery;
using Garvotor.I18n;
using Garvotor.Presentation.Views.Toasts;
using Garvotor.Utilities.Rx;
using ItemRequests;
using ItemRequests.Presentation.Model;
using UniRx;
using UsersRanking;
using LogState = Garvotor.Utils.Log.State;

namespace Garvotor.Sylania.Social.Infrastructure
{
    public class SocialModuleAdapter : ISocialModule
    {
        private readonly InternetChecker internetChecker;
        private readonly PlayerDetails playerDetails;
        private readonly FeatureChecker featureChecker;
        private readonly SocialModulePopupContainer popupContainer;
        private readonly TrackSocialModuleEvent trackSocialModuleEvent;
        private readonly ClaimReceivedLivesAction claimReceivedLivesAction;
        private readonly ItemRequestStarter itemRequestStarter;
        /// <summary>
        /// Collects the subscriptions made by Initialize and by each lives claim, so Shutdown can
        /// dispose them together.
        /// </summary>
        private readonly Disposer subscriptions = Disposer.Create();
        private readonly SylaniaFirstTimePopupProvider firstTimePopupProvider;
        private readonly RetrieveAccountSettings retrieveAccountSettings;

        /// <summary>
        /// Built in Initialize, which then attaches the item request and ranking modules to it.
        /// </summary>
        private SocialModule.Presentation.SocialModule instance;
        /// <summary>
        /// Starts as a plain ItemRequestModule and is replaced by the starter's module when item
        /// requests are enabled; the unread count reads whichever module is current.
        /// </summary>
        private ItemRequestModule itemRequestModuleInstance;

        public SocialModuleAdapter()
        {
        }

        public SocialModuleAdapter(
            InternetChecker internetChecker,
            PlayerDetails playerDetails,
            FeatureChecker featureChecker,
            SocialModulePopupContainer popupContainer,
            TrackSocialModuleEvent trackSocialModuleEvent,
            ClaimReceivedLivesAction claimReceivedLivesAction,
            ItemRequestStarter itemRequestStarter,
            SylaniaFirstTimePopupProvider firstTimePopupProvider)
        {
            this.internetChecker = internetChecker;
            this.playerDetails = playerDetails;
            this.featureChecker = featureChecker;
            this.popupContainer = popupContainer;
            this.trackSocialModuleEvent = trackSocialModuleEvent;
            this.claimReceivedLivesAction = claimReceivedLivesAction;
            this.itemRequestStarter = itemRequestStarter;
            this.firstTimePopupProvider = firstTimePopupProvider;
        }

        /// <summary>
        /// Steps run in a fixed order. Texts are set before the module is built. The item request
        /// module, AlmeNix options and clan prefab provider are set before instance.Init. The
        /// member menu item, popup container and subscriptions come after it.
        /// </summary>
        public void Initialize()
        {
            I18N.Init(new SylaniaI18NTexts());
            instance = SocialModule.Presentation.SocialModule.WithAppCode(SocialModuleConfiguration.AppCode)
                .WithFirstTimePopupProvider(firstTimePopupProvider)
                .InternetNotifier(new SylaniaInternetNotifier(internetChecker))
                .ChatEndpoint(SocialModuleConfiguration.ChatEndpointCode)
                .ClanEndpoint(SocialModuleConfiguration.TeamsEndpointCode)
                .PlatformEndpoint(SocialModuleConfiguration.PlatformEndpointRest)
                .LogState(LogState.Info)
                .ChatBottomOffset(50);
            
            // A default module is attached first, so the instance has one even when the item
            // request flag is off; SetupItemRequest may replace it.
            itemRequestModuleInstance = new ItemRequestModule();
            instance.ItemRequest(itemRequestModuleInstance);
            if (featureChecker.IsItemRequestEnabled())
            {
                SetupItemRequest();
            }

            if (featureChecker.IsFriendlyTeamDuelEnabled())
            {
                // Registers the same AsyncMatch instance that OnMatchCreated observes.
                AlmeNix.SetAsyncMatch(AsyncMatch.Instance);
            }

            if (featureChecker.IsTeamsOnlineStatusEnabled())
            {
                // Online member polling is switched on only under its flag, with the interval set
                // before enabling it.
                AlmeNix.SetRequestOnlineMembersInterval(2000);
                AlmeNix.EnableOnlineMembers();
            }

            var clanPrefabProvider = new SylaniaClanPrefabProvider();
            AlmeNix.SetClanPrefabProvider(clanPrefabProvider);
            instance.Init();

            // Registers an expel entry for the member context menu; choosing it calls
            // ExpelClanUser for that member with 0L as the second argument.
            AlmeNix.AddMemberContextMenuItem(MemberContextMenuItem.ForOtherMembersWhenUserIsTheLeader("CMKickUser", "TID_clan_expel",
                member => { AlmeNix.ExpelClanUser(member, 0L); }));
            if (featureChecker.IsRankingEnabled())
            {
                SetupRankingModule();
            }

            // The social module and the toast both parent their UI to the same popup container.
            SocialModule.Presentation.SocialModule.SetPopupContainer(popupContainer.GetPopupContainer());
            ToastProvider.GetInstance().Toast.SetParent(popupContainer.GetPopupContainer());
            subscriptions.Add(ObserveAnalytics(trackSocialModuleEvent));
            subscriptions.Add(ObservePlayerJoinOrLeaveEvent(playerDetails));
            subscriptions.Add(ObservePlayerHasTeam());
            // Lives claiming is subscribed only under the same flag that set up item requests.
            if (featureChecker.IsItemRequestEnabled())
            {
                subscriptions.Add(ObserveReceivedLives());
            }
        }

        /// <summary>
        /// Disconnects first, then disposes every collected subscription, including lives claims
        /// still in progress.
        /// </summary>
        public void Shutdown()
        {
            SocialModule.Presentation.SocialModule.Disconnect();
            subscriptions.Dispose();
        }

        public void SetUserLocation(string location)
        {
            // A null location is ignored and not forwarded to the module.
            if (location != null) SocialModule.Presentation.SocialModule.SetUserLocation(location);
        }

        public void EnablePopup()
        {
            popupContainer.SetOnFocusIn();
        }

        public void DisablePopup()
        {
            popupContainer.SetOnFocusOut();
        }

        /// <summary>
        /// The flags are read on each call. When both item request and contribution reward are on,
        /// each contribution is moved to the main thread and converted to an ItemToClaim. Otherwise
        /// a fresh Subject is returned that nothing else holds, so it never emits.
        /// </summary>
        public IObservable<ItemToClaim> OnRewardAsContributor() =>
            featureChecker.IsItemRequestEnabled() && featureChecker.IsContributionRewardEnabled()
                ? SocialModule.Presentation.SocialModule.ObserveContributionsToClaimAsContributor()
                    .ObserveOnMainThread()
                    .Select(e => e.GetContribution())
                    .Select(ParseItemContribution)
                : new Subject<ItemToClaim>();

        /// <summary>
        /// Targets are parsed with long.Parse, so a target that is not a decimal integer sends an
        /// error down the stream instead of an invitation.
        /// </summary>
        public IObservable<MatchInvitation> OnMatchCreated() =>
            AsyncMatch.Instance.ObserveAsyncMatchCreated()
                .Select(ev => new MatchInvitation(long.Parse(ev.Target)));

        /// <summary>
        /// Each call keeps its own pair of counters. Whichever source emits updates its counter,
        /// and the sum is emitted after every update. A source that has not emitted yet counts as
        /// zero, so 3 unread chats followed by 2 item requests yield 3 and then 5.
        /// </summary>
        public IObservable<int> ObserveUnreadNotificationsCount()
        {
            var chatBadge = 0;
            var itemRequestBadge = 0;
            return Observable.Merge(
                    Quadevel.QuadeVel.ObserveConversationsUnreadBadge().Do(unreadChats => { chatBadge = unreadChats; }),
                    itemRequestModuleInstance.ObserveUnreadItemRequestCount().Do(itemRequestCount =>
                    {
                        itemRequestBadge = itemRequestCount;
                    })
                )
                .ObserveOnMainThread()
                .Select(_ => chatBadge + itemRequestBadge);
        }

        /// <summary>
        /// The starter's module replaces the default one on the instance and in
        /// itemRequestModuleInstance, so badge counts come from the same module the instance uses.
        /// </summary>
        private void SetupItemRequest()
        {
            var itemRequestModule = itemRequestStarter.Initialize();
            if (featureChecker.IsContributionRewardEnabled())
            {
                itemRequestModule.EnableContributionReward();
            }

            instance.ItemRequest(itemRequestModule);
            itemRequestModuleInstance = itemRequestModule;
        }

        private void SetupRankingModule()
        {
            var prefabProvider = new SylaniaUserRankingPrefabProvider();
            // Attaches a ranking module built from its prefab provider and the social factory's
            // player ranking service.
            var userRankingModule = new UserRankingModule(prefabProvider, SocialModule.Core.Domain.Social.SocialFactory.ProvidePlayerRankingService);
            instance.UserRanking(userRankingModule);
        }

        private static IDisposable ObserveAnalytics(TrackSocialModuleEvent trackSocialModuleEvent)
        {
            // Analytics events are forwarded to the tracking action on the main thread.
            return SocialModule.Presentation.SocialModule.ObserveAnalyticsEvents()
                .ObserveOnMainThread()
                .Subscribe(trackSocialModuleEvent.Execute);
        }

        private static IDisposable ObservePlayerJoinOrLeaveEvent(PlayerDetails playerDetails)
        {
            // Do applies each clan event to the team flag; the empty Subscribe only keeps the
            // stream running until it is disposed.
            return AlmeNix.ObserveClanEvents()
                .Do(delegate(ClanEvent clanEvent) { SetUserHasTeam(playerDetails, clanEvent); })
                .Subscribe();
        }

        private IDisposable ObserveReceivedLives()
        {
            // Each contribution received as requester is moved to the main thread and claimed as
            // it arrives.
            return SocialModule.Presentation.SocialModule.ObserveContributionsToClaimAsRequester()
                .ObserveOnMainThread()
                .Select(e => e.GetContribution())
                .Do(ClaimReceivedLives)
                .Subscribe();
        }

        /// <summary>
        /// Claims the lives by their ids, request and item, and shows the reward popup for each
        /// amount the claim emits. The claim joins the shared subscriptions so Shutdown can dispose
        /// it.
        /// </summary>
        private void ClaimReceivedLives(ItemRequestContributionView contribution)
        {
            var subscription = claimReceivedLivesAction.Execute(contribution.Ids, contribution.ItemRequestId,
                    contribution.ItemId)
                .Subscribe(amount => ShowReceivedLives(contribution, amount));
            subscriptions.Add(subscription);
        }

        private void ShowReceivedLives(ItemRequestContributionView contribution, int amount)
        {
            ItemRequestRewardPopup.Show(popupContainer.GetPopupContainer(), contribution, amount);
        }

        private static ItemToClaim ParseItemContribution(ItemRequestContributionView contribution) =>
            new ItemToClaim(contribution.Ids, contribution.ItemRequestId, contribution.ItemId, contribution.TapPostion);

        /// <summary>
        /// Joining a new clan sets the flag to true; leaving or being expelled sets it to false;
        /// any other event leaves it unchanged.
        /// </summary>
        private static void SetUserHasTeam(PlayerDetails playerDetails, ClanEvent clanEvent)
        {
            if (clanEvent.IsNewClan())
            {
                playerDetails.SetHasTeam(true);
            }
            else if (clanEvent.IsLeaveClan() || clanEvent.IsExpelClan())
            {
                playerDetails.SetHasTeam(false);
            }
        }

        /// <summary>
        /// Sets the flag once the clan lookup completes: true if the lookup emitted any value,
        /// false if it completed empty. If it never completes, the flag is not set here.
        /// </summary>
        private IDisposable ObservePlayerHasTeam()
        {
            var hasClan = false;
            return
                AlmeNix.GetUserClan()
                    .Subscribe(_ => { hasClan = true; },
                        () => { playerDetails.SetHasTeam(hasClan); });
        }
    }
}
