/*
 * Static pass-throughs to Json.NET's JsonConvert using its default settings. The instance
 * constructor adds nothing, since both methods are static.
 */
using Newtonsoft.Json;

namespace SocialModule.Core.Infraestructure.Utils
{
    public class Serializer
    {
        public Serializer()
        {
        }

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
