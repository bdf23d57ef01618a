/*
 * Gives static access to the engine-backed device details. Every property asks the one
 * UnityDeviceInformation instance again on each read, so nothing is cached and a value such as
 * ConnectionType can differ between two reads.
 */
using Garvotor.Platform.DeviceInfo.Core;

namespace Garvotor.Platform.DeviceInfo
{
    /// <summary>
    /// The device details of this machine, read when asked.
    /// </summary>
    public static class DeviceInformation
    {
        /// <summary>
        /// Created once, when the class is first used.
        /// </summary>
        private static readonly IDeviceInformation Device = new UnityDeviceInformation();

        public static string Locale { get { return Device.GetLocale(); } }
        public static string RegionModifier { get { return Device.GetRegionModifier(); } }
        public static string Platform { get { return Device.GetPlatform(); } }
        public static string OsVersion { get { return Device.GetOsVersion(); } }
        public static string DeviceModel { get { return Device.GetDeviceModel(); } }
        public static string ConnectionType { get { return Device.GetConnectionType(); } }
        public static string Carrier { get { return Device.GetCarrier(); } }
    }
}
