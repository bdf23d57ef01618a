/*
 * Facade of the chat feature. Init prepares it, Connect takes a username and password, and
 * Disconnect and Stop shut it down; OnVisible with a referral and OnInvisible report visibility.
 * Conversations can be pinned, pinned and synced, or unpinned. Badges, clan message updates,
 * analytics events and user clicks arrive as observables. The caller supplies the UI pieces:
 * parents for a clan conversation and for the list, a popup container, a no-chats screen factory,
 * avatar providers, and custom messages along with a factory that turns each one into a
 * RectTransform.
 */
using Quadevel.Core.Domain.Events;
using Quadevel.Presentation.Actions.Profiles;
using Quadevel.Presentation.Conversations.Model;
using Quadevel.Core.Domain.Messages;
using System;
using UniRx;
using UnityEngine;
using Quadevel.Core.Infrastructure.XMPP.Queue;
using UnityEngine.Assertions;
using Quadevel.Core.Domain;
using Quadevel.Core.Utils.Collections;

namespace SocialModule.Core.Domain.Chat
{
    public interface ChatService
    {
        void Init();
        void Disconnect();
        void Connect(string username, string password);
        void PinConversation(string conversationId);
        void PinAndSyncConversation(string conversationId);
        /// <summary>
        /// Takes no conversation id, unlike the two pin methods above.
        /// </summary>
        void UnpinConversation();
        void OnInvisible();
        void OnVisible(string referral);
        void Stop();
        IObservable<SocialModule.Core.Domain.Events.AnalyticsEvent> ObserveChatAnalyticsEvents();
        IObservable<int> ObserveClanConversationBadge(string conversationId);
        IObservable<int> ObserveConversationsUnreadBadge();
        IObservable<int> ObserveClanMessagesUpdates();
        IObservable<int> GetClanConversationBadge(string conversationId);
        IObservable<Unit> OpenChatSingle(string id, string userId);
        void SetPopupContainer(RectTransform popupContainer);
        void AddClanConversationToParent(Transform parent, string conversationId);
        void AddConversationListToParent(Transform parent);
        void EnableUserProfileNavigation();
        IObservable<UserProfileView> ObserveUserClick();
        void SetNoChatsScreenProvider(Func<GameObject> screenProvider);
        void SetPinnedConversationAvatarProvider(Action<Transform, string> action);
        void SetUserAvatarProvider(Action<Transform, ContactInfo> provideUserAvatarResolver);
        void SetCustomMessagesObservable(IObservable<CustomMessage> customMessagesObservable);
        void SetCustomItemProvider(Func<CustomMessage, RectTransform> customItemProvider);
    }
}
