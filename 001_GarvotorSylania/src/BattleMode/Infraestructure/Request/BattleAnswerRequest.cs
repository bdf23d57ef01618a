/*
 * Converts a domain BattleAnswer into the JSON object sent for one answer, carrying its question
 * id and answer index.
 */
using Garvotor.Sylania.BattleMode.Core.Domain;
using Newtonsoft.Json;

namespace Garvotor.Sylania.BattleMode.Infraestructure.Request
{
    public class BattleAnswerRequest
    {
        /// <summary>
        /// Private fields are still written because Json.NET serializes non-public members marked
        /// with JsonProperty.
        /// </summary>
        [JsonProperty("question_id")]
        private long questionId;

        [JsonProperty("answer_index")]
        private int index;

        /// <summary>
        /// Private, so instances come only from ToRequest.
        /// </summary>
        private BattleAnswerRequest(long questionId, int index)
        {
            this.questionId = questionId;
            this.index = index;
        }

        public static BattleAnswerRequest ToRequest(BattleAnswer answer)
        {
            return new BattleAnswerRequest(answer.QuestionId, answer.AnswerIndex);
        }
    }
}
