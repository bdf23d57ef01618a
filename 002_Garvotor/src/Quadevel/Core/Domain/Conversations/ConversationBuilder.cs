/*
 * Fluent builder for Conversation: each setter stores one value and returns the same builder, and
 * Build passes everything to the Conversation constructor. Fields that are never set stay at their
 * defaults, such as null strings, creation date 0 and 0 unread messages. Single, Group and Type
 * all write the same type field, so the last call wins.
 */
using System;
using System.Collections.Generic;
using Quadevel.Core.Domain.Conversations;
using Quadevel.Core.Domain.Messages;
using Quadevel.Core.Utils;
using Functional.Maybe;

namespace  Quadevel.Core.Domain.Conversations
{
    public class ConversationBuilder
    {
        private string remoteId;
        private string trackingId;
        private string name;
        private string type;
        private string photoUrl;
        private long creationDate;
        private Maybe<Message> lastMessage;
        private int unreadMessages;
        /// <summary>
        /// Starts empty. Participants replaces this list with the caller's own, so later
        /// Participant calls add to that caller's list.
        /// </summary>
        private List<Participant> participants = new List<Participant>();

        public ConversationBuilder() {}

        public Conversation Build()
        {
            // The two false arguments are fixed for every conversation built here. The builder
            // passes its own participants list reference rather than a copy.
            return new Conversation(type, photoUrl, trackingId, remoteId, creationDate, unreadMessages, lastMessage, participants,false,name,false);
        } 

        public ConversationBuilder TrackingId(string id)
        {
            trackingId = id;
            return this;
        }

        public ConversationBuilder RemoteId(string value)
        {
            remoteId = value;
            return this;
        }

        public ConversationBuilder Participants(List<Participant> value)
        {
            participants = value;
            return this;
        }

        public ConversationBuilder Participant(Participant value)
        {
            participants.Add(value);
            return this;
        }

        public ConversationBuilder Name(string value)
        {
            name = value;
            return this;
        }

        public ConversationBuilder Single()
        {
            type = Conversation.SINGLE;
            return this;
        }

        public ConversationBuilder PhotoUrl(string value)
        {
            photoUrl = value;
            return this;
        }
        
        public ConversationBuilder LastMessage(Maybe<Message> value)
        {
            lastMessage = value;
            return this;
        }
        
        public ConversationBuilder CreationDate(long value)
        {
            creationDate = value;
            return this;
        }

        public ConversationBuilder Group()
        {
            type = Conversation.GROUP;
            return this;
        }

        public ConversationBuilder Type(string value)
        {
            type = value;
            return this;
        }

        public ConversationBuilder UnreadMessages(int value)
        {
            unreadMessages = value;
            return this;
        }
        public override string ToString() {
            // Serializes the whole participant list, so this string grows with that list.
            return $"[ConversationBuilder remoteId='{remoteId}' participantDto='{Serializer.Serialize(participants)}']";
        }
    }
}
