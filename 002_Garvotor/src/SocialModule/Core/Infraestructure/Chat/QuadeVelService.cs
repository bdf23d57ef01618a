using System;
using Functional.Maybe;
using Quadevel;
using ChatConfiguration = Quadevel.Core.Configurations.Configuration;
using Quadevel.Core.Domain.Messages;
using Quadevel.Presentation.Actions.Profiles;
using Quadevel.Presentation.Conversations.Model;
using SocialModule.Core.Domain.Chat;
using SocialModule.Core.Domain.Events;
using UniRx;
using UnityEngine;

namespace SocialModule.Core.Infraestructure.Chat
{
    /// <summary>
    /// The chat service over the QuadeVel chat module, set up from its configuration; the unread
    /// badge reaches callers through the shared notifier.
    /// </summary>
    public class QuadeVelService : ChatService
    {
        private readonly QuadeVelConfiguration configuration;
        private readonly ISubject<int> notifier;

        public QuadeVelService(QuadeVelConfiguration configuration, ISubject<int> notifier)
        {
            this.configuration = configuration;
            this.notifier = notifier;
        }

        public void Init()
        {
            // The configuration's event tracker is what receives the chat module's events.
            QuadeVel.Init(configuration.Server, configuration.AppCode, configuration.EventTracker, configuration.InternetNotifier);
            // This subscription is never disposed, so it outlives Stop, and each call to Init adds
            // another one feeding the notifier.
            QuadeVel.ObserveConversationsUnreadBadge().Subscribe(notifier);
        }

        public void Disconnect()
        {
            QuadeVel.Disconnect();
        }

        public void Connect(string username, string password)
        {
            QuadeVel.Connect(username, password);
        }

        public void PinConversation(string conversationId)
        {
            QuadeVel.PinConversation(conversationId);
        }

        public void PinAndSyncConversation(string conversationId)
        {
            QuadeVel.PinAndSyncConversation(conversationId);
        }

        public void UnpinConversation()
        {
            QuadeVel.UnpinConversation();
        }

        public void OnInvisible()
        {
            QuadeVel.OnInvisible();
        }

        public void OnVisible(string referral)
        {
            QuadeVel.OnVisible(referral);
        }

        public void Stop()
        {
            QuadeVel.Stop();
        }

        public IObservable<AnalyticsEvent> ObserveChatAnalyticsEvents()
        {
            return QuadeVelFactory.ProvideAnalyticsEventObservable();
        }

        public IObservable<int> ObserveClanConversationBadge(string conversationId)
        {
            // Any conversation id works, not only a clan's.
            return QuadeVel.ObserveConversationBadge(conversationId);
        }

        public IObservable<int> ObserveConversationsUnreadBadge()
        {
            // Callers get the shared subject, which only carries what Init forwards into it.
            return notifier;
        }

        /// <summary>
        /// The unread count of the pinned (clan) conversation as it changes; nothing while none is
        /// pinned.
        /// </summary>
        public IObservable<int> ObserveClanMessagesUpdates()
        {
            // The pinned id is read once, at call time; pinning another conversation later does
            // not switch this stream.
            return ChatConfiguration.PinnedConversationId
                .Select(QuadeVel.ObserveConversationBadge)
                .OrElse(Observable.Empty<int>());
        }

        public IObservable<int> GetClanConversationBadge(string conversationId)
        {
            return QuadeVel.GetConversationBadge(conversationId);
        }

        /// <summary>
        /// QuadeVel takes the user id first and the referral second, so id goes in as the user and
        /// userId as the referral.
        /// </summary>
        public IObservable<Unit> OpenChatSingle(string id, string userId)
        {
            return QuadeVel.OpenChatSingle(id, userId);
        }

        public void SetPopupContainer(RectTransform popupContainer)
        {
            QuadeVel.SetPopupContainer(popupContainer);
        }

        public void AddClanConversationToParent(Transform parent, string conversationId)
        {
            QuadeVel.AddConversationToParent(parent, conversationId);
        }

        public void AddConversationListToParent(Transform parent)
        {
            QuadeVel.AddConversationListToParent(parent);
        }

        public void EnableUserProfileNavigation()
        {
            QuadeVel.EnableUserProfileNavigation();
        }

        public IObservable<UserProfileView> ObserveUserClick()
        {
            return QuadeVel.ObserveUserClick();
        }

        public void SetNoChatsScreenProvider(Func<GameObject> screenProvider)
        {
            QuadeVel.SetNoChatsScreenProvider(screenProvider);
        }

        public void SetPinnedConversationAvatarProvider(Action<Transform, string> action)
        {
            QuadeVel.SetPinnedConversationAvatarProvider(action);
        }

        public void SetUserAvatarProvider(Action<Transform, ContactInfo> provideUserAvatarResolver)
        {
            QuadeVel.SetUserAvatarProvider(provideUserAvatarResolver);
        }

        public void SetCustomMessagesObservable(IObservable<CustomMessage> customMessagesObservable)
        {
            QuadeVel.SetCustomMessagesObservable(customMessagesObservable);
        }

        public void SetCustomItemProvider(Func<CustomMessage, RectTransform> customItemProvider)
        {
            QuadeVel.SetCustomItemProvider(customItemProvider);
        }
    }
}
