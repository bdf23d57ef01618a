/*
 * Parses battle response bodies with Json.NET; the Battle field maps the battle key when a whole
 * BattleGameResponse is deserialized.
 */
using Newtonsoft.Json;

namespace Garvotor.Sylania.BattleMode.Infraestructure.Response
{
    public class BattleGameResponse
    {
        [JsonProperty("battle")]
        public BattleResponse Battle;

        public BattleGameResponse() { }

        /// <summary>
        /// Parses the body straight into BattleResponse, so the battle fields are read from the top
        /// level rather than from under the battle key.
        /// </summary>
        public static BattleResponse Deserialize(string body)
        {
            return JsonConvert.DeserializeObject<BattleResponse>(body);
        }

        public static QuestionsResponse DeserializeQuestions(string body)
        {
            return JsonConvert.DeserializeObject<QuestionsResponse>(body);
        }
    }
}
