/*
 * Common contract for an ad that can be shown, checked for expiry, observed for closing or leaving
 * the app, and disposed.
 */
using System;
using UniRx;

namespace Garvotor.Ads.Formats
{
	public interface IAd : IDisposable
	{
		IObservable<Unit> OnClose { get; }
		IObservable<Unit> OnLeavingApplication { get; }
		bool IsExpired();
		void Show();
	}
}
