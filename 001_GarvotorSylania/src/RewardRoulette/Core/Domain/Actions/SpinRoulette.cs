/*
 * Requests a roulette reward for a game from the gateway and records a metric for each gold reward
 * it returns. Request failures are handed to the error publisher.
 */
using System;
using Garvotor.Sylania.Inventory.Core.Actions;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Infrastructure;
using UniRx;

namespace Garvotor.Sylania.RewardRoulette.Core.Domain.Actions
{
    public class SpinRoulette
    {
        private readonly RouletteGateway rouletteGateway;
        private readonly AddCurrency addCurrency;
        private readonly Metrics metrics;
        private readonly IObserver<Exception> errorPublisher;

        protected SpinRoulette()
        {
        }

        public SpinRoulette(RouletteGateway rouletteGateway, AddCurrency addCurrency,
            Metrics metrics, IObserver<Exception> errorPublisher)
        {
            this.rouletteGateway = rouletteGateway;
            this.addCurrency = addCurrency;
            this.metrics = metrics;
            this.errorPublisher = errorPublisher;
        }

        /// <summary>
        /// spinNumber and isVideoRoulette are used only in the metric; the reward reaches the
        /// subscriber unchanged.
        /// </summary>
        public virtual IObservable<Reward> Execute(long gameId, int spinNumber, bool isVideoRoulette)
        {
            return rouletteGateway.RequestRouletteReward(gameId)
                .Do(reward =>
                {
                    // Empty rewards are not recorded, so only gold amounts are counted.
                    if (reward.Type == RewardType.Gold)
                    {
                        metrics.RouletteRewardReceived(reward.Type, reward.Quantity, spinNumber, isVideoRoulette);
                    }
                })
                .PublishError(errorPublisher);
        }
    }
}
