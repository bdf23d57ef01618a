namespace Garvotor.Sylania.RewardRoulette.Core.Domain
{
    /// <summary>
    /// A wheel spun for free, one unlocked by a video, or no wheel at all for this game.
    /// </summary>
    public enum RouletteType
    {
        FREE,
        VIDEO,
        NO_CONTENT
    }
}
