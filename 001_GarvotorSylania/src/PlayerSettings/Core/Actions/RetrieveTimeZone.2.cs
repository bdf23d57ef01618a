namespace Garvotor.Sylania.PlayerSettings.Core.Actions
{
    /// <summary>
    /// Returns the device time zone id.
    /// </summary>
    public interface RetrieveTimeZone
    {
        string TimeZoneId();
    }
}
