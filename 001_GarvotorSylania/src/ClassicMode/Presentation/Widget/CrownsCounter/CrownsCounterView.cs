/*
 * Crowns counter display. Show takes the current level and UpdateCounter the next level; both also
 * take the amount and limit, and every call returns an observable to wait on.
 */
using System;
using UniRx;

namespace Garvotor.Sylania.ClassicMode.Presentation.Widget.CrownsCounter
{
    public interface CrownsCounterView
    {
        IObservable<Unit> Show(int currentAmount, int collectionLimit, int currentLevel);
        IObservable<Unit> HideCounter();
        IObservable<Unit> UpdateCounter(int currentAmount, int collectionLimit, int nextLevel);
    }
}
