/*
 * Static wrapper over Json.NET's JsonConvert that uses default settings to turn objects into JSON
 * and JSON back into T.
 */
using Newtonsoft.Json;

namespace Almenix.Core.Infrastructure.Utils
{
    public class Serializer
    {
        public static string Serialize(object theObject)
        {
            return JsonConvert.SerializeObject(theObject);
        }
        
        public static T Deserialize<T>(string theJson)
        {
            return JsonConvert.DeserializeObject<T>(theJson);
        }
        
    }
}
