/*
 * Times named operations with stopwatches kept in a static list. A warning goes to the Unity log
 * when an operation takes at least 200 ms, and the time can also be sent to the metrics service.
 * StartWatch replaces any earlier watch with the same name. StopWatch stops the first watch with
 * that name, and the watch stays in the list after it stops.
 */
using System.Collections.Generic;
using System.Diagnostics;
using Garvotor.Sylania.Shared.Core.Factories;
using Functional.Maybe;
using UnityEngine;

namespace Garvotor.Sylania.Utils
{
    public static class TimeLogger
    {
        private const int MILISECONDS_TO_CONSIDER_SLOW = 200;

        private class WatchEvent
        {
            private Stopwatch watch;
            public readonly string name;

            public WatchEvent(string name)
            {
                this.name = name;
            }

            public void StartWatch()
            {
                watch = Stopwatch.StartNew();
            }

            public void StopWatch(bool trackMetric)
            {
                watch.Stop();
                var time = watch.ElapsedMilliseconds;

                // The threshold is inclusive, so a run of exactly 200 ms logs a warning.
                if (time >= MILISECONDS_TO_CONSIDER_SLOW)
                    UnityEngine.Debug.LogWarning("Time for " + name + ": " + time + "ms");
                if (trackMetric)
                {
                    var metrics = InfrastructureFactory.Metrics();
                    metrics.LogTime(name, time);
                }
            }
        }

        private static readonly List<WatchEvent> timeLoggers = new List<WatchEvent>();

        public static void StartWatch(string name)
        {
            // Removing earlier watches first keeps one entry per name, so StopWatch cannot reach a
            // stale watch.
            DeleteIfExist(name);
            var watchEvent = new WatchEvent(name);
            watchEvent.StartWatch();
            timeLoggers.Add(watchEvent);
        }

        public static void StopWatch(string name, bool trackMetric = false)
        {
            // An unknown name is ignored without error, because FirstMaybe then yields nothing.
            timeLoggers.FirstMaybe(logger => logger.name == name).Do(logger => logger.StopWatch(trackMetric));
        }

        private static void DeleteIfExist(string name)
        {
            // FindAll builds a separate list, so removing from timeLoggers while iterating that
            // list is allowed.
            timeLoggers.
                FindAll(logger => logger.name == name).
                ForEach(logger => timeLoggers.Remove(logger));
        }
    }
}
