/*
 * Implements the classic mode gateway as HTTP calls under the game URLs of UrlResolver. Each
 * method sends one request through HttpGateway and maps its body with a response type:
 * GameResponse for a single game, FindGamesResponse or FindGameSummariesResponse for lists. Calls
 * that may carry media questions add an allow_media flag, either in the URL or as a query
 * parameter, and pass the same flag to the response mapping.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvotor.Sylania.Authentication.Core;
using Garvotor.Sylania.ClassicMode.Core.Actions.Messages;
using Garvotor.Sylania.ClassicMode.Core.Infrastructure.Request;
using Garvotor.Sylania.ClassicMode.Core.Infrastructure.Response;
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.PowerUps.Core.Domain;
using Garvotor.Sylania.PowerUps.Infraestructure.Request;
using Garvotor.Sylania.Shared.Core;
using UniRx;

namespace Garvotor.Sylania.ClassicMode.Core.Infrastructure
{
    /// <summary>
    /// The classic mode games over HTTP, under the player's games URL. Game answers are read with
    /// GameResponse; the server's lives flag decides whether a game in my turn is playable.
    /// </summary>
    public class HttpClassicModeGateway : ClassicModeGateway
    {
        /// <summary>
        /// Always passed as the lives flag when a game in my turn is read from a response.
        /// </summary>
        private const bool LivesEnabled = true;

        private readonly UrlResolver urlResolver;
        private readonly HttpGateway httpGateway;

        public HttpClassicModeGateway(UrlResolver urlResolver, HttpGateway httpGateway, PlayerDetails playerDetails)
        {
            this.urlResolver = urlResolver;
            this.httpGateway = httpGateway;
        }

        public IObservable<GameInMyTurn> CreateGame(string language, bool allowMedia)
        {
            // A random opponent and a chosen opponent use the same URL and differ only in the
            // request body.
            return httpGateway.Post(urlResolver.GameBaseUrl() + AllowMedia(allowMedia), CreateGameRequest.Random(language))
                .Select(response => GameResponse.Deserialize(response.Body).GetGameInMyTurn(LivesEnabled, allowMedia));
        }

        public IObservable<GameInMyTurn> CreateGameAgainstOpponent(string language, long opponentId, bool allowMedia)
        {
            return httpGateway.Post(urlResolver.GameBaseUrl() + AllowMedia(allowMedia), CreateGameRequest.Opponent(language, opponentId))
                .Select(response => GameResponse.Deserialize(response.Body).GetGameInMyTurn(LivesEnabled, allowMedia));
        }

        public IObservable<GameSummary> ResignGame(long gameId)
        {
            // Resigning the game returns its summary; resigning only the turn, below, discards the
            // body and yields Unit.
            return httpGateway.Post(urlResolver.GameBaseUrl(gameId) + "/resign")
                .Select(response => GameResponse.Deserialize(response.Body).GetGameSummary());
        }

        public IObservable<Unit> ResignTurn(long gameId, bool allowMedia)
        {
            return httpGateway.Post(urlResolver.GameBaseUrl(gameId) + "/resign_turn" + AllowMedia(allowMedia))
                .Select(_ => Unit.Default);
        }

        [Obsolete]
        public IObservable<List<GameSummary>> FindGameSummariesWithQuestions()
        {
            return httpGateway.Get(urlResolver.GameBaseUrl())
                .Select(response => FindGamesResponse.Deserialize(response.Body).GetGameSummaries());
        }

        public IObservable<List<GameSummary>> FindGameSummaries()
        {
            // Lists come from the V4 base URL; FindGameSummariesWithQuestions reads the plain game
            // base URL with another response type.
            return httpGateway.Get(urlResolver.GameV4BaseUrl())
                .Select(response => FindGameSummariesResponse.Deserialize(response.Body).GetGameSummaries());
        }

        /// <summary>
        /// The first guess of the turn is on the step's question; any later one is on its second
        /// chance question.
        /// </summary>
        public IObservable<GameAdvanced> GuessAndGetNextStep(long gameId, List<PlayerGuess> guesses,
            List<ConsumableUsed> consumablesUsed, QuestionRate rate, string stepType, bool allowMedia)
        {
            // Example: with three guesses the first is sent with the second chance argument false
            // and the second and third with it true, all with the same rate; consumables are null
            // rather than an empty list when none were used.
            var request = new AnswersRequest
            {
                answers = guesses.Select((guess, index) => AnswerRequest.CreateFromGuessAndRate(guess, index > 0, rate)).ToList(),
                type = stepType,
                consumables = consumablesUsed.Any() ? ConsumablesRequest.ToConsumablesRequest(consumablesUsed) : null
            };
            // The category of the last guess goes into the GameAdvanced mapping; guesses must hold
            // at least one item, as Last throws on an empty list, and this happens before any
            // request is made.
            var category = guesses.Last().Category;
            return httpGateway.Put(urlResolver.GameBaseUrl(gameId) + "/answers" + AllowMedia(allowMedia), request)
                .Select(response => GameResponse.Deserialize(response.Body).GetGameAdvanced(category, stepType, allowMedia));
        }

        public IObservable<Unit> RejectGameInvitation(long gameId)
        {
            return httpGateway.Delete(urlResolver.GameBaseUrl(gameId))
                .Select(_ => Unit.Default);
        }

        public IObservable<GameInMyTurn> GetGameInMyTurn(long gameId, bool allowMedia)
        {
            // Here allow_media travels as a query parameter tuple instead of being appended to the
            // URL.
            return httpGateway.Get(urlResolver.GameBaseUrl(gameId), AllowMediaParameter(allowMedia))
                .Select(response => GameResponse.Deserialize(response.Body).GetGameInMyTurn(LivesEnabled, allowMedia));
        }

        public IObservable<GameState> GetGameState(long gameId)
        {
            // Reading only the game state sends no allow_media flag.
            return httpGateway.Get(urlResolver.GameBaseUrl(gameId))
                .Select(response => GameResponse.Deserialize(response.Body).GetGameState());
        }

        /// <summary>
        /// Builds the whole query string, so it must be the only query on the URL it is appended
        /// to.
        /// </summary>
        private static string AllowMedia(bool allowMedia)
        {
            return "?allow_media=" + (allowMedia ? "true" : "false");
        }

        private static Tuple<string, string> AllowMediaParameter(bool allowMedia)
        {
            return new Tuple<string, string>("allow_media", allowMedia ? "true" : "false");
        }
    }
}
