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

        public SubscriptionVerificationRequest(string subscriptionId, string receipt)
        {
#if UNITY_ANDROID
            DeserializedGoogleUnityReceipt googleUnityReceipt = JsonConvert.DeserializeObject<DeserializedGoogleUnityReceipt>(receipt);
            payload = new PayloadResponse(googleUnityReceipt);
            platform = Android;
#elif UNITY_IOS
            DeserializedAppleUnityReceipt appleUnityReceipt = JsonConvert.DeserializeObject<DeserializedAppleUnityReceipt>(receipt);
            payload = new PayloadResponse(appleUnityReceipt);
            platform = Ios;
#endif
            this.subscriptionId = subscriptionId;
        }
    }
}
