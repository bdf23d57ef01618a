/*
 * Remote source for the piggy bank state, delivered as an observable.
 */
using UniRx;

namespace Garvotor.Sylania.PiggyBank.Core.Domain.Gateway
{
    internal interface PiggyBankGateway
    {
        IObservable<PiggyBankState> RetrieveState();
    }
}
