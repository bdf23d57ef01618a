/*
 * Adapts the shared socket messaging and connection services to the MessagesService shape that the
 * item-request module expects. Outgoing messages are wrapped in a Request. Replies and events are
 * unwrapped to their bodies. Known server validation codes are turned into item-request
 * exceptions.
 */
using SocialModule.Core.Infraestructure.Connection;
using SocialModule.Core.Infraestructure.Messages;
using SocialModule.Core.Processors.Connection;
using ItemRequests.Core.Domain;
using ItemRequests.Core.Infrastructure.Message;
using System;
using UniRx;

namespace SocialModule.Core.Infraestructure.ItemRequest
{
    public class ItemRequestMessagesService : MessagesService
    {
        private readonly MessageService messageService;
        private readonly ConnectionService connectionService;

        public ItemRequestMessagesService(MessageService messageService, ConnectionService connectionService)
        {
            this.messageService = messageService;
            this.connectionService = connectionService;
        }

        public IObservable<bool> GetConnectionObservable()
        {
            // Reduces the full connection status stream to true only for Connected; every other
            // status maps to false.
            return connectionService.GetConnectionStatusObservable()
                .Select(status => ConnectionStatus.Connected.Equals(status));
        }

        public IObservable<T> Send<T>(Message message)
        {
            // The message's own GetType supplies the request type string and the message itself
            // becomes the body. CatchtemRequestException only rewrites errors, so successful
            // bodies pass through untouched.
            return messageService.Send<T>(new Request(message.GetType(), message))
                .Select((Response<T> response) => response.body)
                .CatchtemRequestException();
        }

        public IObservable<T> ObserveEvents<T>(string type)
        {
            // Event bodies are not passed through the error mapping, unlike replies from Send.
            return messageService.ObserveEvents<T>(type).Select((Response<T> value) => value.body);
        }

        public bool IsConnected()
        {
            return connectionService.IsConnected();
        }
    }
}
