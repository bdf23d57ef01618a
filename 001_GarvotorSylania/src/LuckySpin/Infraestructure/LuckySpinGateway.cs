/*
 * Retrieves the lucky spin configuration and claims a prize, both as observables.
 */
using Garvotor.Sylania.LuckySpin.Core.Domain;
using UniRx;

namespace Garvotor.Sylania.LuckySpin.Infraestructure
{
    public interface LuckySpinGateway
    {
        IObservable<LuckySpinConfiguration> RetrieveConfiguration();
        IObservable<LuckySpinClaim> ClaimPrize();
    }
}
