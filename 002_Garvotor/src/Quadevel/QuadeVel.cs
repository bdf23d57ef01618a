using System;
using System.Collections.Generic;
using Functional.Maybe;
using Quadevel.Core.Actions;
using Quadevel.Core.Configurations;
using Quadevel.Core.Domain.Connections;
using Quadevel.Core.Domain.Messages;
using Quadevel.Core.FeatureToggles;
using Quadevel.Core.Infrastructure.Events;
using Quadevel.Core.Infrastructure.Factories;
using Quadevel.Core.Utils;
using Quadevel.Presentation.Actions.Profiles;
using Quadevel.Presentation.Conversations.Model;
using UniRx;
using UnityEngine;

namespace Quadevel
{
    /// <summary>
    /// The chat module's entry point: settings, session, pinned conversation, badges and the
    /// screens' roots, all over the Factory's shared services.
    /// </summary>
    public static class QuadeVel
    {
        /// <summary>
        /// Filled by Init; Stop stops them and empties the list, so a second Stop does nothing.
        /// </summary>
        private static List<Stopable> stopables = new List<Stopable>();

        /// <summary>
        /// Points the XMPP client at the chat server and starts the chat's processors; call it
        /// once, before Connect.
        /// </summary>
        public static void Init(string server, string appCode, IQuadeVelEvents events, InternetNotifier internetNotifier)
        {
            XmppConfiguration.Init(server, appCode, appCode);
            // Events and the internet notifier are registered before the XMPP client and the
            // processors are set up.
            Factory.Set<IQuadeVelEvents>(events);
            Factory.Set<InternetNotifier>(internetNotifier);
            Factory.InitXmpp();
            // The running processors are handed to the Factory as well as kept here for Stop.
            stopables = Factory.ProvideStart().Execute();
            Factory.SetStopables(stopables);
        }

        public static void Connect(string user, string password)
        {
            // Credentials are stored before the connect action runs.
            Configuration.SetCredentials(user, password);
            Factory.ProvideConnect().Execute(user, password);
        }

        public static void Disconnect()
        {
            Factory.ProvideDisconnect().Execute();
        }

        public static void Stop()
        {
            // After this the module needs Init again to start its processors.
            stopables.ForEach(stopable => stopable.Stop());
            stopables.Clear();
        }

        public static void PinConversation(string conversationId)
        {
            Configuration.PinnedConversationId = conversationId.ToMaybe();
        }

        public static void PinAndSyncConversation(string conversationId)
        {
            PinConversation(conversationId);
            // Subscribed here because the caller gets no observable back; the result is ignored.
            Factory.ProvidePinAndSyncConversation().Execute(conversationId).Subscribe();
        }

        public static void UnpinConversation()
        {
            // The pin is cleared locally before the unpin action runs.
            Configuration.PinnedConversationId = Maybe<string>.Nothing;
            Factory.ProvideUnpinConversation().Execute().Subscribe();
        }

        public static void OnVisible(string referral)
        {
            Factory.ProvideNavigator().OnVisible(referral);
        }

        public static void OnInvisible()
        {
            Factory.ProvideNavigator().OnInvisible();
        }

        public static IObservable<int> ObserveConversationsUnreadBadge()
        {
            return Factory.ProvideConversationsUnreadBadgeObservable();
        }

        /// <summary>
        /// The unread count of one conversation each time that conversation changes.
        /// </summary>
        public static IObservable<int> ObserveConversationBadge(string conversationId)
        {
            // Emits on every event of that conversation, even when the unread count did not
            // change.
            return Factory.ProvideConversationObservable()
                .Where(conversationEvent => conversationEvent.GetConversationId() == conversationId)
                .Select(conversationEvent => conversationEvent.GetConversation().UnreadMessages);
        }

        public static IObservable<int> GetConversationBadge(string conversationId)
        {
            // A single value, after which the stream completes.
            return Factory.ProvideGetConversationViewModel().Execute(conversationId).Take(1)
                .Select(conversation => conversation.UnreadMessages);
        }

        public static IObservable<Unit> OpenChatSingle(string userId, string referral)
        {
            return Factory.ProvideOpenChatSingle().Execute(userId, referral);
        }

        public static void SetPopupContainer(RectTransform popupContainer)
        {
            QuadeVelCanvas.SetPopupTransform(popupContainer);
        }

        public static void AddConversationToParent(Transform parent, string conversationId)
        {
            // Every call creates another root, and the canvas is pointed at the newest one.
            AddRoot(parent);
            Factory.ProvideNavigator().NavigateToChat(conversationId, "StartView", false);
        }

        public static void AddConversationListToParent(Transform parent)
        {
            AddRoot(parent);
            Factory.ProvideStartView().Execute();
        }

        public static void EnableUserProfileNavigation()
        {
            Factory.ProvideFeatureToggles().Enable(ChatFeatures.UserProfileNavigation);
        }

        public static IObservable<UserProfileView> ObserveUserClick()
        {
            return Factory.ProvideOpenUserProfileObservable();
        }

        public static void SetNoChatsScreenProvider(Func<GameObject> screenProvider)
        {
            Factory.Set<Func<GameObject>>(screenProvider);
        }

        public static void SetPinnedConversationAvatarProvider(Action<Transform, string> action)
        {
            Factory.SetPinnedConversationAvatarResolver(action);
        }

        public static void SetUserAvatarProvider(Action<Transform, ContactInfo> action)
        {
            Factory.SetUserAvatarResolver(action);
        }

        public static void SetCustomMessagesObservable(IObservable<CustomMessage> customMessages)
        {
            Factory.ProvideSaveAndEmmitCustomMessages().Start(customMessages);
        }

        public static void SetCustomItemProvider(Func<CustomMessage, RectTransform> customItemProvider)
        {
            Factory.SetCustomItemProvider(customItemProvider);
        }

        /// <summary>
        /// The chat screens hang from one stretched root under the host's parent.
        /// </summary>
        private static void AddRoot(Transform parent)
        {
            var root = new GameObject { name = "QuadeVel Root" };
            var rectTransform = root.AddComponent<RectTransform>();
            // SetParent keeps the world position by default, so anchors, offsets and scale are
            // reset below to make the root fill its parent.
            root.transform.SetParent(parent);
            // Anchors at 0 and 1 with zero offsets stretch the root over the whole parent.
            rectTransform.anchorMin = Vector2.zero;
            rectTransform.anchorMax = Vector2.one;
            rectTransform.offsetMin = Vector2.zero;
            rectTransform.offsetMax = Vector2.zero;
            root.transform.localScale = Vector3.one;
            // The chat screens are placed under this root from now on.
            QuadeVelCanvas.SetParentTransform(rectTransform);
        }
    }
}
