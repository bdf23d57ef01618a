/*
 * A feedback item that can be shown, attached under a Unity Transform, and updated as an
 * observable.
 */
using UnityEngine;
using UniRx;

namespace Garvotor.Sylania.Feedback.Presentation
{
    public interface FeedbackWidget
    {
        void Show();
        IObservable<Unit> Update();
        void SetParent(Transform parent);
    }
}
