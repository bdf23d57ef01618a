/*
 * Thin action that returns the custom messages of a conversation by forwarding straight to the
 * repository.
 */
using System;
using System.Collections.Generic;
using Quadevel.Core.Domain.Messages;
using UniRx;

namespace Quadevel.Core.Actions.Messages
{
    public class GetCustomMessages
    {
        private readonly CustomMessageRepository customMessageRepository;

        public GetCustomMessages(CustomMessageRepository customMessageRepository)
        {
            this.customMessageRepository = customMessageRepository;
        }

        public IObservable<List<CustomMessage>> Execute(string conversationId)
        {
            return customMessageRepository.Get(conversationId);
        }

        /// <summary>
        /// The from value is passed unchanged to the repository's two-argument Get; this class
        /// applies no filtering of its own.
        /// </summary>
        public IObservable<List<CustomMessage>> Execute(string conversationId,long from )
        {
            return customMessageRepository.Get(conversationId,from);
        }
    }
}
