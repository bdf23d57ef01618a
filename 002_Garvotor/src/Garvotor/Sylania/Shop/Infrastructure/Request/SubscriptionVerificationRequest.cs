/*
 * Builds the JSON body for a subscription check with the same fields and receipt handling as
 * PurchaseProductRequest: the subscription id goes out as product_id, the receipt's Payload is
 * parsed into json and signature, and platform is set to android.
 */
using Newtonsoft.Json;

namespace Garvotor.Sylania.Shop.Infrastructure.Request
{
    public class SubscriptionVerificationRequest
    {
        private const string Ios = "ios";
        private const string Android = "android";
        [JsonProperty("platform", NullValueHandling = NullValueHandling.Ignore)]
        private string platform;

        [JsonProperty("payload")]
        private PayloadResponse payload;

        [JsonProperty("product_id")]
        private string subscriptionId;

        public SubscriptionVerificationRequest(string subscriptionId,
                                               string receipt)
        {

            DeserializedGoogleUnityReceipt googleUnityReceipt = 
                JsonConvert.DeserializeObject<DeserializedGoogleUnityReceipt>(receipt);
            payload = new PayloadResponse(googleUnityReceipt);
            platform = Android;
            this.subscriptionId = subscriptionId;
        }
    }
}
