/*
 * Wrapper that places a device description under "user_device", so LinkAccountRequest sends it as
 * its "user" object.
 */
using Garvotor.Sylania.Authentication.Core.Infrastructure.Request;
using Newtonsoft.Json;

namespace Garvotor.Sylania.Authentication.Core.Infrastructure.Response
{
    public class UserRequest
    {
        [JsonProperty("user_device")]
        public RegisterDeviceRequest userDevice;

        public UserRequest(RegisterDeviceRequest registerDeviceRequest)
        {
            userDevice = registerDeviceRequest;
        }
    }
}
