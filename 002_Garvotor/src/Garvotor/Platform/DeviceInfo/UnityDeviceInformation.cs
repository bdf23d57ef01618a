/*
 * Reads the device details from the engine's Application and SystemInfo and from the current
 * culture, reading them afresh on every call.
 */
using System.Globalization;
using Garvotor.Platform.DeviceInfo.Core;
using UnityEngine;

namespace Garvotor.Platform.DeviceInfo
{
    /// <summary>
    /// Device details from the engine and the system culture (a locale such as "es-ES": language "es", region "ES").
    /// A machine with no phone line has no carrier.
    /// </summary>
    public class UnityDeviceInformation : IDeviceInformation
    {
        public string GetLocale()
        {
            return CultureInfo.CurrentCulture.Name;
        }

        public string GetLanguage()
        {
            return CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
        }

        /// <summary>
        /// Takes everything after the first '-' of the culture name: "es-ES" gives "ES",
        /// "zh-Hant-TW" gives "Hant-TW", and a name with no '-', such as the invariant culture's
        /// empty name, gives an empty string.
        /// </summary>
        public string GetRegionModifier()
        {
            var locale = GetLocale();
            var separator = locale.IndexOf('-');
            return separator < 0 ? string.Empty : locale.Substring(separator + 1);
        }

        public string GetPlatform()
        {
            return Application.platform.ToString();
        }

        public string GetOsVersion()
        {
            return SystemInfo.operatingSystem;
        }

        public string GetDeviceModel()
        {
            return SystemInfo.deviceModel;
        }

        public string GetConnectionType()
        {
            // Local network maps to "wifi", carrier data to "cellular", and NotReachable or any
            // other value to "none".
            switch (Application.internetReachability)
            {
                case NetworkReachability.ReachableViaLocalAreaNetwork:
                    return "wifi";
                case NetworkReachability.ReachableViaCarrierDataNetwork:
                    return "cellular";
                default:
                    return "none";
            }
        }

        /// <summary>
        /// Returns an empty string on every device.
        /// </summary>
        public string GetCarrier()
        {
            return string.Empty;
        }
    }
}
