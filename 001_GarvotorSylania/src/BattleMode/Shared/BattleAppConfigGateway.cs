/*
 * Battle settings read from app config. All are returned as strings, so callers parse numbers or
 * flags themselves.
 */
namespace Garvotor.Sylania.BattleMode.Shared
{
    public interface BattleAppConfigGateway
    {
        string GetPollingTimeInSeconds();
        string GetShowAdsOnChances();
        string GetSecondsBetweenShownAds();
    }
}
