/*
 * Maps the JSON for a ticket gift reward to a TicketGiftReward. Unlike the event responses, it
 * uses no caller-supplied dictionary: the only accepted currency is hardcoded in GetCurrency.
 */
using Garvotor.Sylania.Events.Core.Domain;
using Garvotor.Sylania.Events.Core.Domain.Exceptions;
using Newtonsoft.Json;

namespace Garvotor.Sylania.Events.Infrastructure.Responses
{
    public class TicketGiftRewardResponse
    {
        [JsonProperty("type")]
        public string currencyType;
        [JsonProperty("quantity")]
        public int quantity;

        public TicketGiftReward ToTicketGiftReward() {
            return new TicketGiftReward(GetCurrency(currencyType), quantity);
        }

        public static TicketGiftRewardResponse Deserialize(string response)
        {
            return JsonConvert.DeserializeObject<TicketGiftRewardResponse>(response);
        }

        /// <summary>
        /// Only the exact string "ticket" maps. Any other value, including null, falls to the
        /// default branch and throws InvalidCurrencyException.
        /// </summary>
        private static Currency GetCurrency(string type){
            switch (type)
            {
                case "ticket": return Currency.Tickets;
                default : throw new InvalidCurrencyException(type);
            }
        }
    }
}
