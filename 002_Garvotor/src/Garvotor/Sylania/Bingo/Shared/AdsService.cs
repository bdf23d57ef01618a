/*
 * RequestInterstitial returns nothing, while ShowInterstitial emits Unit through an observable.
 */
using System;
using UniRx;

namespace Garvotor.Sylania.Bingo.Shared
{
    public interface AdsService
    {
        void RequestInterstitial();

        UniRx.IObservable<UniRx.Unit> ShowInterstitial();
    }
}
