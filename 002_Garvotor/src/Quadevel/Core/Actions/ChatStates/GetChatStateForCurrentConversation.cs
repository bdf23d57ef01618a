/*
 * Two chat-state queries over streams of ChatStateDate events. The first narrows the stream to one
 * conversation and drops events whose sender is the logged-in user. The second maps each event to
 * a pair of conversation id and whether its state is Composing.
 */
using System;
using System.Collections.Generic;
using Quadevel.Core.Configurations;
using Quadevel.Core.Domain.ChatStates;
using Quadevel.Ubiety.Infrastructure.Stanzas.Iqs.Messages;
using UniRx;

namespace Quadevel.Core.Actions.ChatStates {
    public class GetChatStateForCurrentConversation : IFuncObservable<string, ChatStateDate> {
        private readonly IObservable<ChatStateDate> chatStateObservable;

        public GetChatStateForCurrentConversation(IObservable<ChatStateDate> chatStateObservable) {
            this.chatStateObservable = chatStateObservable;
        }


        public IObservable<ChatStateDate> Execute(string conversationId) {
            // The logged user is read for each event rather than once per Execute, so a login
            // change affects events that arrive afterwards.
            return chatStateObservable.Where(chatStateDate =>
                chatStateDate.ConversationId == conversationId &&
                Configuration.GetLoggedUser() != chatStateDate.SenderId);
        }
    }


    public class GetComposingChanges {
        private readonly Subject<ChatStateDate> chatStatePublishSubject;

        public GetComposingChanges(Subject<ChatStateDate> chatStatePublishSubject) {
            this.chatStatePublishSubject = chatStatePublishSubject;
        }

        public IObservable<KeyValuePair<string, bool>> Execute() {
            return chatStatePublishSubject
                .Select(chatStateDate => 
                    new KeyValuePair<string, bool>(chatStateDate.ConversationId,
                    chatStateDate.ChatState.Equals(ChatState.Composing)));
        }
    }
}
