/*
 * Acts as a facade that joins a clan service, a chat service, an item request service and a match
 * request service into one social feature. Init hands UI providers and avatar resolvers to the
 * services, initialises them and forwards their merged analytics into a shared subject. Connect
 * opens the server connection, records the user, pins the clan conversation and connects chat as
 * the ChatSingle toggle dictates, then listens for clan events that call back into the Process
 * methods here. Disconnect tears those pieces down, and most other public methods forward directly
 * to one service.
 */
using System;
using System.Collections.Generic;
using Almenix.Core.Domain.Clans;
using Almenix.Core.Domain.MatchRequests.Events;
using Almenix.Presentation.Clans;
using Almenix.Presentation.Clans.Dto;
using Quadevel.Core.Domain.Messages;
using Functional.Maybe;
using SocialModule.Core.Domain.Chat;
using static SocialModule.Core.Domain.Clan.ClanEvent;
using SocialModule.Core.Domain.Events;
using SocialModule.Core.Domain.ItemRequests;
using SocialModule.Core.Domain.MatchRequests;
using SocialModule.Core.FeatureToggles;
using SocialModule.Core.Infraestructure.Utils;
using SocialModule.Core.Processors.Connection;
using SocialModule.Presentation.Analytics;
using SocialModule.Presentation.UX;
using SocialModule.Presentation.UX.Popup;
using UniRx;
using UnityEngine;
using Clan = SocialModule.Core.Domain.Clan;

namespace SocialModule.Core.Domain.Social
{
    /// <summary>
    /// As a ClanEventProcessor it receives clan membership changes, pinning or unpinning the clan
    /// chat and, when ChatSingle is off, connecting or disconnecting chat together with clan
    /// membership.
    /// </summary>
    public class SocialService : ClanEventProcessor
    {
        private readonly Clan.ClanService clanService;
        private readonly ChatService chatService;
        private readonly ItemRequestService itemRequestService;
        private readonly MatchRequestService matchRequestService;
        /// <summary>
        /// Subscription that routes clan events back to this processor; it is created in Connect
        /// and disposed in Disconnect.
        /// </summary>
        private IDisposable clanEventsDisposable;
        /// <summary>
        /// The user id and password from Connect are kept so ProcessNewClanWithChat can connect
        /// chat later; Disconnect sets both to null.
        /// </summary>
        private string userId;
        private string password;
        /// <summary>
        /// Shared analytics sink: Init pushes the services' events into it, and
        /// ObserveAnalyticEvents and GetAnalyticsObserver return this same object, so events sent
        /// through the observer reach every subscriber of the observable.
        /// </summary>
        private readonly ISubject<AnalyticsEvent> analyticsSubject;
        private readonly UserInfoRepository userInfoRepository;
        private readonly FeatureToggle featureToggle;
        /// <summary>
        /// Supplies the screen that chat shows when there are no chats; it is handed to the chat
        /// service in Init.
        /// </summary>
        private readonly Func<GameObject> chatWithoutClanScreenProvider;
        private readonly Func<IEnumerable<MemberContextMenuItem>> customMemberContextMenuItemsProvider;
        private readonly ConnectionService connectionService;

        /// <summary>
        /// Only stores dependencies; nothing is configured or subscribed until Init and Connect are
        /// called.
        /// </summary>
        public SocialService(
            Clan.ClanService clanService,
            ChatService chatService,
            MatchRequestService matchRequestService,
            ConnectionService connectionService,
            ItemRequestService itemRequestService,
            ISubject<AnalyticsEvent> analyticsSubject,
            UserInfoRepository userInfoRepository,
            Func<IEnumerable<MemberContextMenuItem>> customMemberContextMenuItemsProvider,
            FeatureToggle featureToggle,
            Func<GameObject> chatWithoutClanScreenProvider)
        {
            this.clanService = clanService;
            this.chatService = chatService;
            this.matchRequestService = matchRequestService;
            this.connectionService = connectionService;
            this.itemRequestService = itemRequestService;
            this.analyticsSubject = analyticsSubject;
            this.userInfoRepository = userInfoRepository;
            this.customMemberContextMenuItemsProvider = customMemberContextMenuItemsProvider;
            this.featureToggle = featureToggle;
            this.chatWithoutClanScreenProvider = chatWithoutClanScreenProvider;
        }

        public IObservable<string> GetClanConversationId()
        {
            return clanService.GetClanConversationId();
        }

        public IObservable<bool> IsUserAClanMember()
        {
            return clanService.IsUserAClanMember();
        }

        /// <summary>
        /// Providers, avatar resolvers and navigation flags are set on the services before their
        /// Init calls, so each service starts already configured.
        /// </summary>
        public void Init()
        {
            chatService.SetNoChatsScreenProvider(chatWithoutClanScreenProvider);
            clanService.SetCustomMemberContextMenuItems(customMemberContextMenuItemsProvider);
            // Gives the clan service the user id held in the repository, the same value Connect
            // writes through SaveUserId.
            userInfoRepository.GetUserId().Do(clanService.SetConnectedUserId);
            ConfigureClanAvatarProvider();
            chatService.SetUserAvatarProvider(SocialFactory.ProvideUserAvatarResolver());
            ConfigureClanAvatarProvider();
            chatService.SetUserAvatarProvider(SocialFactory.ProvideUserAvatarResolver());
            // Profile navigation is switched on for chat and clan together, and only if
            // UserProfileNavigation is enabled at the moment Init runs; toggling the flag
            // afterwards does not reach these services.
            featureToggle.Do(SocialFeatures.UserProfileNavigation, () =>
            {
                chatService.EnableUserProfileNavigation();
                clanService.EnableUserProfileNavigation();
            });
            PopupSpriteService.LoadSprites();
            clanService.Init();
            chatService.Init();
            itemRequestService.Init();
            // Clan, chat and item request analytics are merged into one stream; SubscribeOn moves
            // the subscription work onto the AsyncConversions scheduler, and every event is then
            // passed into analyticsSubject.
            clanService.ObserveClanAnalyticsEvents()
                .Merge(chatService.ObserveChatAnalyticsEvents(), itemRequestService.ObserveItemRequestAnalyticsEvents())
                .SubscribeOn(Scheduler.DefaultSchedulers.AsyncConversions)
                .Subscribe(analyticsSubject);
        }
        
        /// <summary>
        /// Registers the callback chat uses to draw the pinned conversation's avatar: each call
        /// fetches the clan emblem and either updates an existing ClanEmblemAvatar under the given
        /// parent or replaces the parent's children with a new one.
        /// </summary>
        private void ConfigureClanAvatarProvider()
        {
            chatService.SetPinnedConversationAvatarProvider((parentTransform, conversationId) =>
            {
                clanService.GetClanEmblem()
                    .Subscribe(emblemSprite =>
                    {
                        // Reuse path: when a ClanEmblemAvatar already sits under the parent only
                        // its sprite changes, so repeated calls do not stack avatars.
                        parentTransform.GetComponentInChildren<ClanEmblemAvatar>().ToMaybe().Match(clanEmblemAvatar =>
                            {
                                clanEmblemAvatar.SetClanSprite(emblemSprite);
                            },
                            () =>
                            {
                                // Otherwise anything the parent holds is cleared first, so the new
                                // avatar becomes its only child.
                                DestroyChildren(parentTransform);
                                var clanAvatar = InstantiateClanAvatar();
                                clanAvatar.SetClanSprite(emblemSprite);
                                // SetParent keeps the world transform by default, which changes
                                // local scale and position, so both are reset to place the avatar
                                // at the parent's origin at unit scale.
                                clanAvatar.transform.SetParent(parentTransform);
                                clanAvatar.transform.localScale = Vector3.one;
                                clanAvatar.transform.localPosition = Vector3.zero;
                            });
                    });
            });
        }

        /// <summary>
        /// Object.Destroy takes effect only at the end of the frame, so childCount stays constant
        /// during the loop and every index stays valid; DetachChildren then empties the hierarchy
        /// at once, so the new avatar added right after is the only child.
        /// </summary>
        private static void DestroyChildren(Transform parent)
        {
            for (int index = 0; index < parent.childCount; index++) UnityEngine.Object.Destroy(parent.GetChild(index).gameObject);
            parent.DetachChildren();
        }

        /// <summary>
        /// Loads the avatar prefab from Resources and returns its ClanEmblemAvatar component, on
        /// which the caller sets the emblem sprite.
        /// </summary>
        private ClanEmblemAvatar InstantiateClanAvatar()
        {
            // Creates a new instance on every call; there is no pooling.
            var prefabGameObject = UnityEngine.Object.Instantiate(Resources.Load("SocialModule/Widgets/Avatar")) as GameObject;
            return prefabGameObject.GetComponent<ClanEmblemAvatar>();
        }

        public void AddClanToParent(Transform transform)
        {
            clanService.AddToParent(transform);
        }

        public void AddClanChatToParent(Transform transform, string conversationId)
        {
            chatService.AddClanConversationToParent(transform, conversationId);
        }
        public void AddConversationListToParent(Transform transform)
        {
            chatService.AddConversationListToParent(transform);
        }

        public void AddItemRequestToParent(Transform transform)
        {
            itemRequestService.AddToParent(transform);
        }
        
        public IObservable<int> ObserveUnreadItemRequestCount()
        {
            return itemRequestService.ObserveUnreadItemRequestCount();
        }

        public IObservable<Clan.ClanEvent> ObserveClanEvents()
        {
            return clanService.ObserveClanEvents();
        }

        /// <summary>
        /// Chat clicks carry a profile that is mapped to a UserInfoDto with its id and name, then
        /// merged with clan clicks so subscribers get both sources in one stream, in arrival order.
        /// </summary>
        public IObservable<UserInfoDto> ObserveUserClick()
        {
            return chatService.ObserveUserClick()
                .Select(profile => new UserInfoDto(profile.UserId, profile.UserName))
                .Merge(clanService.ObserveUserClick());
        }

        public IObservable<MatchRequestAcceptedEvent> ObserveMatchRequestAcceptedEvent()
        {
            return clanService.ObserveMatchRequestAcceptedEvents();
        }

        /// <summary>
        /// Example: with features IR and CS the address is ClanServer, a colon, AlmenixPort and
        /// "?features=IR,CS"; the proxy id is AppCode, a hyphen and the user id, so app code A and
        /// user 42 give "A-42". Only the connection service gets the proxy id; the other services
        /// and the repository get the plain userId.
        /// </summary>
        public void Connect(string userId, string password, List<string> features)
        {
            this.userId = userId;
            this.password = password;
            var connectionAddress = Configurations.ClanServer + ":" + Configurations.AlmenixPort + "?features=" + string.Join(",", features.ToArray());
            var proxyUserId = Configurations.AppCode + "-" + userId;
            connectionService.Connect(connectionAddress, proxyUserId, password);
            clanService.SetConnectedUserId(userId);
            userInfoRepository.SaveUserId(userId);
            itemRequestService.SetConnectedUser(userId);
            // Built but not yet subscribed: the pipeline drops null or empty conversation ids and
            // pins each remaining id in chat, and runs only when one of the branches below
            // subscribes to it.
            var pinConversationId = clanService.GetClanConversationId()
                .Where(conversationId => !string.IsNullOrEmpty(conversationId))
                .Do(chatService.PinConversation);

            // With ChatSingle on, chat connects at once whether or not the user has a clan; with
            // it off, chat connects each time a non-empty clan conversation id arrives, after Do
            // has pinned it, so a user without a clan gets no chat connection here.
            featureToggle.DoOrElse(SocialFeatures.ChatSingle,
                () =>
                {
                        pinConversationId.Subscribe();
                        chatService.Connect(userId, password);
                },
                () =>
                {
                    pinConversationId.Subscribe(conversationId =>
                    {
                        chatService.Connect(userId, password);
                    });
                });
            
            // Each clan event dispatches itself to this object's Process methods, so membership
            // changes after connecting are handled below.
            clanEventsDisposable = clanService.ObserveClanEvents().Subscribe(clanEvent => clanEvent.Process(this));
        }

        /// <summary>
        /// Clears the stored credentials, disconnects each service before the shared connection and
        /// then stops clan event handling; the null check covers Disconnect being called without an
        /// earlier Connect.
        /// </summary>
        public void Disconnect()
        {
            userId = null;
            password = null;
            clanService.Disconnect();
            chatService.Disconnect();
            itemRequestService.Disconnect();
            connectionService.Disconnect();
            clanEventsDisposable?.Dispose();
        }
        
        public void SetConnectedUsername(string username)
        {
            clanService.SetConnectedUsername(username);
        }

        public void SetUserLocation(string location)
        {
            clanService.SetUserLocation(location);
        }
        
        public void SetCustomMemberContextMenuItems(List<MemberContextMenuItem> memberContextMenuItems)
        {
            SocialFactory.SetCustomMemberContextMenuItems(memberContextMenuItems);
        }

        /// <summary>
        /// Runs when the user gains a clan with chat: the clan conversation is pinned and synced,
        /// and with ChatSingle off chat connects now, because in that mode chat follows clan
        /// membership.
        /// </summary>
        public void ProcessNewClanWithChat(string clanConversationId)
        {
            chatService.PinAndSyncConversation(clanConversationId);
            featureToggle.DoWhenDisabled(SocialFeatures.ChatSingle,
                () => { chatService.Connect(userId, password); });
        }

        public void ProcessNewClanWithoutChat()
        {
            
        }

        /// <summary>
        /// Mirror of joining: the clan conversation is unpinned, chat disconnects only when
        /// ChatSingle is off, and the match request service cancels its battle request.
        /// </summary>
        public void ProcessLeaveClan()
        {
            chatService.UnpinConversation();
            featureToggle.DoWhenDisabled(SocialFeatures.ChatSingle,
                () => { chatService.Disconnect(); });
			matchRequestService.CancelBattleRequest();
        }

        public void ProcessItemRequesttWithClan()
        {
           
        }
        
        /// <summary>
        /// Handler for the clan event about item requests without a clan; it logs the item request
        /// service out.
        /// </summary>
        public void ProcessItemRequesttWithoutClan()
        {
            itemRequestService.Logout();
        }
        
        /// <summary>
        /// The same container goes to the factory and to the clan and chat services, so popups from
        /// all three open in one place.
        /// </summary>
        public void SetPopupContainer(RectTransform popupContainer)
        {
            SocialFactory.SetPopupContainer(popupContainer);
            clanService.SetPopupContainer(popupContainer);
            chatService.SetPopupContainer(popupContainer);
        }
        
        public void RemovePopupContainer()
        {
            clanService.RemovePopupContainer();
        }

        public void OnClanVisible(string referral)
        {
            clanService.OnVisible(referral);
        }

        public void OnClanInvisible()
        {
            clanService.OnInvisible();
        }

        public void OnChatInvisible()
        {
            chatService.OnInvisible();
        }
        
        public void OnChatVisible(string referral)
        {
            chatService.OnVisible(referral);
        }

        public void OnItemRequestInvisible()
        {
            itemRequestService.OnInvisible();
        }
        
        /// <summary>
        /// The item request view learns it is visible only after the clan membership answer
        /// arrives, and receives that answer with the referral; each call adds a new subscription.
        /// </summary>
        public void OnItemRequestVisible(string referral)
        {
            IsUserAClanMember().Subscribe(isAClanMember => itemRequestService.OnVisible(referral, isAClanMember));
        }
        
         public IObservable<AnalyticsEvent> ObserveAnalyticEvents()
        {
            return analyticsSubject;
        }
        
        public IObserver<AnalyticsEvent> GetAnalyticsObserver()
        {
            return analyticsSubject;
        }
        
        public IObservable<int> ObserveUnreadClanMessages()
        {
            return chatService.ObserveClanMessagesUpdates();
        }

        /// <summary>
        /// Concat emits the unread count from GetClanUnreadMessages first and subscribes to the
        /// live badge stream only after that sequence completes, so live updates start only once it
        /// has completed.
        /// </summary>
        public IObservable<int> ObserveClanConversationBadge()
        {
            return
                GetClanUnreadMessages().Concat(
                    clanService.GetClanConversationId().SelectMany(conversationId =>
                        chatService.ObserveClanConversationBadge(conversationId)));
        }
        
        public IObservable<int> ObserveItemRequestBadge()
        {
            return itemRequestService.ObserveUnreadItemRequestCount();
        }
        
        /// <summary>
        /// Resolves the clan conversation id and maps it to the chat service's badge count for that
        /// conversation; SelectMany flattens the inner count sequence into the result.
        /// </summary>
        public IObservable<int> GetClanUnreadMessages()
        {
            return clanService.GetClanConversationId().SelectMany(conversationId => chatService.GetClanConversationBadge(conversationId));
        }

        public void Stop()
        {
            chatService.Stop();
        }

        public IObservable<bool> ObserveUserHasClanUpdates()
        {
            return clanService.ObserveUserHasClanUpdates();
        }
        
         public void ShowClanInfo(string clanId, string referral)
        {
            clanService.ShowClanInfo(clanId, referral);
        }

        /// <summary>
        /// The factory's benefit popup is a Maybe: when present, its prefab-name function drives a
        /// custom popup; when absent, the default popup built from generated parameters is shown
        /// and navigateToSocialTab is passed on to it.
        /// </summary>
        public void ShowFTUEPopup(Action navigateToSocialTab = null)
        {
            SocialFactory.ProvideBenefitPopup()
                .Match(ShowBenefitPopup,
                    () => ShowDefaultBenefitPopup(navigateToSocialTab));
        }

        /// <summary>
        /// The function is called at show time, so the prefab name is read then; the popup is
        /// parented to the factory's popup container, stretched to fill it and activated.
        /// </summary>
        private static void ShowBenefitPopup(Func<string> getBenefitPopupPrefabName)
        {
            var parentTransform = SocialFactory.ProvidePopupContainer();
            var benefitPopup = UnityEngine.Object.Instantiate(Resources.Load(getBenefitPopupPrefabName())) as GameObject;
            benefitPopup.transform.SetParent(parentTransform);
            benefitPopup.transform.localScale = Vector3.one;
            benefitPopup.transform.localPosition = Vector3.zero;
            Stretch(benefitPopup.gameObject);
            benefitPopup.gameObject.SetActive(true);
        }

        /// <summary>
        /// Anchors the rect to the whole parent with zero offsets and a centred pivot, so it covers
        /// the container exactly; objects without a RectTransform are left as they are.
        /// </summary>
        private static void Stretch(GameObject gameObject)
        {
            var rectTransform = gameObject.GetComponent<RectTransform>();
            if (rectTransform == null) return;
            
            rectTransform.anchoredPosition = Vector2.zero;
            rectTransform.anchorMin = new Vector2(0, 0);
            rectTransform.anchorMax = new Vector2(1, 1);
            rectTransform.offsetMax = Vector2.zero;
            rectTransform.offsetMin = Vector2.zero;
            rectTransform.pivot = new Vector2(.5f, .5f);
        }

        /// <summary>
        /// Reacts only to Accept events: each one sends a navigation analytics event and calls
        /// navigateToSocialTab when it is not null. The SearchClanScreen view count is incremented
        /// as soon as the popup is shown, whatever the user chooses.
        /// </summary>
        private void ShowDefaultBenefitPopup(Action navigateToSocialTab)
        {
            var param = SocialFactory.ProvideGenerateFirstTimePopupParams().Execute();
            SocialFactory.ProvidePopup().Show(param.GetTitle(), param.GetDescription(), param.GetAcceptButtonText(),
                    param.GetItems())
                .Where(IsPopupEventAccept)
                .Subscribe(_ =>
                {
                    GetAnalyticsObserver().OnNext(NavigationFTUEPopupAnalyticsEvent.FromOut());
                    navigateToSocialTab.ToMaybe().Do(navigate => { navigate(); });
                });

            SocialFactory.ProvideUXInfo().IncrementScreenViews(UxScreen.SearchClanScreen);
        }
                    
        private bool IsPopupEventAccept(PopupEvent popupEvent)
        {
            return PopupEvent.Accept.Equals(popupEvent);
        }

        public IObservable<int> ObserveConversationsUnreadBadge()
        {
            return chatService.ObserveConversationsUnreadBadge();
        }
        
        public void SetCustomMessages(IObservable<CustomMessage> customMessagesObservable)
        {
            chatService.SetCustomMessagesObservable(customMessagesObservable);
        }
        
        public void SetCustomItemProvider(Func<CustomMessage, RectTransform> customItemProvider)
        {
            chatService.SetCustomItemProvider(customItemProvider);
        }
    }
}
