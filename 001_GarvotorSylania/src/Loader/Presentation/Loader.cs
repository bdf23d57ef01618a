/*
 * Rx extensions that keep a LoaderView on screen while an observable runs. ShowLoading calls Begin
 * on subscribe and End when the sequence completes, errors or is disposed.
 * ShowLoadingIfTakesLongerThan zips two sources and shows the loader only if the second source
 * emits before the first.
 */
using System;
using Garvotor.Sylania.Loader.UnityDelivery;
using UniRx;

namespace Garvotor.Sylania.Loader.Presentation
{
    public static class Loader
    {
        public static IObservable<T> ShowLoading<T>(this IObservable<T> source, LoaderView loading,
            Func<T, IObservable<Unit>> executeWhileLoading = null)
        {
            // With no side task, each value passes straight through.
            executeWhileLoading = executeWhileLoading ?? (_ => Observable.ReturnUnit());

            // SetupObservable lets the view wrap the source first. SelectMany then re-emits the
            // original value once for every emission of its side observable.
            return loading.SetupObservable(source)
                .DoOnSubscribe(loading.Begin)
                .SelectMany(val => executeWhileLoading(val).Select(_ => val))
                .Finally(loading.End);
        }

        public static IObservable<TResult> ShowLoadingIfTakesLongerThan<TLeft, TRight, TResult>(
            this IObservable<TLeft> withLoader,
            IObservable<TRight> withoutLoader,
            Func<TLeft, TRight, TResult> selector,
            LoaderView loader)
        {
            var loaderSubject = new Subject<Unit>();

            // Each emission of withoutLoader subscribes ShowLoading to the subject, which calls
            // Begin. If withLoader has already emitted, the subject is completed, so that
            // subscription begins and ends at once.
            var right = withoutLoader.Do(_ => loaderSubject.ShowLoading(loader).Subscribe());
            var left = withLoader.Do(_ => loaderSubject.OnCompleted());

            // Finally completes the subject, so the loader is hidden even when the zip errors or
            // is disposed early.
            return Observable.Zip(left, right, selector).Finally(loaderSubject.OnCompleted);
        }
    }
}
