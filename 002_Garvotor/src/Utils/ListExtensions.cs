/*
 * Collection and UniRx helpers. ForEach runs eagerly, and the Sort overloads return a new sorted
 * List while leaving the source as it is. SwitchIfEmpty passes on the first source value, or
 * subscribes to a fallback when the source completes empty. The ToFormatString helpers join
 * dictionary or list entries into one comma-separated string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;

namespace Utils
{
    public static class ListExtensions
    {
        public static void ForEach<T>(this IEnumerable<T> list, Action<T> action)
        {
            foreach (var value in list)
            {
                action.Invoke(value);
            }
        }
        
        public static List<T> Sort<T>(this IEnumerable<T> enumerable, IComparer<T> comparer)
        {
            // ToList copies the source first, so the caller's collection keeps its order.
            // List.Sort is unstable, so equal elements may change their relative order. On a
            // variable typed List<T>, a call such as list.Sort(comparer) binds to the void
            // instance method instead of this extension.
            List<T> list = enumerable.ToList();
            list.Sort(comparer);
            return list;
        }

        public static List<T> Sort<T>(this IEnumerable<T> enumerable, Comparison<T> comparison)
        {
            List<T> list = enumerable.ToList();
            list.Sort(comparison);
            return list;
        }

        public static UniRx.IObservable<T> SwitchIfEmpty<T>(this UniRx.IObservable<T> source, Func<UniRx.IObservable<T>> other)
        {
            return new SwitchIfEmptyObservable<T>(source, other);
        }

        private class SwitchIfEmptyObservable<T> : UniRx.IObservable<T>
        {
            private readonly UniRx.IObservable<T> source;
            private readonly Func<UniRx.IObservable<T>> other;

            public SwitchIfEmptyObservable(UniRx.IObservable<T> source, Func<UniRx.IObservable<T>> other)
            {
                this.source = source;
                this.other = other;
            }

            public IDisposable Subscribe(UniRx.IObserver<T> observer)
            {
                var disposables = new CompositeDisposable();
                // hasValue is shared by both callbacks. It blocks every value after the first, and
                // it tells the completion handler whether to fall back.
                var hasValue = false;
                disposables.Add(source.Subscribe(value =>
                {
                    if (hasValue)
                    {
                        return;
                    }
                    hasValue = true;
                    observer.OnNext(value);
                    // The observer completes right after the first value. A source emitting 1,
                    // then 2, then completing delivers only 1 followed by completion.
                    observer.OnCompleted();
                }, observer.OnError, () =>
                {
                    if (!hasValue)
                    {
                        // The fallback factory runs only when the source completed without any
                        // value, so it is created lazily for each subscription. Its subscription
                        // joins the composite, so disposing the result also ends the fallback
                        // stream.
                        disposables.Add(other.Invoke().Subscribe(observer.OnNext, observer.OnError, observer.OnCompleted));
                    }
                }));
                return disposables;
            }
        }

        public static string ToFormatString<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, string format = "{0}='{1}'")
        {
            // Entries follow the dictionary's enumeration order. For example, {a:1, b:2} gives
            // a='1', b='2', and an empty dictionary gives an empty string.
            return string.Join(", ", dictionary.Select(kv => string.Format(format, kv.Key, kv.Value)).ToArray());
        }

        public static string ToFormatString<T>(this IList<T> list, string format = "{0}")
        {
            // With the default format, the list [1, 2] gives "1, 2". A custom format such as
            // "[{0}]" wraps each item, giving "[1], [2]".
            return string.Join(", ", list.Select(value => string.Format(format, value)).ToArray());
        }
    }
}
