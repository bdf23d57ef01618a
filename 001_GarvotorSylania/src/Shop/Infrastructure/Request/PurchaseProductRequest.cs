using Newtonsoft.Json;

namespace Garvotor.Sylania.Shop.Infrastructure.Request
{
    internal class PurchaseProductRequest
    {
        [JsonProperty("product_id")]
        private string productId;

        [JsonProperty("platform", NullValueHandling = NullValueHandling.Ignore)]
        private string platform;

        [JsonProperty("payload")]
        private PayloadResponse payload;

        private const string Ios = "ios";
        private const string Android = "android";

        public PurchaseProductRequest(string theProductId, string receipt)
        {
#if UNITY_ANDROID
            productId = theProductId;
            DeserializedGoogleUnityReceipt googleUnityReceipt = JsonConvert.DeserializeObject<DeserializedGoogleUnityReceipt>(receipt);
            payload = new PayloadResponse(googleUnityReceipt);
            platform = Android;
#elif UNITY_IOS
            productId = theProductId;
            DeserializedAppleUnityReceipt appleUnityReceipt = JsonConvert.DeserializeObject<DeserializedAppleUnityReceipt>(receipt);
            payload = new PayloadResponse(appleUnityReceipt);
            platform = Ios;
#else
            productId = theProductId;
            DeserializedAppleUnityReceipt appleUnityReceipt = JsonConvert.DeserializeObject<DeserializedAppleUnityReceipt>(receipt);
            payload = new PayloadResponse(appleUnityReceipt);
            platform = Ios;
#endif
        }
    }

    public class DeserializedAppleUnityReceipt
    {
        [JsonProperty("Payload", NullValueHandling = NullValueHandling.Ignore)]
        public string Payload;
    }

    public class DeserializedGoogleUnityReceipt
    {
        [JsonProperty("Payload", NullValueHandling = NullValueHandling.Ignore)]
        public string Payload;
    }
    public class GoogleUnityPayload
    {
        [JsonProperty("json", NullValueHandling = NullValueHandling.Ignore)]
        public string Json;

        [JsonProperty("signature", NullValueHandling = NullValueHandling.Ignore)]
        public string Signature;

        [JsonProperty("this", NullValueHandling = NullValueHandling.Ignore)]
        public string This;
    }

    public class GoogleUnityJson
    {
        [JsonProperty("purchaseToken", NullValueHandling = NullValueHandling.Ignore)]
        public string PurchaseToken;
    }

    public class PayloadResponse
    {
        [JsonProperty("json", NullValueHandling = NullValueHandling.Ignore)]
        public string Json;

        [JsonProperty("signature", NullValueHandling = NullValueHandling.Ignore)]
        public string Signature;

        [JsonProperty("receipt", NullValueHandling = NullValueHandling.Ignore)]
        public string Payload;

        protected PayloadResponse()
        {
        }

        public PayloadResponse(DeserializedAppleUnityReceipt appleUnityReceipt)
        {
            Payload = appleUnityReceipt.Payload;
        }

        public PayloadResponse(DeserializedGoogleUnityReceipt googleUnityReceipt)
        {
            GoogleUnityPayload googleUnityPayload = JsonConvert.DeserializeObject<GoogleUnityPayload>(googleUnityReceipt.Payload);
            Json = googleUnityPayload.Json;
            Signature = googleUnityPayload.Signature;
        }
    }
}
