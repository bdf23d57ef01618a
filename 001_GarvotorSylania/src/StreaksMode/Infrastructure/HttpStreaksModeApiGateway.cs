/*
 * Sends the streaks requests and turns each reply into a domain value. Each method joins
 * resolver.UserBaseUrl() with a fixed path and sends it through httpGateway. The reply body is
 * deserialized by the matching response class and converted to a Challenge, StreaksModeGame or
 * StageState. RethrowInvalidSession is the last step of every returned observable. StartGame and
 * SendGuesses use the same game path, with POST to start a game and PUT to send guesses.
 */
using System.Collections.Generic;
using Garvotor.Sylania.Authentication.Core.Infrastructure;
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.PowerUps.Infraestructure.Request;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.StreaksMode.Core.Domain;
using Garvotor.Sylania.StreaksMode.Infrastructure.Request;
using Newtonsoft.Json.Linq;
using UniRx;

namespace Garvotor.Sylania.StreaksMode.Infrastructure
{
    /// <summary>
    /// The streaks endpoints over the game's HTTP transport: the current challenge, a new game of
    /// its stage, and the guesses of a game, answered with the stage's state. Each URL is built
    /// from the resolved base URL at call time.
    /// </summary>
    public class HttpStreaksModeApiGateway : StreaksModeGateway
    {
        private readonly UrlResolver resolver;
        private readonly HttpGateway httpGateway;

        public HttpStreaksModeApiGateway(UrlResolver resolver, HttpGateway httpGateway)
        {
            this.resolver = resolver;
            this.httpGateway = httpGateway;
        }

        public IObservable<Challenge> GetChallenge()
        {
            return httpGateway.Get(resolver.UserBaseUrl() + "/v1/streaks/challenge")
                .Select(response => ChallengeResponse.Deserialize(response.Body).ToChallenge())
                .RethrowInvalidSession();
        }

        public IObservable<StreaksModeGame> StartGame(string languageCode)
        {
            // The JSON body has a single "language" key holding the language code.
            var body = new JObject { { "language", languageCode } };
            return httpGateway.Post(resolver.UserBaseUrl() + "/v1/streaks/game", body)
                .Select(response => StreaksGameResponse.Deserialize(response.Body).ToGame())
                .RethrowInvalidSession();
        }

        public IObservable<StageState> SendGuesses(string languageCode, IEnumerable<PlayerGuess> guesses,
            List<ConsumableUsed> consumablesUsed)
        {
            // Consumables are set after construction, converted by ConsumablesRequest from the
            // used list.
            var request = new SendGuessesRequest(languageCode, guesses)
            {
                consumables = ConsumablesRequest.ToConsumablesRequest(consumablesUsed)
            };
            // StageStateResponse turns a missing challenge or game into Nothing and a status it
            // cannot read into Lost.
            return httpGateway.Put(resolver.UserBaseUrl() + "/v1/streaks/game", request)
                .Select(response => StageStateResponse.Deserialize(response.Body).ToStageState())
                .RethrowInvalidSession();
        }
    }
}
