/*
 * Read-only device facts returned as strings: locale, language, region modifier, platform, OS
 * version, model, connection type and carrier.
 */
namespace Garvotor.Platform.DeviceInfo.Core
{
    public interface IDeviceInformation 
    {
        string GetLocale();
        string GetLanguage();
        string GetRegionModifier();
        string GetPlatform();
        string GetOsVersion();
        string GetDeviceModel();
        string GetConnectionType();
        string GetCarrier();
    }
}
