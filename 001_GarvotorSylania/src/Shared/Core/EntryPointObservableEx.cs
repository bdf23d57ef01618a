/*
 * Splits failures of an observable: a LoginError keeps propagating as an error, while any other
 * exception goes to the given observer and the stream completes quietly.
 */
using Garvotor.Sylania.Authentication.Core.Errors;
using UniRx;

namespace Garvotor.Sylania.Shared.Core
{
    public static class EntryPointObservableEx
    {
        public static IObservable<T> PublishError<T>(this IObservable<T> source, IObserver<System.Exception> observer)
        {
            // Values emitted before the error still reach subscribers, because Catch only switches
            // streams once the error occurs.
            return source.Catch((System.Exception error) =>
            {
                if (error is LoginError)
                {
                    return Observable.Throw<T>(error);
                }
                else
                {
                    observer.OnNext(error);
                    return Observable.Empty<T>();
                }
            });
        }
    }
}
