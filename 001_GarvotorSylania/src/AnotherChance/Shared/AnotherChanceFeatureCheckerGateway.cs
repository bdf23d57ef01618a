namespace Garvotor.Sylania.AnotherChance.Shared
{
    /// <summary>
    /// Whether the another chance by video is switched on for this player.
    /// </summary>
    public interface AnotherChanceFeatureCheckerGateway
    {
        bool IsEnabled();
    }
}
