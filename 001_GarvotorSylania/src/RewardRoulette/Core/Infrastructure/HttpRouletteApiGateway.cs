/*
 * Implements the roulette gateway over HTTP: it reads a game's roulette from the bonus endpoint
 * and requests a reward by posting to it. Each response is turned from JSON into domain objects,
 * and the stream is passed through RethrowInvalidSession.
 */
using System;
using Garvotor.Sylania.Authentication.Core.Infrastructure;
using Garvotor.Sylania.RewardRoulette.Core.Domain;
using Garvotor.Sylania.Shared.Core;
using UniRx;

namespace Garvotor.Sylania.RewardRoulette.Core.Infrastructure
{
    public class HttpRouletteApiGateway : RouletteGateway
    {
        private readonly UrlResolver resolver;
        private readonly HttpGateway httpGateway;

        public HttpRouletteApiGateway(UrlResolver resolver, HttpGateway httpGateway)
        {
            this.resolver = resolver;
            this.httpGateway = httpGateway;
        }

        public IObservable<Roulette> RequestRoulette(long gameId)
        {
            // With a game base URL such as ".../games/7", the request goes to
            // ".../games/7/v2/bonus".
            var url = resolver.GameBaseUrl(gameId) + "/v2/bonus";
            // The whole response goes to Deserialize because it needs the status code to detect an
            // empty 204 reply; the reward request only reads the body.
            return httpGateway.Get(url)
                .Select(RouletteResponse.Deserialize)
                .Select(roulette => roulette.GetRoulette())
                .RethrowInvalidSession();
        }

        public IObservable<Reward> RequestRouletteReward(long gameId)
        {
            var url = resolver.GameBaseUrl(gameId) + "/v2/bonus/request";
            var requestReward = httpGateway.Post(url);
            return requestReward.Select(response => RewardResponse.Deserialize(response.Body))
                .Select(reward => reward.GetReward())
                .RethrowInvalidSession();
        }
    }
}
