using System;
using UniRx;

namespace Almenix.Utils
{
    /// <summary>
    /// Counts seconds down: Observe(n) gives n, n - 1, ... 0, one a second, then completes.
    /// </summary>
    public class CountDown
    {
        private readonly IScheduler scheduler;

        public CountDown(IScheduler scheduler)
        {
            this.scheduler = scheduler;
        }

        public IObservable<int> Observe(int seconds)
        {
            return Observable.Interval(TimeSpan.FromSeconds(1), scheduler)
                .Select(tick => seconds - 1 - (int) tick)
                .StartWith(seconds)
                .Take(seconds + 1);
        }
    }
}
