/*
 * Keeps an integer counter per key in a dictionary and exposes reads and writes as observables on
 * the immediate scheduler, so subscribers get the value synchronously inside Subscribe. Increase
 * builds on HasKey, Get and Save: an existing key is read, bumped by one and stored, while an
 * absent key is stored as 1.
 */
using System.Collections.Generic;
using Recyclers.Domain.Repositories;
using UniRx;

namespace Recyclers.Infraestructure.Repositories
{
    public class InMemoryColorIndexRepository : ColorIndexRepository
    {
        private readonly Dictionary<string, int> dictionary = new Dictionary<string, int>();
        /// <summary>
        /// The immediate scheduler makes every Return and Empty below emit and complete during the
        /// Subscribe call itself.
        /// </summary>
        private readonly IScheduler scheduler = Scheduler.Immediate;

        public IObservable<bool> HasKey(string key)
        {
            return Observable.Return(dictionary.ContainsKey(key), scheduler);
        }

        public IObservable<int> Get(string key)
        {
            // A missing key completes without emitting, so callers get no value rather than zero.
            return dictionary.ContainsKey(key) ? Observable.Return(dictionary[key], scheduler) : Observable.Empty<int>(scheduler);
        }

        public IObservable<int> Increase(string key)
        {
            // Both HasKey calls read the dictionary now, before either branch is subscribed, so
            // only one Where passes and exactly one value is emitted; for example, a key holding 3
            // emits 4 and a missing key emits 1. Nothing is written until the result is
            // subscribed, because Save runs inside SelectMany.
            return Observable.Merge(
                HasKey(key)
                    .Where(value => value)
                    .SelectMany(_ => Get(key))
                    .SelectMany(i => Save(key, ++i)),

                HasKey(key)
                    .Where(value => !value)
                    .SelectMany(_ => Save(key, 1))
            );
        }

        public IObservable<int> Save(string key, int value)
        {
            // The write happens as soon as Save is called, not when its result is subscribed.
            dictionary[key] = value;
            return Observable.Return(value, scheduler);
        }
    }
}
