/*
 * Builds the JSON body for submitting guesses: a language code, one entry per guess, and an
 * optional consumables block that is left out when null. Entries are written from private fields
 * under their JsonProperty names.
 */
using System.Collections.Generic;
using System.Linq;
using Garvotor.Sylania.PowerUps.Infraestructure.Request;
using Garvotor.Sylania.StreaksMode.Core.Domain;
using Newtonsoft.Json;

namespace Garvotor.Sylania.StreaksMode.Infrastructure.Request
{
    public class SendGuessesRequest
    {
        [JsonProperty("language")]
        private string language;

        [JsonProperty("guesses")]
        private List<AnswerRequest> answers;

        [JsonProperty("consumables", NullValueHandling = NullValueHandling.Ignore)]
        public ConsumablesRequest consumables;

        public SendGuessesRequest(string languageCode, IEnumerable<PlayerGuess> gueses)
        {
            language = languageCode;
            // History entries flagged AnotherChanceUsed are dropped. Each remaining guess becomes
            // a question id, that flag and an answer index, kept in history order.
            answers = gueses.Where(guess => !guess.AnotherChanceUsed)
                            .Select(entry => new AnswerRequest(entry.QuestionId, entry.AnotherChanceUsed, entry.AnswerIndex))
                            .ToList();
        }
    }

    class AnswerRequest
    {
        [JsonProperty("question_id")]
        private long questionId;

        [JsonProperty("second_chance_used")]
        private bool secondChanceUsed;

        [JsonProperty("guess_index")]
        private int index;

        /// <summary>
        /// The three values are written as question_id, second_chance_used and guess_index.
        /// </summary>
        public AnswerRequest(long questionId, bool secondChanceUsed, int index)
        {
            this.questionId = questionId;
            this.secondChanceUsed = secondChanceUsed;
            this.index = index;
        }
    }
}
