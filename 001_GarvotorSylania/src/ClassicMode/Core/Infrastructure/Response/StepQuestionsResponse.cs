/*
 * Json.NET mapping of the questions for one step: a main question, a power-up question, and
 * optional second-chance and backup questions.
 */
using Newtonsoft.Json;

namespace Garvotor.Sylania.ClassicMode.Core.Infrastructure.Response
{
    public class StepQuestionsResponse
    {
        [JsonProperty("question")] public QuestionResponse Question;
        [JsonProperty("powerup_question")] public QuestionResponse PowerUpQuestion;
        [JsonProperty("second_chance_question", NullValueHandling = NullValueHandling.Ignore)] public QuestionResponse SecondChanceQuestion;
        [JsonProperty("backup_question", NullValueHandling = NullValueHandling.Ignore)] public QuestionResponse BackUpQuestion;
    }
}
