/*
 * Builds a conversation view model. If the conversation has a last message, that message is first
 * mapped into a chat item, and the result is wrapped as an optional value.
 */
using System;
using Quadevel.Core.Domain.Conversations;
using Quadevel.Presentation.Conversations.Model;
using Quadevel.Presentation.Actions;
using UniRx;
using Functional.Maybe;
using Recyclers.Domain.Models;

namespace Quadevel.Core.Actions.Messages
{
    public class MapConversationViewModel
    {
        private readonly MapChatItem mapChatItem;

        public MapConversationViewModel(MapChatItem mapChatItem)
        {
            this.mapChatItem = mapChatItem;
        }

        public UniRx.IObservable<ConversationViewModel> Execute(Conversation conversation)
        {
            return Observable.Create<Maybe<ChatItem>>((emitter) =>
            {
                if (conversation.LastMessage.HasValue)
                {
                    // The mapping uses the conversation's remote id, and the chat item it emits is
                    // wrapped as a present value before the stream completes.
                    mapChatItem.Execute(conversation.LastMessage.Value, conversation.RemoteId)
                        .Subscribe((chatItem) =>
                        {
                            emitter.OnNext(chatItem.ToMaybe());
                            emitter.OnCompleted();
                        });
                }
                else
                {
                    // With no last message, Nothing is emitted and the stream completes at once.
                    emitter.OnNext(Maybe<ChatItem>.Nothing);
                    emitter.OnCompleted();
                }

                // The single Maybe from either branch is then combined with the conversation by
                // ConversationViewModel.From.
                return Disposable.Empty;
            }).Select((lastMessageMaybe) => ConversationViewModel.From(conversation, lastMessageMaybe));
        }
    }
}
