/*
 * Builds time streams from Unity's per-frame update: Timeline emits each frame's deltaTime, and
 * Timer and AccumTimeline sum those deltas with Scan. TupleEx maps tuple streams with a selector
 * that takes the items as separate arguments.
 */
using System;
using System.Threading;
using UniRx;

namespace Garvotor.Utilities.Rx {
	public static class TimeFactory {
		//changes observable for 0..inf increments since the observer subscribed.
		public static IObservable<float> Timeline() {
			return Observable.EveryUpdate().Select(_ => UnityEngine.Time.deltaTime);
		}

		//gets from 0 .. X seconds, does not loop.
		public static IObservable<Tuple<float, float>> Timer(float time) {
			// Emits (elapsed, total) pairs, starting with (0, time), and completes at the first
			// sum that reaches time; a time of zero or less emits nothing.
			return Timeline()
				.Scan(0.0f, (accum, t) => accum + t)
				.StartWith(0.0f)
				.TakeWhile(t => t < time)
				.Select(t => Tuple.Create(t, time));
		}

		public static IObservable<Tuple<float, float>> AccumTimeline()
		{
			// Item1 is the latest frame delta and Item2 the running sum.
			return Timeline()
				.Scan(Tuple.Create(0.0f, 0.0f), (accum, t) => Tuple.Create(t, accum.Item2 + t));
		}
	}

	public static class TupleEx {
		public static IObservable<C> SelectTup<A, B, C>(this IObservable<Tuple<A, B>> observable, Func<A, B, C> selector)
		{
			return observable.Select(t => selector(t.Item1, t.Item2));
		}

		public static IObservable<D> SelectTup<A, B, C, D>(this IObservable<Tuple<A, B, C>> observable, Func<A, B, C, D> selector)
		{
			return observable.Select(t => selector(t.Item1, t.Item2, t.Item3));
		}

		public static IObservable<E> SelectTup<A, B, C, D, E>(this IObservable<Tuple<A, B, C, D>> observable, Func<A, B, C, D, E> selector)
		{
			return observable.Select(t => selector(t.Item1, t.Item2, t.Item3, t.Item4));
		}
	}

}
