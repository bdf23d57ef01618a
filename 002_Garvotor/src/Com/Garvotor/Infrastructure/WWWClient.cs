/*
 * Post sends a ValidationRequest to the given url and emits a string through an observable.
 */
using UniRx;
using Com.Garvotor.BlacklistValidator.Domain;

namespace Com.Garvotor.Infrastructure
{
    public interface WWWClient
    {
        IObservable<string> Post(string url, ValidationRequest request);
    }
}
