/*
 * Provides an operator that leaves values and completion of a stream untouched but rewrites its
 * error. A ServerValidationException carrying a known code becomes a specific item-request
 * exception. Other errors, and unknown codes, are forwarded as they are.
 */
using ItemRequests.Core.Domain.Exceptions;
using SocialModule.Core.Infraestructure.Messages;
using SocialModule.Core.Infraestructure.Utils;
using System;
using UniRx;

namespace SocialModule.Core.Infraestructure.ItemRequest
{
    public static class ItemRequestObservableExtensions
    {
        public static IObservable<T> CatchtemRequestException<T>(this IObservable<T> source)
        {
            return new CatchItemRequestExceptionObservable<T>(source);
        }
    }

    /// <summary>
    /// Wraps the source without subscribing until Subscribe is called; each subscription subscribes
    /// the source once more.
    /// </summary>
    internal class CatchItemRequestExceptionObservable<T> : IObservable<T>
    {
        private readonly IObservable<T> source;

        public CatchItemRequestExceptionObservable(IObservable<T> source)
        {
            this.source = source;
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            // OnNext and OnCompleted are passed straight through; only OnError goes through
            // MapError first.
            return source.Subscribe(observer.OnNext, error => observer.OnError(MapError(error)), observer.OnCompleted);
        }

        private Exception MapError(Exception error)
        {
            ServerValidationException serverValidationException = error as ServerValidationException;

            // Any error that is not a ServerValidationException is forwarded unchanged.
            return serverValidationException != null ? GetExceptionForCode(serverValidationException) : error;
        }

        private Exception GetExceptionForCode(ServerValidationException exception)
        {
            switch (exception.Code)
            {
                // For example, a ServerValidationException with code ITRC-002 reaches the observer
                // as ItemRequestWithInvalidState; the server code and description are not carried
                // over.
                case "ITRC-002": return new ItemRequestWithInvalidState();
                case "UIRCLE-001": return new UserDailyContributionLimitReached();

                default:
                    // An unmapped code is logged and the original ServerValidationException is
                    // forwarded, so callers still see its Code and Description.
                    SocialModuleLog.Info(this, "Warning: Server validation exception not handled " + exception.Code);
                    return exception;
            }
        }
    }
}
