/*
 * Two small Json.NET bindings for purchase replies: one keeps the raw "result" string, the other
 * reads "is_subscribed" into IsMember.
 */
using Newtonsoft.Json;

namespace Garvotor.Sylania.Shop.Infrastructure.Response
{
    public class PurchaseProductResponse
    {
        [JsonProperty("result")]
        public string result;

        public static PurchaseProductResponse Deserialize(string json)
        {
            return JsonConvert.DeserializeObject<PurchaseProductResponse>(json);
        }
    }

    public class SubscriptionVerificationResponse
    {
        /// <summary>
        /// A reply without "is_subscribed" leaves this false, so it reads as not a member.
        /// </summary>
        [JsonProperty("is_subscribed")]
        public bool IsMember;

        public static SubscriptionVerificationResponse Deserialize(string json)
        {
            return JsonConvert.DeserializeObject<SubscriptionVerificationResponse>(json);
        }
    }
}
