/*
 * Translates chat library callbacks into QuadeVelAnalyticsEvent objects and pushes them into the
 * subject given to the constructor. Six callbacks publish an event with a fixed name and a few
 * properties read from their parameters; the rest, including OnError and Init, have empty bodies,
 * so those chat events produce no analytics. Subscribers of the subject, such as those of
 * QuadeVelFactory's analytics observable, receive each event through OnNext as soon as it is
 * built.
 */
using Quadevel.Core.Infrastructure.Conversations.Events;
using Quadevel.Core.Infrastructure.Conversations.Events.Params;
using Quadevel.Core.Infrastructure.Events;
using Quadevel.Core.Infrastructure.Events.Params;
using Quadevel.Core.Infrastructure.Messages.Events;
using Quadevel.Core.Infrastructure.Messages.Events.Params;
using Quadevel.Core.Events;
using Quadevel.Core.Events.Params;
using SocialModule.Core.Domain.Events;
using SocialModule.Core.Infraestructure.Chat.Events;
using UniRx;

namespace SocialModule.Core.Infraestructure.Chat
{
    public class QuadeVelEventTracker : IQuadeVelEvents
    {
        /// <summary>
        /// Every published event goes through OnNext on this subject; the tracker never completes
        /// or errors it.
        /// </summary>
        private readonly ISubject<AnalyticsEvent> subject;

        public QuadeVelEventTracker(ISubject<AnalyticsEvent> subject)
        {
            this.subject = subject;
        }

        /// <summary>
        /// Callbacks with empty bodies like this one satisfy IQuadeVelEvents but emit nothing.
        /// </summary>
        public void OnViewChatOptions(ViewChatOptionsEventParam viewChatOptionsEventParam)
        {
        }

        public void OnOptionClick(OptionClickEventParams optionClickEventParams)
        {
        }

        public void OnError(string message)
        {
        }

        /// <summary>
        /// The type property is always "group", and the member count is sent as a bucket label from
        /// GetChatMembersRange rather than as the raw number.
        /// </summary>
        public void OnViewChat(ViewChatEventParams viewChatEventParams)
        {           
            var quadeVelAnalyticsEvent = new QuadeVelAnalyticsEvent {Name = "nav_chat_window"};
            quadeVelAnalyticsEvent.AddProperty("referral", viewChatEventParams.GetReferral());
            quadeVelAnalyticsEvent.AddProperty("type", "group");
            quadeVelAnalyticsEvent.AddProperty("has_messages", viewChatEventParams.HasMessages() ? "yes" : "no");
            quadeVelAnalyticsEvent.AddProperty("unread_messages", viewChatEventParams.GetUnreadMessages());
            quadeVelAnalyticsEvent.AddProperty("conversation_id", viewChatEventParams.GetConversationId());
            quadeVelAnalyticsEvent.AddProperty("members", GetChatMembersRange(viewChatEventParams.GetTotalMembers()));
            subject.OnNext(quadeVelAnalyticsEvent);
        }

        /// <summary>
        /// Reports a conversation that was not ready in time, carrying only its conversation id.
        /// </summary>
        public void OnWaitingConversationTimeOut(WaitingConnectionEventParams eventParams)
        {
            var quadeVelAnalyticsEvent = new QuadeVelAnalyticsEvent {Name = "soc_chat_not_initialized"};
            quadeVelAnalyticsEvent.AddProperty("conversation_id", eventParams.ConversationId);
            subject.OnNext(quadeVelAnalyticsEvent);
        }
        
        /// <summary>
        /// Maps a member count to a label by checking the highest threshold first: 45 or 60 give
        /// "41-50", 25 gives "21-30", 6 gives "6-10", 3 gives "2-5", and 1, 0 or a negative count
        /// give "1".
        /// </summary>
        private static string GetChatMembersRange(int totalMembers)
        {
            if (totalMembers > 40)
            {
                return "41-50";
            }

            if (totalMembers > 30)
            {
                return "31-40";
            }

            if (totalMembers > 20)
            {
                return "21-30";
            }
            
            if (totalMembers > 10)
            {
                return "11-20";
            }
            
            if (totalMembers > 5)
            {
                return "6-10";
            }

            return totalMembers > 1 ? "2-5" : "1";
        }

        public void OnCameraClick(CameraClickEventParams cameraClickEventParams)
        {
        }

        public void OnGalleryClick(GalleryClickEventParams galleryClickEventParams)
        {
        }

        /// <summary>
        /// Sends the message and conversation types as the parameters report them, plus the
        /// conversation id.
        /// </summary>
        public void OnSendMessage(SendMessageEventParams sendMessageEventParams)
        {
            var quadeVelAnalyticsEvent = new QuadeVelAnalyticsEvent {Name = "soc_send_message"};
            quadeVelAnalyticsEvent.AddProperty("message_type", sendMessageEventParams.GetMessageType());
            quadeVelAnalyticsEvent.AddProperty("conversation_type", sendMessageEventParams.GetConversationType());
            quadeVelAnalyticsEvent.AddProperty("conversation_id", sendMessageEventParams.GetConversationId());
            subject.OnNext(quadeVelAnalyticsEvent);
        }

        /// <summary>
        /// Only the referral is recorded for a newly created conversation.
        /// </summary>
        public void OnConversationCreated(ConversationCreatedEventParams conversationCreatedEventParams)
        {
            var quadeVelAnalyticsEvent = new QuadeVelAnalyticsEvent{Name = "con_create_chat"};
            quadeVelAnalyticsEvent.AddProperty("referral", conversationCreatedEventParams.GetReferral());
            subject.OnNext(quadeVelAnalyticsEvent);
        }

        public void OnMessageCopied(MessageCopiedEventParams messageCopiedEventParams)
        {
        }

        public void OnMessageDeleted(MessageDeletedEventParams messageDeletedEventParams)
        {
        }

        public void OnViewChatList(ViewChatListEventParam viewChatListEventParam)
        {
            var quadeVelAnalyticsEvent = new QuadeVelAnalyticsEvent {Name = "nav_chat_list"};
            quadeVelAnalyticsEvent.AddProperty("active_conversations", viewChatListEventParam.GetActiveConversations());
            quadeVelAnalyticsEvent.AddProperty("unread_conversations", viewChatListEventParam.GetUnreadConversations());
            // The pinned flag is sent as 1 or 0, while the yes/no values elsewhere in this class
            // are sent as the strings "yes" and "no".
            quadeVelAnalyticsEvent.AddProperty("pinned_conversation", viewChatListEventParam.GetPinnedConversation() ? 1 : 0);
            quadeVelAnalyticsEvent.AddProperty("referral", viewChatListEventParam.GetReferral());
            subject.OnNext(quadeVelAnalyticsEvent);
        }

        public void OnViewNewChat(ViewNewChatEventPrams viewNewChatEventPrams)
        {
        }

        public void OnUserConnected(UserConnectedEventParams userConnectedEventParams)
        {
        }

        public void OnStreamClosed(StreamClosedEventParams streamClosedEventParams)
        {
        }

        public void OnUserAuthenticated(UserAuthenticatedEventParams userAuthenticatedEventParams)
        {
        }

        public void OnSyncOk(SyncOkEventParams syncOkEventParams)
        {
        }
        
        /// <summary>
        /// last_has_more is sent as "yes" or "no" together with the conversation id.
        /// </summary>
        public void OnShowPreviousMessages(ShowPreviousMessagesEventParams eventParams)
        {
            var quadeVelAnalyticsEvent = new QuadeVelAnalyticsEvent {Name = "soc_has_more"};
            quadeVelAnalyticsEvent.AddProperty("last_has_more", eventParams.LastHasMore ? "yes" : "no");
            quadeVelAnalyticsEvent.AddProperty("conversation_id", eventParams.ConversationId);
            subject.OnNext(quadeVelAnalyticsEvent);
        }

        /// <summary>
        /// No setup is needed; the subject is usable from construction on.
        /// </summary>
        public void Init()
        {
        }
    }
}
