/*
 * Presents the social module's MessageService and ConnectionService to the clan module through its
 * MessagesService contract. Connection status is reduced to a yes/no flag. Each outgoing message
 * is wrapped in a Request, and each reply or server event is unwrapped to its body, so callers
 * never handle the Response envelope. It keeps no state beyond the two services given at
 * construction.
 */
using Almenix.Core.Infrastructure.Connection;
using Almenix.Core.Infrastructure.WebSocket;
using SocialModule.Core.Infraestructure.Connection;
using SocialModule.Core.Infraestructure.Messages;
using SocialModule.Core.Processors.Connection;
using UniRx;

namespace SocialModule.Core.Infraestructure.Clan
{
    /// <summary>
    /// Adapts MessageService and ConnectionService to the MessagesService contract of the clan
    /// module: requests and events carry the bodies alone.
    /// </summary>
    public class AlmeNixMessagesService : MessagesService
    {
        private readonly MessageService messageService;
        private readonly ConnectionService connectionService;

        public AlmeNixMessagesService(MessageService messageService, ConnectionService connectionService)
        {
            this.messageService = messageService;
            this.connectionService = connectionService;
        }

        public IObservable<bool> GetConnectionObservable()
        {
            // Only the Connected status maps to true; every other status value becomes false.
            return connectionService.GetConnectionStatusObservable()
                .Select(status => ConnectionStatus.Connected.Equals(status));
        }

        public IObservable<T> Send<T>(MessageDto message)
        {
            // The request type is the message's runtime type, not T: a subclass of MessageDto is
            // sent under its own type, and T only decides how the reply body is typed.
            return messageService.Send<T>(new Request(message.GetType(), message))
                .Select((Response<T> response) => response.body);
        }

        public IObservable<T> ObserveEvents<T>(string type)
        {
            return messageService.ObserveEvents<T>(type).Select((Response<T> value) => value.body);
        }

        public bool IsConnected()
        {
            return connectionService.IsConnected();
        }
    }
}
