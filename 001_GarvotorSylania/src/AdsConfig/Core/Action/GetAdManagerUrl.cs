namespace Garvotor.Sylania.AdsConfig.Core.Action
{
    /// <summary>
    /// Gives the URL the ad manager configuration is read from.
    /// </summary>
    public interface GetAdManagerUrl
    {
        string Execute();
    }
}
