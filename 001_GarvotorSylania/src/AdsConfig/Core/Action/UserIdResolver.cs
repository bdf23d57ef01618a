namespace Garvotor.Sylania.AdsConfig.Core.Action
{
    /// <summary>
    /// Gives the user id the ad manager knows the player by.
    /// </summary>
    public interface UserIdResolver
    {
        string Generate();
    }
}
