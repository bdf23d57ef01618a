/*
 * Measures how many whole seconds have passed between a battle ad's start time and the clock's
 * current UTC time.
 */
using Garvotor.Sylania.Shared.Core;
using System;

namespace Garvotor.Sylania.BattleMode.Core.Domain.Ads {
    public class BattleAds {

        public BattleAds(DateTime startTime, Clock clock) {
            this.StartTime = startTime;
            this.Clock = clock;
        }

        public DateTime StartTime { get; private set; }
        public Clock Clock { get; private set; }

        public int SecondsElapsed() {
            // Math.Abs makes the result positive whichever time is later; the cast cuts off
            // fractions, so 9.8 seconds gives 9.
            return Math.Abs((int)(StartTime - Clock.NowInUTC()).TotalSeconds);
        }
    }
}
