/*
 * Builds the JSON body for a product purchase check, along with the Newtonsoft types used to
 * unpack a Unity store receipt. The constructor parses the receipt string as a
 * DeserializedGoogleUnityReceipt. Its Payload is itself a JSON string, which PayloadResponse
 * parses again to copy out json and signature. The request's platform is set to android.
 */
using Garvotor.Sylania.Shop.Infrastructure;
using Newtonsoft.Json;

namespace Garvotor.Sylania.Shop.Infrastructure.Request
{
    internal class PurchaseProductRequest
    {
        private const string Ios = "ios";
        private const string Android = "android";

        /// <summary>
        /// These private fields are still written, because JsonProperty opts them into Newtonsoft
        /// serialization.
        /// </summary>
        [JsonProperty("product_id")]
        private string productId;

        [JsonProperty("platform", NullValueHandling = NullValueHandling.Ignore)]
        private string platform;

        [JsonProperty("payload")]
        private PayloadResponse payload;

        public PurchaseProductRequest(string theProductId, string receipt)
        {
            productId = theProductId;
            // A receipt without a Payload member leaves Payload null, and the second parse in
            // PayloadResponse then receives null, which JsonConvert rejects with an exception.
            DeserializedGoogleUnityReceipt googleUnityReceipt = JsonConvert.DeserializeObject<DeserializedGoogleUnityReceipt>(receipt);
            payload = new PayloadResponse(googleUnityReceipt);
            platform = Android;
        }
    }

    public class DeserializedAppleUnityReceipt {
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

        /// <summary>
        /// The Google constructor never sets this field, so with NullValueHandling.Ignore the
        /// receipt key is left out of that request; only the Apple constructor fills it.
        /// </summary>
        [JsonProperty("receipt", NullValueHandling = NullValueHandling.Ignore)]
        public string Payload;

        protected PayloadResponse()
        {
        }

        /// <summary>
        /// Copies the Apple receipt's Payload into the receipt key and leaves json and signature
        /// null, so both of those keys are omitted.
        /// </summary>
        public PayloadResponse(DeserializedAppleUnityReceipt appleUnityReceipt) {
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
