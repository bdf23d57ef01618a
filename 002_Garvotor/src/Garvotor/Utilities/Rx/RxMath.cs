/*
 * Does calculus on float streams. A derivative is the difference of consecutive samples divided by
 * a time step, and an integral sums trapezoid areas with Scan into a running total. The time step
 * comes from a timestamp stream, a fixed value, Unity's frame delta or a stream of per-sample
 * intervals. Pairwise emits nothing until the second sample, so every output starts one sample
 * late.
 */
using UniRx;

namespace Garvotor.Utilities.Rx {
	public static class RxMath {
		//differentiation
		public static IObservable<float> Derive(this IObservable<float> xs, IObservable<float> ts) {
			var dxs = xs.Pairwise((x0, x1) => x1 - x0);
			var dts = ts.Pairwise((t0, t1) => t1 - t0);
			// Zip pairs the nth difference of each stream; for xs 0, 2, 6 at ts 0, 1, 3 the output
			// is 2/1 = 2, then 4/2 = 2.
			return Observable.Zip(dxs, dts, (dx, dt) => dx / dt);
		}

		public static IObservable<float> DeriveWithDelta(this IObservable<float> xs, float dt) {
			return xs.Pairwise((x0, x1) => (x1 - x0) / dt);
		}

		public static IObservable<float> DeriveWithUnityDelta(this IObservable<float> xs) {
			return xs.Pairwise((x0, x1) => (x1 - x0) / UnityEngine.Time.deltaTime);
		}

		public static IObservable<float> DeriveWithDeltas(this IObservable<float> xs, IObservable<float> dts) {
			var dxs = xs.Pairwise((x0, x1) => x1 - x0);
			var dtf = dts.Skip(1); //because dxs is used, instead of xs, dtf has one extra, and needs skipping one item
			return Observable.Zip(dxs, dtf, (dx, dt) => dx / dt);
		}

		//integration
		public static IObservable<float> Integrate(this IObservable<float> xs, IObservable<float> ts) {
			var dxs = xs.Pairwise((x0, x1) => (x0 + x1) * 0.5f);
			var dts = ts.Pairwise((t0, t1) => t1 - t0);
			var areaInSegments = Observable.Zip(dxs, dts, (dx, dt) => dx * dt);
			// For xs 1, 3, 5 at ts 0, 2, 3 the segment areas are 4 and 4, so the emissions are 4,
			// then 8.
			return areaInSegments.Scan((i, c) => i + c);
		}

		public static IObservable<float> IntegrateWithDelta(this IObservable<float> xs, float dt) {
			var areaInSegments = xs.Pairwise((x0, x1) => (x0 + x1) * 0.5f * dt);
			return areaInSegments.Scan((i, c) => i + c);
		}

		public static IObservable<float> IntegrateWithUnityDelta(this IObservable<float> xs) {
			var areaInSegments = xs.Pairwise((x0, x1) => (x0 + x1) * 0.5f * UnityEngine.Time.deltaTime);
			return areaInSegments.Scan((i, c) => i + c);
		}

		public static IObservable<float> IntegrateWithDeltas(this IObservable<float> xs, IObservable<float> dts) {
			var dxs = xs.Pairwise((x0, x1) => (x0 + x1) * 0.5f);
			var dtf = dts.Skip(1); //because dxs is used, instead of xs, dtf has one extra, and needs skipping one item
			var areaInSegments = Observable.Zip(dxs, dtf, (dx, dt) => dx * dt);
			return areaInSegments.Scan((i, c) => i + c);
		}
	}
}
