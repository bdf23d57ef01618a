/*
 * Crowns counter presenter whose calls all return observables. Present can force an update, and
 * Synchronize emits a bool.
 */
using System;
using UniRx;

namespace Garvotor.Sylania.ClassicMode.Presentation.Widget.CrownsCounter
{
    public interface CrownsCounterPresenter
    {
        IObservable<Unit> Present(bool forceUpdate = false);
        IObservable<Unit> Hide();
        IObservable<Unit> Update();
        IObservable<bool> Synchronize();
    }
}
