// Stands in for UniRx's ObserveEveryValueChanged: a property of any object read once a frame on the engine
// stand-in's frames.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UniRx
{
    public static class ObserveExtensions
    {
        /// <summary>
        /// Sends the property's value at once, then each new value as a frame finds it changed; completes when the
        /// source is an engine object that was destroyed.
        /// </summary>
        public static IObservable<TProperty> ObserveEveryValueChanged<TSource, TProperty>(this TSource source,
            Func<TSource, TProperty> propertySelector, FrameCountType frameCountType = FrameCountType.Update)
            where TSource : class
        {
            return Observable.FromCoroutine<TProperty>((observer, token) =>
                EveryValueChanged(source, propertySelector, frameCountType, observer, token));
        }

        private static IEnumerator EveryValueChanged<TSource, TProperty>(TSource source,
            Func<TSource, TProperty> propertySelector, FrameCountType frameCountType, IObserver<TProperty> observer,
            CancellationToken token)
            where TSource : class
        {
            var engineObject = source as UnityEngine.Object;
            var comparer = EqualityComparer<TProperty>.Default;
            var current = propertySelector(source);
            observer.OnNext(current);
            while (true)
            {
                yield return frameCountType == FrameCountType.EndOfFrame ? new UnityEngine.WaitForEndOfFrame() : null;
                if (token.IsCancellationRequested)
                {
                    yield break;
                }
                if ((object)engineObject != null && engineObject == null)
                {
                    observer.OnCompleted();
                    yield break;
                }
                TProperty next;
                try
                {
                    next = propertySelector(source);
                }
                catch (Exception ex)
                {
                    observer.OnError(ex);
                    yield break;
                }
                if (!comparer.Equals(current, next))
                {
                    current = next;
                    observer.OnNext(next);
                }
            }
        }
    }
}
