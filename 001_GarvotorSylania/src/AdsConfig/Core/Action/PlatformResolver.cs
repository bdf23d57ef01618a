namespace Garvotor.Sylania.AdsConfig.Core.Action
{
    /// <summary>
    /// Tells which mobile platform the game runs on.
    /// </summary>
    public interface PlatformResolver
    {
        bool IsAndroid();
        bool IsIos();
    }
}
