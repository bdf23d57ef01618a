/*
 * Publishes an event and emits a result; T is contravariant.
 */
using UniRx;

namespace Garvotor.Sylania.Shared.Presentation.Events
{
    public interface EventPublisher<in T, V>
    {
        IObservable<V> DoPublish(T @event);
    }
}
