/*
 * JSON shape for an event's showdown: its challenges, the price of a retry, the number of free
 * attempts and an id. ActiveEventResponse reads the id and free attempts directly and converts the
 * rest through ToChallengesList and PriceResponse.
 */
using System.Collections.Generic;
using System.Linq;
using Garvotor.Sylania.Events.Core.Domain;
using Garvotor.Sylania.Events.Core.Domain.Exceptions;
using Newtonsoft.Json;

namespace Garvotor.Sylania.Events.Infrastructure.Responses
{
    public class ShowdownResponse
    {
        [JsonProperty("challenge_price")]
        public PriceResponse ChallengePrice;

        [JsonProperty("free_attempts")]
        public int FreeAttempts;

        [JsonProperty("challenges")]
        public List<ChallengeResponse> Challenges;

        [JsonProperty("showdown_id")]
        public string ShowdownId;

        /// <summary>
        /// Sorting mutates Challenges in place, so the domain list comes out in ascending Index
        /// order whatever order the server sent.
        /// </summary>
        public List<ShowdownChallenge> ToChallengesList(Dictionary<string, Currency> availableChallengeRewards)
        {
            SortByIndexAsc();

            return Challenges.Select(item => item.ToChallenge(availableChallengeRewards)).ToList();
        }

        private void SortByIndexAsc()
        {
            // For example, indexes 2, 0, 1 become 0, 1, 2. List.Sort is not stable, so challenges
            // with equal Index may end up in either order.
            Challenges.Sort((a, b) => a.Index - b.Index);
        }
        
        /// <summary>
        /// The retry price for a challenge. Its currency string is resolved only against the
        /// retry-price dictionary, so a currency that is valid as a reward can still be rejected
        /// here.
        /// </summary>
        public class PriceResponse
        {
            [JsonProperty("currency")]
            public string PriceCurrency;

            [JsonProperty("amount")]
            public int Amount;

            /// <summary>
            /// Amount is not checked, so a zero or negative price passes straight into
            /// CurrencyAmount.
            /// </summary>
            public CurrencyAmount ToCurrencyAmount(Dictionary<string, Currency> availableRetryPrices)
            {
                return new CurrencyAmount(GetCurrency(PriceCurrency, availableRetryPrices), Amount);
            }
            
            private static Currency GetCurrency(string currencyType, Dictionary<string, Currency> availableRetryPrices)
            {
                if (CurrencyTypeIsNotSupported(currencyType, availableRetryPrices))
                {
                    throw new InvalidCurrencyException(currencyType);
                }

                return availableRetryPrices[currencyType];
            }

            private static bool CurrencyTypeIsNotSupported(string type, Dictionary<string, Currency> availableRetryPrices)
            {
                return !availableRetryPrices.ContainsKey(type);
            }
        }
    }
}
