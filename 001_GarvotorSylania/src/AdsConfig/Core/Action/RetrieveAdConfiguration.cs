using Garvotor.Ads.Framework;
using UniRx;

namespace Garvotor.Sylania.AdsConfig.Core.Action
{
    /// <summary>
    /// Gives the ads configuration (placements and mediators) the ads service is built from.
    /// </summary>
    public interface RetrieveAdConfiguration
    {
        IObservable<Config> Execute();
    }
}
