/*
 * Wraps several answer requests with a type string; consumables is left out of the JSON when null.
 */
using Garvotor.Sylania.PowerUps.Infraestructure.Request;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Garvotor.Sylania.ClassicMode.Core.Infrastructure.Request
{
    class AnswersRequest
    {
        [JsonProperty("answers")]
        public List<AnswerRequest> answers;
        [JsonProperty("type")]
        public string type;
        [JsonProperty("consumables", NullValueHandling = NullValueHandling.Ignore)]
        public ConsumablesRequest consumables;

    }
}
