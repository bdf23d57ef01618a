using Newtonsoft.Json;

namespace Garvotor.Sylania.AppSettings.Core.Infrastructure.Response
{
    /// <summary>
    /// The "another_chance" section of a mode's settings: its price.
    /// </summary>
    public class AnotherChanceConfigResponse
    {
        [JsonProperty("cost")]
        public int Cost;
    }
}
