/*
 * Thin static wrapper that turns objects into JSON text and back with Json.NET's default settings.
 */
using Newtonsoft.Json;

namespace Quadevel.Core.Utils
{
    public class Serializer
    {
        public static string Serialize(object theObject)
        {
            return JsonConvert.SerializeObject(theObject);
        }

        public static T Desserialize<T>(string theJson)
        {
            return JsonConvert.DeserializeObject<T>(theJson);
        }
    }
}
