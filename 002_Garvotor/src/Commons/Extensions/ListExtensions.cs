/*
 * Extension helpers for sequences, observables and string formatting. Both Sort overloads copy
 * into a new list and sort that copy, leaving the source as it was. SwitchIfEmpty emits at most
 * one value from its source: it completes right after the first value, and it subscribes to the
 * fallback built by `other` only when the source completes without emitting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;

namespace Commons.Extensions {
	public static class ListExtensions {
		
		public static void ForEach<T>(this IEnumerable<T> list, Action<T> action) {
			foreach (var element in list) {
				action(element);
			}
		}
		
		public static List<T> Sort<T>(this IEnumerable<T> enumerable, IComparer<T> comparer) {
			var list = enumerable.ToList();
			// List.Sort is not stable, so equal elements may change their relative order.
			list.Sort(comparer);
			return list;
		}
		
		public static List<T> Sort<T>(this IEnumerable<T> enumerable, Comparison<T> comparison) {
			var list = enumerable.ToList();
			list.Sort(comparison);
			return list;
		}
		
		public static UniRx.IObservable<T> SwitchIfEmpty<T>(this UniRx.IObservable<T> source, Func<UniRx.IObservable<T>> other) {
			return new SwitchIfEmptyObservable<T>(source, other);
		}
		
		private class SwitchIfEmptyObservable<T> : UniRx.IObservable<T> {

			private readonly UniRx.IObservable<T> source;
			private readonly Func<UniRx.IObservable<T>> other;

			public SwitchIfEmptyObservable(UniRx.IObservable<T> source, Func<UniRx.IObservable<T>> other) {
				this.source = source;
				this.other = other;
			}

			public IDisposable Subscribe(UniRx.IObserver<T> observer) {
				bool hasValue = false;
				var disposables = new CompositeDisposable();
				disposables.Add(source.Subscribe(value => {
					// Later source values are ignored, so a source that emits 1, 2, 3 yields only
					// 1 and then completes.
					if(hasValue)
						return;
					hasValue = true;
					observer.OnNext(value);
					observer.OnCompleted();
				}, observer.OnError, () => {
					if(!hasValue)
						disposables.Add(other().Subscribe(observer.OnNext, observer.OnError, observer.OnCompleted));
				}));
				return disposables;
			}
		}
		
        public static string ToFormatString<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, string format = "{0}='{1}'") {
            // For example, {a:1, b:2} gives "a='1', b='2'", and an empty dictionary gives "".
            return string.Join(", ", dictionary.Select(kv => string.Format(format, kv.Key, kv.Value)).ToArray());
        }

        public static string ToFormatString<T>(this IList<T> list, string format = "{0}") {
            return string.Join(", ", list.Select(value => string.Format(format, value)).ToArray());
        }
	}
}
