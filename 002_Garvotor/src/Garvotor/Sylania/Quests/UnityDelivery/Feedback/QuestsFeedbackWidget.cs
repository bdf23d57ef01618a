/*
 * Feedback widget for quests. It only activates itself, moves under a given parent, and reports
 * each update as done at once.
 */
using Garvotor.Sylania.Feedback.Presentation;
using UniRx;
using UnityEngine;

namespace Garvotor.Sylania.Quests.UnityDelivery.Feedback
{
    /// <summary>
    /// The quests' notice shown in the feedback container.
    /// </summary>
    public class QuestsFeedbackWidget : MonoBehaviour, FeedbackWidget
    {
        public void Show()
        {
            gameObject.SetActive(true);
        }

        public IObservable<Unit> Update()
        {
            return Observable.ReturnUnit();
        }

        public void SetParent(Transform parent)
        {
            // Passing false keeps the widget's local position and scale under the new parent.
            transform.SetParent(parent, false);
        }
    }
}
