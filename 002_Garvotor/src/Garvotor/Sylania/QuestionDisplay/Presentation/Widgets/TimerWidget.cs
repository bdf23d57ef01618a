/*
 * Clock contract. SetUpClock takes a time, a finish callback and a Disposer to hold subscriptions;
 * the clock can then start, stop, play extra time or clear.
 */
using System;
using UniRx;
using Garvotor.Utilities.Rx;

namespace Garvotor.Sylania.QuestionDisplay.Presentation.Widgets
{
    public interface TimerWidget
    {
        event Action OnShow;
        event Action OnHide;
        void SetUpClock(int time, Action onFinish, Disposer subscriptions);
        void StartClock();
        void StopClock();
        IObservable<Unit> PlayExtraTime();
        void Clear();
    }
}
