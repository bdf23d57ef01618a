/*
 * Ad network provider with an id and its supported mediators. Initialize takes an app id and
 * returns an observable that yields a provider, and Initialized reports the resulting state.
 */
using System.Collections.Generic;
using UniRx;

namespace Garvotor.Ads.Providers
{
	public interface IAdsProvider
	{
		IObservable<IAdsProvider> Initialize(string appId);
		bool Initialized { get; }
		string ID { get; }
		IEnumerable<string> SupportedMediators { get; }
	}
}
