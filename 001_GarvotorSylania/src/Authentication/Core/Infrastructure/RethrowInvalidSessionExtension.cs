/*
 * Extension that passes an observable to RethrowHttpError with status 403, which maps those HTTP
 * errors to InvalidSession.
 */
using System;
using Garvotor.Sylania.Authentication.Core.Errors;
using Garvotor.HTTP;
using UniRx;

namespace Garvotor.Sylania.Authentication.Core.Infrastructure
{
    public static class RethrowInvalidSessionExtension
    {
        public static IObservable<T> RethrowInvalidSession<T>(this IObservable<T> observable)
        {
            return observable.RethrowHttpError(403, error => new InvalidSession());
        }
    }
}
