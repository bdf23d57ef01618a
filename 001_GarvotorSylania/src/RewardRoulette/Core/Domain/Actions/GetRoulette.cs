/*
 * Asks the roulette gateway for the roulette of a game and hands any failure of that request to
 * the error publisher.
 */
using System;
using Garvotor.Sylania.Shared.Core;
using UniRx;

namespace Garvotor.Sylania.RewardRoulette.Core.Domain.Actions
{
    public class GetRoulette
    {
        private readonly RouletteGateway rouletteApi;
        private readonly IObserver<Exception> errorPublisher;

        protected GetRoulette()
        {
        }

        public GetRoulette(RouletteGateway rouletteApi, IObserver<Exception> errorPublisher)
        {
            this.rouletteApi = rouletteApi;
            this.errorPublisher = errorPublisher;
        }

        /// <summary>
        /// PublishError routes an error from the request to errorPublisher; the roulette itself is
        /// passed through unchanged.
        /// </summary>
        public virtual IObservable<Roulette> Execute(long gameId)
        {
            return rouletteApi.RequestRoulette(gameId)
                .PublishError(errorPublisher);
        }
    }
}
