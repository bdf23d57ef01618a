/*
 * Json.NET mapping of a question's media block: its format, base URL and the list of available
 * resolutions.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Garvotor.Sylania.ClassicMode.Core.Infrastructure.Response
{
    public class MediaResponse
    {
        [JsonProperty("format")] public string Format;
        [JsonProperty("base_url")] public string BaseUrl;
        [JsonProperty("available_resolutions")] public List<string> AvailableResolutions;
    }
}
