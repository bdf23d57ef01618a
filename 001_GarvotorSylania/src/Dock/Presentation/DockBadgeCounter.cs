/*
 * Source of dock badge count changes, emitted as ints.
 */
using System;
using UniRx;

namespace Garvotor.Sylania.Dock.Presentation
{
    public interface DockBadgeCounter
    {
        IObservable<int> OnChange();
    }
}
