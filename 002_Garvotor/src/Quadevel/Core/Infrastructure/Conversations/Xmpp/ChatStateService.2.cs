using Quadevel.Core.Configurations;
using Quadevel.Core.Domain.ChatStates;
using Quadevel.Core.Domain.Proccessors;
using Quadevel.Core.Infrastructure.XMPP;
using Quadevel.Core.Utils;
using Functional.Maybe;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Quadevel.Core.Infrastructure.Messages;
using Quadevel.Core.Infrastructure.Stanzas.Iqs.Messages;
using UniRx;

namespace Quadevel.Core.Infrastructure.Conversations.XMPP {
    /// <summary>
    /// Sends the logged user's chat states and publishes received ones; composing states are
    /// tracked so they can expire into Paused.
    /// </summary>
    public class ChatStateService : StanzaProcessor, IChatStateService
    {
        private readonly Subject<ChatStateDate> chatStatePublishSubject;
        private readonly List<ChatStateDate> composingChats = new List<ChatStateDate>();

        public ChatStateService(Subject<ChatStateDate> chatStatePublishSubject)
        {
            this.chatStatePublishSubject = chatStatePublishSubject;
            // Starts the expiry loop for the lifetime of the service; the subscription is never
            // disposed.
            Observable.FromCoroutine(UpdateComposingChats).Subscribe();
        }

        public void SendComposing(string conversationId)
        {
            // Throttle: a composing stanza is sent at most once every 2 seconds per conversation.
            ChatStateDate chatStateDate = composingChats.FirstOrDefault(c => c.SenderId == Configuration.GetLoggedUser() && c.ConversationId == conversationId);
            if (chatStateDate != null && chatStateDate.Date.AddSeconds(2) >= DateTime.Now) return;

            MessageStanza stanza = MessageStanza.Composing(conversationId);
            Send(stanza);
            AddComposingChat(new ChatStateDate(conversationId, Configuration.GetLoggedUser(), ChatState.Composing, DateTime.Now));
        }

        /// <summary>
        /// Send failures are logged and swallowed, since a lost chat state is not worth failing the
        /// caller.
        /// </summary>
        private void Send(MessageStanza stanza)
        {
            try
            {
                StanzaSender.Send(stanza);
            }
            catch (StanzaSender.CanNotSendStanzaException)
            {
                QuadeVelLog.Info(this, "Can not send chat state: " + stanza);
            }
        }

        public void SendComposingPaused(string conversationId)
        {
            Send(MessageStanza.Paused(conversationId));
        }

        public void SendActive(string conversationId)
        {
            Send(MessageStanza.Active(conversationId));
        }

        public void ProcessStanza(TagDefinition stanza)
        {
            string conversationId = StanzaUtils.GetConversationId(stanza);
            string senderId = stanza.GetChild("sender").GetChild("id").Text;

            // Any state from a sender ends their tracked composing entry; a new Composing is
            // re-added below.
            composingChats.FirstOrDefault(c => c.SenderId == senderId && c.ConversationId == conversationId)
                .ToMaybe()
                .Do(composing => { composingChats.Remove(composing);});

            ChatState chatState;
            if (stanza.HasChild("active"))
            {
                chatState = ChatState.Active;
            } else if (stanza.HasChild("composing"))
            {
                chatState = ChatState.Composing;
            }
            else if (stanza.HasChild("paused"))
            {
                chatState = ChatState.Paused;
            }
            else if (stanza.HasChild("inactive"))
            {
                chatState = ChatState.Inactive;
            }
            else if (stanza.HasChild("gone"))
            {
                chatState = ChatState.Gone;
            }
            else
            {
                QuadeVelLog.Error(this, "Unexpected error");
                chatState = ChatState.Inactive;
            }

            ChatStateDate chatStateDate = new ChatStateDate(conversationId, senderId, chatState, DateTime.Now);

            if (chatState.Equals(ChatState.Composing))
            {
                AddComposingChat(chatStateDate);
            }

            chatStatePublishSubject.OnNext(chatStateDate);
        }

        public bool Filter(TagDefinition stanza)
        {
            return StanzaFilter.IsChatState(stanza);
        }

        /// <summary>
        /// Runs once per frame; composing entries older than 3 seconds are removed and published as
        /// Paused, so a silent typist stops showing as typing.
        /// </summary>
        private IEnumerator UpdateComposingChats()
        {
            while (true)
            {
                for (int i = 0; i < composingChats.Count; i++)
                {
                    ChatStateDate chatStateDate = composingChats[i];
                    if (chatStateDate.Date.AddSeconds(3) >= DateTime.Now) continue;
                    composingChats.RemoveAt(i);
                    // Step back after RemoveAt so the element shifted into slot i is not skipped.
                    i -= 1;
                    chatStatePublishSubject.OnNext(
                        new ChatStateDate(chatStateDate.ConversationId, chatStateDate.SenderId, ChatState.Paused, DateTime.Now));
                }
                yield return null;
            }
        }

        /// <summary>
        /// Keeps at most one entry per sender and conversation, replacing the old one with the
        /// fresh date.
        /// </summary>
        private void AddComposingChat(ChatStateDate chatStateDate)
        {
            ChatStateDate oldComposing = composingChats.FirstOrDefault(c => c.SenderId == chatStateDate.SenderId && c.ConversationId == chatStateDate.ConversationId);
            if (oldComposing != null) composingChats.Remove(oldComposing);
            composingChats.Add(chatStateDate);
        }
    }
}
