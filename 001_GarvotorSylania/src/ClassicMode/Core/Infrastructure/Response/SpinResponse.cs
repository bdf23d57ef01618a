/*
 * Json.NET mapping of one spin: its type, whether a second chance is offered, and its per-step
 * question sets.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Garvotor.Sylania.ClassicMode.Core.Infrastructure.Response
{
    public class SpinResponse
    {
        [JsonProperty("type")] public string Type;
        [JsonProperty("second_chance_available")] public bool SecondChanceAvailable;
        [JsonProperty("questions")] public List<StepQuestionsResponse> Questions;
    }
}
