/*
 * Starts every distinct ads provider in turn. The pairs are first reduced to one per provider.
 * Then each provider's Initialize observable is chained with Concat, so a provider starts only
 * after the previous one completes and an error stops the chain. Each provider is emitted as it
 * finishes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvotor.Ads.Providers;
using UniRx;
using UnityEngine;

namespace Garvotor.Ads.Actions
{
    public class InitializeAdProviders
    {
        private IEnumerable<ProviderAppIdPair> providerAppIdPairs;

        public InitializeAdProviders(IEnumerable<ProviderAppIdPair> providerAppIdPairs)
        {
            this.providerAppIdPairs = RemoveDuplicatedProviders(providerAppIdPairs);
        }

        public IObservable<IAdsProvider> Execute()
        {
            // Precondition: there must be at least one pair, because First throws on an empty
            // sequence. AdsService checks for this before it builds the action.
            var head = providerAppIdPairs.First();
            var tail = providerAppIdPairs.Skip(1);

            return tail.Aggregate(
                head.Provider.Initialize(head.AppId),
                (acc, next) => acc.Concat(next.Provider.Initialize(next.AppId))
            );
        }

        private IEnumerable<ProviderAppIdPair> RemoveDuplicatedProviders(
            IEnumerable<ProviderAppIdPair> providerAppIdPairs
        )
        {
            // Keeps the first pair for each provider instance. For example, (P,a),(P,b),(Q,c)
            // becomes (P,a),(Q,c), so a provider is initialized once, with its first app id.
            return providerAppIdPairs.Aggregate(
                new List<ProviderAppIdPair>(),
                (acc, next) => acc.Any(x => x.Provider == next.Provider) 
                    ? acc 
                    : acc.Concat(new List<ProviderAppIdPair>{next}).ToList()
            );
        }
    }
}
