namespace Garvotor.Sylania.AnotherChance.Core.Domain
{
    /// <summary>
    /// How the another chance is offered: paid with gold, or for watching a video.
    /// </summary>
    public enum AnotherChanceType
    {
        Cash,
        Video
    }
}
