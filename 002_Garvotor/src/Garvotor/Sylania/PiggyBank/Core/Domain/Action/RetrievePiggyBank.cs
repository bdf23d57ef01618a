/*
 * Action that emits the current piggy bank state as an observable.
 */
using UniRx;

namespace Garvotor.Sylania.PiggyBank.Core.Domain.Action
{
    internal interface RetrievePiggyBank
    {
        IObservable<PiggyBankState> Execute();
    }
}
