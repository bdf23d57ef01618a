/*
 * Holds the lives refill settings under "live"; a JSON null leaves the field null.
 */
using Newtonsoft.Json;

namespace Garvotor.Sylania.Inventory.Infrastructure.Response
{
    public class RefillsResponse
    {
        [JsonProperty("live", NullValueHandling = NullValueHandling.Ignore)]
        public RefillResponse lives;
    }
}
