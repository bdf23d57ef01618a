/*
 * Refreshes the token and signals the outcome through an observable.
 */
using UniRx;

namespace Garvotor.Sylania.Shared.Infrastructure
{
    public interface IReloginService
    {
        IObservable<Unit> RefreshToken();
    }
}
