/*
 * Builds the JSON body that submits a battle's guesses: mode, category, language, optional
 * consumables and the answers, each converted through BattleAnswerRequest.ToRequest.
 */
using Garvotor.Sylania.BattleMode.Core.Domain;
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.PowerUps.Infraestructure.Request;
using Garvotor.Sylania.Shared.Core.Domain;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

namespace Garvotor.Sylania.BattleMode.Infraestructure.Request
{
    internal class SendGuessesRequest
    {
        [JsonProperty("battle_mode")]
        private string battleMode;

        [JsonProperty("category_id")]
        private string categoryId;

        [JsonProperty("language")]
        private string language;

        /// <summary>
        /// NullValueHandling.Ignore leaves the consumables key out of the JSON whenever the
        /// converted value is null.
        /// </summary>
        [JsonProperty("consumables", NullValueHandling = NullValueHandling.Ignore)]
        public ConsumablesRequest consumables;

        [JsonProperty("answers")]
        private List<BattleAnswerRequest> answers;

        public SendGuessesRequest(BattleMatchMode battleMode, Category category, string language, List<BattleAnswer> answers, List<ConsumableUsed> consumables)
        {
            // Mode and category are sent as their ToString text.
            this.battleMode = battleMode.ToString();
            categoryId = category.ToString();
            this.language = language;
            this.consumables = ConsumablesRequest.ToConsumablesRequest(consumables);
            // Keeps the order of the answers list; an empty list becomes an empty JSON array.
            this.answers = answers.Select(BattleAnswerRequest.ToRequest).ToList();
        }
    }
}
