/*
 * Single expiry check, with the same shape as IAd.IsExpired.
 */
namespace Garvotor.Ads.Utils
{
    public interface IAdExpiration
    {
        bool IsExpired();
    }
}
