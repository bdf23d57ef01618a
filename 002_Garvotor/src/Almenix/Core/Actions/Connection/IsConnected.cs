/*
 * Reads the messages service's current connection state synchronously, as a one-shot counterpart
 * to watching connection changes.
 */
using Almenix.Core.Infrastructure.Connection;

namespace Almenix.Core.Actions.Connection
{
    public class IsConnected
    {
        private readonly MessagesService messagesService;

        public IsConnected(MessagesService messagesService)
        {
            this.messagesService = messagesService;
        }

        public virtual bool Execute()
        {
            return messagesService.IsConnected();
        }
    }
}
