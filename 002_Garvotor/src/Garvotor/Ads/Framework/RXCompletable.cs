/*
 * Subscribes to a Unit observable for completion and errors only, discarding every emitted value.
 */
using System;
using UniRx;

namespace Garvotor.Ads.Framework {
    public static class RXCompletable {
        public static IDisposable Subscribe(this IObservable<Unit> observable, Action onComplete, Action<Exception> onError) {
            return observable.Subscribe(_ => { }, onError, onComplete);
        }
    }
}
