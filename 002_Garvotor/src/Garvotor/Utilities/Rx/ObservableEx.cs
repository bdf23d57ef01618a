/*
 * Extension helpers for UniRx streams: fluent composition, completion-only subscription, replay
 * and sharing wrappers, and Do overloads that unpack tuples.
 */
using System;
using UniRx;

namespace Garvotor.Utilities.Rx
{
    public static class ObservableEx
    {
        /// <summary>
        /// Lets a function from stream to stream sit inside a fluent chain, as RxTween does with
        /// its stages.
        /// </summary>
        public static IObservable<U> Compose<T, U>(this IObservable<T> source, Func<IObservable<T>, IObservable<U>> pipeline)
        {
            return pipeline(source);
        }

        public static IDisposable SubscribeToCompletion<T>(this IObservable<T> observable, Action onComplete)
        {
            return observable.Subscribe(_ => { }, onComplete);
        }

        public static IObservable<T> ToCold<T>(this IObservable<T> observable)
        {
            // The source is subscribed here, right away. The ReplaySubject buffers every value, so
            // each later subscriber gets the whole history from the start.
            var subject = new ReplaySubject<T>();
            observable.Subscribe(subject.OnNext, subject.OnError, subject.OnCompleted);
            return subject;
        }

        public static IObservable<T> ToHot<T>(this IObservable<T> observable)
        {
            // Share gives all current subscribers one shared subscription to the source.
            return observable.Share();
        }

        public static IConnectableObservable<T> ToConnectableHot<T>(this IObservable<T> observable)
        {
            // Nothing flows until the caller calls Connect on the result.
            return observable.Publish();
        }

        public static IObservable<Tuple<A, B>> Do<A, B>(this IObservable<Tuple<A, B>> observable, Action<A, B> action)
        {
            // Values pass through unchanged, and only the action sees them unpacked.
            return observable.Do(tuple => action(tuple.Item1, tuple.Item2));
        }

        public static IObservable<Tuple<A, B, C>> Do<A, B, C>(this IObservable<Tuple<A, B, C>> observable, Action<A, B, C> action)
        {
            return observable.Do(tuple => action(tuple.Item1, tuple.Item2, tuple.Item3));
        }

        public static IObservable<Tuple<A, B, C, D>> Do<A, B, C, D>(this IObservable<Tuple<A, B, C, D>> observable,
            Action<A, B, C, D> action)
        {
            return observable.Do(tuple => action(tuple.Item1, tuple.Item2, tuple.Item3, tuple.Item4));
        }
    }
}
