/*
 * Keeps integer counters per key in a dictionary and returns each result as a one-value observable
 * on the immediate scheduler, so it arrives synchronously.
 */
using UniRx;
using System.Collections.Generic;

namespace Quadevel.Presentation.Chat.Repositories {
    public class InMemoryColorIndexRepository : ColorIndexRepository {

        private readonly Dictionary<string, int> dictionary = new Dictionary<string, int>();
        private readonly IScheduler scheduler = Scheduler.Immediate;

        public IObservable<bool> HasKey(string key) {
            return Observable.Return(dictionary.ContainsKey(key), scheduler);
        }

        public IObservable<int> Get(string key) {
            return dictionary.ContainsKey(key) ? Observable.Return(dictionary[key], scheduler) : Observable.Empty<int>(scheduler);
        }

        /// <summary>
        /// Both HasKey results are fixed when Increase is called, so only one branch emits, and the
        /// write happens on subscription. A missing key is saved as 1, and a key holding 3 becomes
        /// 4.
        /// </summary>
        public IObservable<int> Increase(string key) {
            return Observable.Merge(
                HasKey(key).Where((value) => value)
                    .SelectMany((_) => Get(key))
                    .SelectMany((i) => Save(key, ++i)), 
                HasKey(key).Where((value) => !value)
                    .SelectMany((_) => Save(key, 1)));
        }

        public IObservable<int> Save(string key, int value) {
            dictionary[key] = value;
            return Observable.Return(value, scheduler);
        }

    }
}
