/*
 * Runs Timers on a TestScheduler's virtual clock to check four rules. Due work runs in time order,
 * and equal due times keep their subscription order. Disposed work never runs. An action scheduled
 * in the past runs on the next advance, with the clock still at its current value.
 */
using System.Collections.Generic;
using UniRx;
using Xunit;

namespace Tests.Rx
{
    /// <summary>The project's TestScheduler on its virtual clock: due order, first-in-first-out at equal times, disposal, past times.</summary>
    public class TestSchedulerTests
    {
        [Fact]
        public void RunsWhatIsDueInOrderSkipsWhatWasDisposedAndRunsPastTimesAtTheCurrentClock()
        {
            var scheduler = new TestScheduler();
            var log = new List<string>();

            Observable.Timer(System.TimeSpan.FromTicks(30), scheduler).Subscribe(_ => log.Add("30"));
            Observable.Timer(System.TimeSpan.FromTicks(10), scheduler).Subscribe(_ => log.Add("10 first"));
            Observable.Timer(System.TimeSpan.FromTicks(10), scheduler).Subscribe(_ => log.Add("10 second"));
            // Disposed straight away, so the 20-tick timer never reaches the log even though 25
            // passes its due time.
            Observable.Timer(System.TimeSpan.FromTicks(20), scheduler).Subscribe(_ => log.Add("20")).Dispose();

            scheduler.AdvanceTo(25);
            Assert.Equal(new[] { "10 first", "10 second" }, log);
            Assert.Equal(25, scheduler.Clock);

            // Tick 5 is already past at clock 25. The action runs on the next advance, logging 25,
            // and does so before the 30-tick timer.
            scheduler.ScheduleAbsolute(5, () => log.Add("past at " + scheduler.Clock));
            scheduler.AdvanceBy(10);
            Assert.Equal(new[] { "10 first", "10 second", "past at 25", "30" }, log);
        }
    }
}
