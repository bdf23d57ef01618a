namespace Garvotor.Sylania.RewardRoulette.Core.Domain
{
    /// <summary>
    /// What a slot of the reward roulette gives: gold, or nothing.
    /// </summary>
    public enum RewardType
    {
        Empty,
        Gold
    }
}
