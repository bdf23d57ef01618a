using System;
using UniRx;

namespace Garvotor.Utilities.Rx
{
    /// <summary>
    /// A countdown in whole seconds: each second it emits the seconds still left, down to 0, then
    /// completes. The starting value itself is not emitted; callers show it before subscribing.
    /// </summary>
    public static class SecondsTimer
    {
        public static IObservable<int> Create(int seconds)
        {
            var oneSecond = TimeSpan.FromSeconds(1);
            return Observable.Timer(oneSecond, oneSecond)
                .Select(tick => seconds - 1 - (int) tick)
                .Take(Math.Max(seconds, 0));
        }
    }
}
