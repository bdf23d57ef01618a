/*
 * Exposes the messages service's connection observable, whose bool values report the connection
 * state, without transforming it.
 */
using Almenix.Core.Infrastructure.Connection;
using UniRx;

namespace Almenix.Core.Actions.Connection
{
    public class GetConnectionChanges
    {
        private readonly MessagesService messagesService;

        public GetConnectionChanges(MessagesService messagesService)
        {
            this.messagesService = messagesService;
        }

        /// <summary>
        /// Returns the service's own observable, so its timing and replay behaviour are the
        /// service's.
        /// </summary>
        public IObservable<bool> Execute()
        {
            return messagesService.GetConnectionObservable();
        }
    }
}
