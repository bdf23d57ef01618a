/*
 * Reads the device region from DeviceInformation.RegionModifier on every call, with no caching.
 */
using Garvotor.Platform.DeviceInfo;

namespace Garvotor.Sylania.PlayerSettings.Core.Actions
{
    public class RetrieveDeviceLocation
    {
        public virtual string Execute()
        {
            return DeviceInformation.RegionModifier;
        }
    }
}
