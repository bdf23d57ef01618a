/*
 * Messaging channel: send a message and receive a typed reply stream, observe typed events by type
 * name, and check or observe the connection state.
 */
using ItemRequests.Core.Infrastructure.Message;
using UniRx;

namespace ItemRequests.Core.Domain
{
    public interface MessagesService 
    {
        IObservable<T> Send<T>(Message message);
        IObservable<T> ObserveEvents<T> (string type);
        bool IsConnected();
        IObservable<bool> GetConnectionObservable();
    }
}
