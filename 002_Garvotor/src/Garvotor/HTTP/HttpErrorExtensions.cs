using System;
using UniRx;

namespace Garvotor.HTTP
{
    public static class HttpErrorExtensions
    {
        /// <summary>
        /// An HttpError with the given code is replaced by the error the function makes.
        /// </summary>
        public static IObservable<T> RethrowHttpError<T>(this IObservable<T> observable, long responseCode,
            Func<HttpError, Exception> rethrow)
        {
            return observable.CatchHttpError(responseCode, error => Observable.Throw<T>(rethrow(error)));
        }

        /// <summary>
        /// An HttpError with the given code continues with the observable the handler gives; other
        /// errors pass through.
        /// </summary>
        public static IObservable<T> CatchHttpError<T>(this IObservable<T> observable, long responseCode,
            Func<HttpError, IObservable<T>> handler)
        {
            return observable.Catch<T, HttpError>(error =>
                error.ResponseCode == responseCode ? handler(error) : Observable.Throw<T>(error));
        }
    }
}
