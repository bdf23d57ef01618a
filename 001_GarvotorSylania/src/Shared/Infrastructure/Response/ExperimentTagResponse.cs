using Newtonsoft.Json;

namespace Garvotor.Sylania.Shared.Infrastructure.Response
{
    /// <summary>
    /// The "tag" object of a login or registration reply: the A/B test campaign and segment.
    /// </summary>
    public class ExperimentTagResponse
    {
        [JsonProperty("campaign")]
        public string Campaign;

        [JsonProperty("segment")]
        public string Segment;
    }
}
