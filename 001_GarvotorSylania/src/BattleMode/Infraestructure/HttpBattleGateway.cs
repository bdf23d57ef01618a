/*
 * Sends battle-mode requests over HTTP to paths under the resolver's user base URL and turns the
 * replies into domain values. Each method builds its URL, sends a JSON object or a request object
 * through the HTTP gateway, and maps the response inside the returned observable. Calls that
 * return a game deserialize the body with BattleGameResponse and convert it with ToGame. The
 * streak and finish calls keep no body and emit Unit. Every chain ends in RethrowInvalidSession,
 * so session errors are re-raised by that extension.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Garvotor.Sylania.Authentication.Core.Infrastructure;
using Garvotor.Sylania.BattleMode.Core.Domain;
using Garvotor.Sylania.BattleMode.Infraestructure.Request;
using Garvotor.Sylania.BattleMode.Infraestructure.Response;
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Domain;
using Garvotor.HTTP;
using Functional.Maybe;
using UniRx;

namespace Garvotor.Sylania.BattleMode.Infraestructure
{
    public class HttpBattleGateway : BattleGateway
    {
        private readonly UrlResolver resolver;
        private readonly HttpGateway httpGateway;

        public HttpBattleGateway(UrlResolver resolver, HttpGateway httpGateway)
        {
            this.resolver = resolver;
            this.httpGateway = httpGateway;
        }

        public IObservable<BattleGame> StartGame(string languageCode, string battleMode)
        {
            // StartGame and UpdateGame use the same path; StartGame creates a game with POST, and
            // UpdateGame sends guesses with PUT.
            var url = resolver.UserBaseUrl() + "/v1/battle/game";
            var body = new JObject
            {
                {"language", languageCode},
                {"battle_mode", battleMode}
            };
            return httpGateway.Post(url, body)
                .Select(response => BattleGameResponse.Deserialize(response.Body).ToGame())
                .RethrowInvalidSession();
        }

        public IObservable<Unit> StartStreak(BattleMatchMode battleMode, Category category)
        {
            var url = resolver.UserBaseUrl() + "/v1/battle/start_streak";
            // The match mode and category are sent as the strings their ToString returns, so the
            // server sees those exact strings.
            var body = new JObject
            {
                {"battle_mode", battleMode.ToString()},
                {"category_id", category.ToString()}
            };
            // AsUnitObservable discards the response, so callers learn only whether the request
            // completed or failed.
            return httpGateway.Post(url, body)
                .AsUnitObservable()
                .RethrowInvalidSession();
        }

        public IObservable<Unit> FinishReward(BattleMatchMode battleMode)
        {
            var url = resolver.UserBaseUrl() + "/v1/battle/finish";
            var body = new JObject
            {
                {"battle_mode", battleMode.ToString()}
            };
            return httpGateway.Post(url, body)
                .AsUnitObservable()
                .RethrowInvalidSession();
        }

        public IObservable<BattleGame> UpdateGame(BattleMatchMode battleMode, Category category, string language, List<BattleAnswer> answers, List<ConsumableUsed> consumables)
        {
            var url = resolver.UserBaseUrl() + "/v1/battle/game";
            // SendGuessesRequest carries the answers and used consumables, so this body is not
            // built as a JObject here.
            var request = new SendGuessesRequest(battleMode, category, language, answers, consumables);
            return httpGateway.Put(url, request)
                .Select(response => BattleGameResponse.Deserialize(response.Body).ToGame())
                .RethrowInvalidSession();
        }

        public IObservable<Maybe<BattleGame>> RetrieveGame(BattleMatchMode battleMatchMode)
        {
            // The match mode is appended as its ToString value with no escaping, so that string
            // must be valid in a query.
            var url = resolver.UserBaseUrl() + "/v1/battle/game?battle_mode=" + battleMatchMode;
            // A 204 status is read as "no game stored" and gives Nothing without reading the body;
            // any other status is deserialized into a game.
            return httpGateway.Get(url)
                .Select(response => response.ResponseCode == 204
                    ? Maybe<BattleGame>.Nothing
                    : BattleGameResponse.Deserialize(response.Body).ToGame().ToMaybe())
                .RethrowInvalidSession();
        }
    }
}
