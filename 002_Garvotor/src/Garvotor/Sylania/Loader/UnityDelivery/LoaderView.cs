/*
 * Loading indicator that brackets work with Begin and End and can wrap an observable source.
 */
using UniRx;

namespace Garvotor.Sylania.Loader.UnityDelivery
{
	public interface LoaderView
	{
		IObservable<T> SetupObservable<T>(IObservable<T> source);
		void Begin();
		void End();
	}
}
