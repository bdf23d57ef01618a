/*
 * Reads one won reward from a claim response and converts it to a Reward by looking its type
 * string up in a fixed table of seven currencies.
 */
using Garvotor.Collections;
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.LuckySpin.Core.Domain;
using Newtonsoft.Json;

namespace Garvotor.Sylania.LuckySpin.Infraestructure.Response
{
    public class LuckySpinWonPrizeResponse
    {
        [JsonProperty("amount")]
        public int amount;

        [JsonProperty("type")]
        public string type;
        
        /// <summary>
        /// Built per instance in the public constructor. Json.NET runs that constructor before it
        /// fills amount and type, so the table is ready when ToReward runs.
        /// </summary>
        private readonly Map<string, Currency> map;

        public LuckySpinWonPrizeResponse()
        {
            map = Map.Of<string, Currency>(
                Entry.Create("gold", Currency.Gold),
                Entry.Create("live", Currency.Lives),
                Entry.Create("bomb", Currency.Bombs),
                Entry.Create("skip", Currency.Skips),
                Entry.Create("double_guess", Currency.DoubleGuesses),
                Entry.Create("extra_time", Currency.ExtraTimes),
                Entry.Create("crown", Currency.Crowns)
            );
        }

        public Reward ToReward()
        {
            // For example, type "bomb" with amount 3 yields a Reward of Currency.Bombs and 3. The
            // type is expected to be one of the seven keys in the table.
            return new Reward(map[type], amount);
        }
    }
}
