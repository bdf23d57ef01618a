namespace Garvotor.Sylania.AnotherChance.Shared
{
    /// <summary>
    /// Whether a rewarded video is ready to be shown.
    /// </summary>
    public interface AnotherChanceRewardedVideoGateway
    {
        bool IsAvailable();
    }
}
