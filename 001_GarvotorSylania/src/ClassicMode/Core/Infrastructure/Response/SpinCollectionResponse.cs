/*
 * Json.NET mapping of a response that carries a list of spins.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Garvotor.Sylania.ClassicMode.Core.Infrastructure.Response
{
    public class SpinCollectionResponse
    {
        [JsonProperty("spins")] public List<SpinResponse> Spins;
    }
}
