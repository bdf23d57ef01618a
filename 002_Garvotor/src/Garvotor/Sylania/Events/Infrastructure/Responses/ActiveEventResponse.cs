/*
 * Newtonsoft JSON shapes for an active event, its challenges and its rewards, each with a method
 * that maps it to domain objects. Currency strings are resolved against dictionaries the caller
 * supplies, with separate ones for retry prices, challenge rewards and event rewards, and a string
 * missing from its dictionary throws InvalidCurrencyException. Game types are resolved through two
 * static tables, and an unknown type throws InvalidGameMechanicException. EventsCalendarResponse
 * catches these exceptions for the whole list of events.
 */
using System;
using Garvotor.Sylania.Events.Core.Domain;
using Garvotor.Sylania.Events.Core.Domain.Exceptions;
using Garvotor.Sylania.Events.Core.Domain.Mechanics;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

namespace Garvotor.Sylania.Events.Infrastructure.Responses
{
    public class ActiveEventResponse
    {
        [JsonProperty("event_id")]
        public int EventId;

        /// <summary>
        /// This is relative to the moment the response is converted, not an absolute time.
        /// </summary>
        [JsonProperty("seconds_left")]
        public int SecondsLeft;

        [JsonProperty("rewards")]
        public List<EventRewardResponse> Rewards;

        [JsonProperty("showdown")]
        public ShowdownResponse Showdown;

        /// <summary>
        /// If the "rewards" or "showdown" key is absent, the field stays null and the conversion
        /// throws instead of producing an event.
        /// </summary>
        public ActiveEvent ToActiveEvent(Dictionary<string, Currency> availableRetryPrices, Dictionary<string, Currency> availableChallengeRewards, Dictionary<string, Currency> availableEventRewards)
        {
            // The end date is anchored to the clock at conversion. Converting a response 10
            // seconds after it arrived therefore gives an end date 10 seconds later than the
            // server meant.
            var endDate = DateTime.UtcNow.AddSeconds(SecondsLeft);

            // ToList converts eagerly, so a reward with an unsupported currency throws here,
            // before any challenge is converted.
            var rewards = Rewards.Select(reward => reward.ToCurrencyAmount(availableEventRewards))
                .ToList();

            return new ActiveEvent(
                EventId,
                endDate,
                rewards,
                Showdown.ToChallengesList(availableChallengeRewards),
                Showdown.ShowdownId,
                Showdown.ChallengePrice.ToCurrencyAmount(availableRetryPrices),
                Showdown.FreeAttempts);
        }

        public static ActiveEventResponse Deserialize(string response)
        {
            return JsonConvert.DeserializeObject<ActiveEventResponse>(response);
        }
    }

    public class ChallengeResponse
    {
        [JsonProperty("index")]
        public int Index;

        [JsonProperty("attempts")]
        public int Attempts;

        [JsonProperty("status")]
        public string Status;

        [JsonProperty("rewards")]
        public List<ChallengeRewardResponse> Rewards;

        [JsonProperty("game_type")]
        public string GameMechanic;

        /// <summary>
        /// Declared as object, so Newtonsoft keeps the raw JSON (a JObject for a JSON object).
        /// ParseConfigResponse later re-reads its text into a type that depends on the game.
        /// </summary>
        [JsonProperty("game_config")]
        public object GameConfig;

        /// <summary>
        /// Rewards are converted before the game type is resolved, so if a challenge has both a bad
        /// currency and a bad game type, InvalidCurrencyException is the one raised.
        /// </summary>
        public ShowdownChallenge ToChallenge(Dictionary<string, Currency> availableChallengeRewards)
        {
            var rewards = Rewards.Select(reward => reward.ToCurrencyAmount(availableChallengeRewards))
                .ToList();
            var gameType = ToGameType(GameMechanic);

            return new ShowdownChallenge(
                MapChallengeStatus(Status),
                rewards,
                gameType,
                ParseConfigResponse(gameType, GameConfig).ToGameTypeConfig(),
                Index,
                Attempts
            );
        }

        /// <summary>
        /// Matching is exact and case-sensitive. An unknown status such as "Completed" throws a
        /// plain KeyNotFoundException, which the calendar's catch blocks do not handle.
        /// </summary>
        private static ChallengeStatus MapChallengeStatus(string status)
        {
            var statusMapping = new Dictionary<string, ChallengeStatus>
            {
                {"completed", ChallengeStatus.Completed},
                {"available", ChallengeStatus.Available},
                {"locked", ChallengeStatus.Locked}
            };

            return statusMapping[status];
        }

        /// <summary>
        /// The catch also covers the deserialisation call, while JSON parse errors pass through
        /// unchanged. A null config throws at ToString before any lookup.
        /// </summary>
        private static GameTypeConfigResponse ParseConfigResponse(GameType gameType, object config)
        {
            try
            {
                var jsonResponse = configResponses[gameType];
                return (GameTypeConfigResponse) JsonConvert.DeserializeObject(config.ToString(), jsonResponse);
            }
            catch (KeyNotFoundException)
            {
                throw new InvalidGameMechanicConfigurationException(gameType);
            }
        }

        private static GameType ToGameType(string mechanic)
        {
            try
            {
                return gameTypes[mechanic];
            }
            catch (KeyNotFoundException)
            {
                throw new InvalidGameMechanicException(mechanic);
            }
        }

        /// <summary>
        /// "tic_tac_5" is the only mechanic recognised. A new game type needs an entry here and one
        /// in configResponses.
        /// </summary>
        private static readonly Dictionary<string, GameType> gameTypes =
            new Dictionary<string, GameType>
            {
                {"tic_tac_5", GameType.TicTac5}
            };
        
        /// <summary>
        /// Maps each game type to the response class that its game_config JSON is deserialised
        /// into. That class must extend GameTypeConfigResponse for the cast in ParseConfigResponse.
        /// </summary>
        private static readonly Dictionary<GameType, Type> configResponses =
            new Dictionary<GameType, Type>
            {
                {GameType.TicTac5, typeof(TicTac5ConfigResponse)},
            };
    }

    public class EventRewardResponse
    {
        [JsonProperty("type")]
        public string Type;

        [JsonProperty("quantity")]
        public int Quantity;

        /// <summary>
        /// Quantity is passed through without any check, so zero or negative values reach
        /// CurrencyAmount as they are.
        /// </summary>
        public CurrencyAmount ToCurrencyAmount(Dictionary<string, Currency> availableEventRewards)
        {
            return new CurrencyAmount(GetCurrency(Type, availableEventRewards), Quantity);
        }
        
        /// <summary>
        /// The ContainsKey check runs first so that a missing key raises InvalidCurrencyException
        /// instead of KeyNotFoundException.
        /// </summary>
        private static Currency GetCurrency(string currencyType, Dictionary<string, Currency> availableEventRewards)
        {
            if (CurrencyTypeIsNotSupported(currencyType, availableEventRewards))
            {
                throw new InvalidCurrencyException(currencyType);
            }

            return availableEventRewards[currencyType];
        }

        private static bool CurrencyTypeIsNotSupported(string type, Dictionary<string, Currency> availableEventRewards)
        {
            return !availableEventRewards.ContainsKey(type);
        }
    }

    public class ChallengeRewardResponse
    {
        [JsonProperty("type")]
        public string Type;

        [JsonProperty("quantity")]
        public int Quantity;

        /// <summary>
        /// This is the same resolution as EventRewardResponse, but it is checked against the
        /// challenge-reward dictionary.
        /// </summary>
        public CurrencyAmount ToCurrencyAmount(Dictionary<string, Currency> availableChallengeRewards)
        {
            return new CurrencyAmount(GetCurrency(Type, availableChallengeRewards), Quantity);
        }

        private static Currency GetCurrency(string currencyType, Dictionary<string, Currency> availableChallengeRewards)
        {
            if (CurrencyTypeIsNotSupported(currencyType, availableChallengeRewards))
            {
                throw new InvalidCurrencyException(currencyType);
            }

            return availableChallengeRewards[currencyType];
        }

        private static bool CurrencyTypeIsNotSupported(string type, Dictionary<string, Currency> availableChallengeRewards)
        {
            return !availableChallengeRewards.ContainsKey(type);
        }
    }
}
