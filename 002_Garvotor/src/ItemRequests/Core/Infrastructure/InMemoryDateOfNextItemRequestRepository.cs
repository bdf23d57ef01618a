/*
 * Persists one long value, the date of the next item request, as a decimal string in PlayerPrefs
 * under a single key. Put and Clear schedule their write on the main thread and subscribe at once,
 * so the write happens later and the caller gets no completion signal. Get reads only when
 * subscribed, on the main thread, and emits one Maybe before completing.
 */
using System;
using Functional.Maybe;
using ItemRequests.Core.Domain;
using UniRx;
using UnityEngine;
using Observable = UniRx.Observable;

namespace  ItemRequests.Core.Infrastructure
{
    public class InMemoryDateOfNextItemRequestRepository: DateOfNextItemRequestRepository
    {
        private const string DateOfNextItemRequestedKey = "DateOfNextItemRequested";
        
        public void Put(long date)
        {
            Observable.Start(
                () =>
                {
                    PlayerPrefs.SetString(DateOfNextItemRequestedKey, date.ToString());
                    PlayerPrefs.Save();
                }, Scheduler.MainThread).Subscribe();
        }

        public IObservable<Maybe<long>> Get()
        {
            return Observable
                .Create<Maybe<long>>(observer =>
                {
                    observer.OnNext(GetDate());
                    observer.OnCompleted();
                    return Disposable.Empty;
                })
                .SubscribeOn(Scheduler.MainThread);
        }

        public void Clear()
        {
            Observable.Start(
                () =>
                {
                    PlayerPrefs.SetString(DateOfNextItemRequestedKey, null);
                    PlayerPrefs.Save();
                }, Scheduler.MainThread).Subscribe();
        }

        /// <summary>
        /// A key that was never set reads back as an empty string and yields Nothing. Stored text
        /// that is not a whole number makes long.Parse throw.
        /// </summary>
        private static Maybe<long> GetDate()
        {
            string dateInISOFormat = PlayerPrefs.GetString(DateOfNextItemRequestedKey);
            return string.IsNullOrEmpty(dateInISOFormat) ? 
                Maybe<long>.Nothing : 
                long.Parse(dateInISOFormat).ToMaybe();
        }
    }
}
