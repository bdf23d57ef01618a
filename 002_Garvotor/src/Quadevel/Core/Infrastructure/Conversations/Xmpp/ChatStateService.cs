/*
 * Sends and receives chat-state notifications and keeps a list of which sender is composing in
 * which conversation. Outgoing composing notices are throttled: SendComposing sends nothing while
 * the logged user's own entry for that conversation is under two seconds old. Each incoming
 * chat-state stanza replaces the sender's entry and is pushed to the subject passed to the
 * constructor. A coroutine started in the constructor checks the list once per frame and, when an
 * entry is over three seconds old, removes it and publishes a Paused state for it. That applies to
 * the logged user's own entries too, so a composing indicator ends even when no paused stanza
 * arrives.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Quadevel.Core.Configurations;
using Quadevel.Core.Domain.ChatStates;
using Quadevel.Core.Domain.Proccessors;
using Quadevel.Core.Infrastructure.Messages;
using Quadevel.Core.Infrastructure.XMPP;
using Quadevel.Core.Utils;
using Quadevel.Ubiety.Infrastructure.Stanzas.Iqs.Messages;
using Functional.Maybe;
using UniRx;

namespace Quadevel.Core.Infrastructure.Conversations.xmpp
{
    public class ChatStateService : StanzaProccessor, IChatStateService
    {
        private readonly Subject<ChatStateDate> chatStatePublishSubject;
        /// <summary>
        /// Holds at most one entry per sender and conversation pair, because AddComposingChat
        /// replaces instead of appending; Date is when that entry was last refreshed.
        /// </summary>
        private readonly List<ChatStateDate> composingChats = new List<ChatStateDate>();

        public ChatStateService(Subject<ChatStateDate> chatStatePublishSubject)
        {
            this.chatStatePublishSubject = chatStatePublishSubject;

            // Subscribing is what starts the coroutine, and its loop has no exit.
            Observable.FromCoroutine(() => UpdateComposingChats()).Subscribe();
        }

        public void SendComposing(string conversationId)
        {
            ChatStateDate state = composingChats.FirstOrDefault(c => c.SenderId == Core.Configurations.Configuration.GetLoggedUser() && c.ConversationId == conversationId);
            // Example: an entry dated 10:00:00 and a call at 10:00:01.5 gives 10:00:02 >= now, so
            // nothing is sent; a call at 10:00:02.5 sends and refreshes the entry.
            if (state != null && state.Date.AddSeconds(2) >= DateTime.Now)
            {
                return;
            }

            MessageStanza stanza = MessageStanza.Composing(conversationId);

            Send(stanza);

            ChatStateDate chatState = new ChatStateDate(conversationId, Core.Configurations.Configuration.GetLoggedUser(),
                ChatState.Composing, DateTime.Now);
            AddComposingChat(chatState);
        }

        /// <summary>
        /// Only CanNotSendStanzaException is caught, logged at info level and dropped, so callers
        /// never see it; any other exception propagates.
        /// </summary>
        private void Send(MessageStanza stanza)
        {
            try
            {
                StanzaSender.Send(stanza);
            }
            catch (StanzaSender.CanNotSendStanzaException)
            {
                // The stanza is cast to Tag and then to string so the log shows its text form.
                QuadeVelLog.Info(this, "Can not send chat state: " + (string)(global::Ubiety.Common.Tag)stanza);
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

        public void ProccessStanza(TagDefinition stanza)
        {
            string conversationId = StanzaUtils.GetConversationId(stanza);
            string senderId = stanza.GetChild("sender").GetChild("id").Text;

            // Any earlier entry for this sender and conversation is removed whatever the new state
            // is, so a paused, active or gone stanza ends the composing entry right away.
            composingChats.FirstOrDefault(c => c.SenderId == senderId && c.ConversationId == conversationId)
                .ToMaybe()
                .Do(composing =>
                {
                    composingChats.Remove(composing);
                });

            ChatState chatState;
            if (stanza.HasChild("active"))
            {
                chatState = ChatState.Active;
            }
            else if (stanza.HasChild("composing"))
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
                // A stanza with none of the five known state children is logged and still
                // published, as Inactive.
                QuadeVelLog.Error(this, "Unexpected error");
                chatState = ChatState.Inactive;
            }

            ChatStateDate chatStateSending = new ChatStateDate(conversationId, senderId, chatState, DateTime.Now);

            // Only Composing adds an entry back, which restarts its three-second expiry.
            if (chatState.Equals(ChatState.Composing)) {
                AddComposingChat(chatStateSending);
            }
            chatStatePublishSubject.OnNext(chatStateSending);
        }

        public bool Filter(TagDefinition stanza)
        {
            return StanzaFilter.IsChatState(stanza);
        }

        /// <summary>
        /// Runs forever, yielding after each pass through the list.
        /// </summary>
        private IEnumerator UpdateComposingChats()
        {
            while (true)
            {
                for (int i = 0; i < composingChats.Count; i++)
                {
                    ChatStateDate chatState = composingChats[i];
                    if (chatState.Date.AddSeconds(3) < DateTime.Now)
                    {
                        composingChats.RemoveAt(i);
                        // Stepping i back after RemoveAt keeps the element that shifted into slot
                        // i from being skipped: with [A expired, B expired], i=0 removes A, i goes
                        // to -1 and then 0, and B is checked next.
                        i--;
                        chatStatePublishSubject.OnNext(new ChatStateDate(chatState.ConversationId,
                            chatState.SenderId, ChatState.Paused, DateTime.Now));
                    }
                }
                yield return null;
            }
        }

        private void AddComposingChat(ChatStateDate chatStateDate)
        {
            // Matching is on sender and conversation only; the state and date of the old entry are
            // ignored.
            ChatStateDate dateCompose = composingChats.FirstOrDefault(c => c.SenderId == chatStateDate.SenderId && c.ConversationId == chatStateDate.ConversationId);
            if (dateCompose != null)
            {
                composingChats.Remove(dateCompose);
            }

            composingChats.Add(chatStateDate);
        }
    }
}
