/*
 * Json.NET mapping of one trivia question: its text, answer options, correct answer as an int,
 * category, type and optional media description.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Garvotor.Sylania.ClassicMode.Core.Infrastructure.Response
{
    public class QuestionResponse
    {
        [JsonProperty("id")] public long Id;
        [JsonProperty("text")] public string Text;
        [JsonProperty("answers")] public List<string> Answers;
        [JsonProperty("correct_answer")] public int CorrectAnswer;
        [JsonProperty("category")] public string Category;
        [JsonProperty("type")] public string QuestionType;
        [JsonProperty("media_type")] public string MediaType;
        [JsonProperty("media")] public MediaResponse Media;
    }
}
