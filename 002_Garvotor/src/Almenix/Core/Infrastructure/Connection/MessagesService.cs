/*
 * Message channel: a connection-state stream, a typed send of a MessageDto, and typed event
 * streams selected by a type string.
 */
using Almenix.Core.Infrastructure.WebSocket;
using UniRx;

namespace Almenix.Core.Infrastructure.Connection
{
    public interface MessagesService
    {
        IObservable<bool> GetConnectionObservable();

        IObservable<T> Send<T>(MessageDto message);

        IObservable<T> ObserveEvents<T>(string type);

        bool IsConnected();
    }
}
