/*
 * Asks the reward gateway to grant a video reward. When the result says the reward was applied, it
 * credits crowns and lives to the inventory and records a monetization metric. Errors in the chain
 * are handed to errorPublisher through PublishError. Callers receive only a Unit signal, not the
 * reward itself.
 */
using System;
using Garvotor.Sylania.Inventory.Core.Actions;
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Sylania.VideoReward.Core.Domain;
using Functional.Maybe;
using UniRx;
using UnityEngine;
using static Garvotor.Sylania.Shared.Core.EntryPointObservableEx;

namespace Garvotor.Sylania.VideoReward.Core.Actions
{
    public class AddReward
    {
        private readonly RewardGateway apiGateway;
        private readonly AddCrowns addCrowns;
        private readonly AddCurrency addCurrency;
        private readonly Metrics metrics;
        private readonly IObserver<Exception> errorPublisher;

        protected AddReward() { }

        public AddReward(RewardGateway apiGateway, AddCrowns addCrowns, AddCurrency addCurrency,
            Metrics metrics, IObserver<Exception> errorPublisher)
        {
            this.apiGateway = apiGateway;
            this.addCrowns = addCrowns;
            this.addCurrency = addCurrency;
            this.metrics = metrics;
            this.errorPublisher = errorPublisher;
        }

        public IObservable<Unit> Execute(RewardReferral referral = RewardReferral.ClassicModeBoardVideo)
        {
            // Nothing happens until the returned observable is subscribed, and the side effects
            // then run once for each reward emitted.
            return apiGateway.AddReward(referral)
                .Do(reward => {
                    // A reward with applied set to false passes through without changing the
                    // inventory or the metrics.
                    if (reward.applied)
                    {
                        AddRewardsToInventory(reward);

                        metrics.MonetizationClassicVideoReward(referral, reward);
                    }
                })
                .PublishError(errorPublisher)
                .AsUnitObservable();
        }

        private void AddRewardsToInventory(Reward reward)
        {
            // Only the keys crown and live are read. A missing key gives an empty Maybe and skips
            // that item, and any other keys are ignored.
            reward.items.Get("crown").Do(AddCrowns);
            reward.items.Get("live").Do(AddLives);
        }

        private void AddCrowns(int amount)
        {
            addCrowns.Execute(amount);
        }

        private void AddLives(int amount)
        {
			// Lives go through the generic currency action, tagged with the out-of-lives video
			// reward concept, while crowns have their own action.
			addCurrency.Execute(Currency.Lives, amount, AddCurrency.Concept.OutOfLivesVideoReward);
        }
    }
}
