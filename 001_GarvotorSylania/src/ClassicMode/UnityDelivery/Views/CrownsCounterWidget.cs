/*
 * Shows crown progress as "current/limit" with the current level, and lights an alert background
 * when the collection is full. It also plays a short effect animation on request.
 */
using System;
using TMPro;
using UniRx;
using UnityEngine;

namespace Garvotor.Sylania.ClassicMode.UnityDelivery.Views
{
    public class CrownsCounterWidget : MonoBehaviour
    {
        [SerializeField]
#pragma warning disable 0649
        private TextMeshProUGUI currentProgressText;
        [SerializeField]
        private TextMeshProUGUI currentLevelText;
        [SerializeField]
        private GameObject alertBackground;
        [SerializeField]
        private Animator animator;
#pragma warning restore 0649

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void Set(int currentAmount, int collectionLimit, int currentLevel)
        {
            gameObject.SetActive(true);
            currentProgressText.text = currentAmount + "/" + collectionLimit;
            currentLevelText.text = currentLevel.ToString();

            // The collection counts as full at or above the limit, so 3/3 and 4/3 both show the
            // alert, while 2/3 hides it.
            var collectionFull = currentAmount >= collectionLimit;
            alertBackground.SetActive(collectionFull);
        }

        public IObservable<Unit> ShowFx()
        {
            // The trigger fires as soon as ShowFx is called. The returned observable only emits
            // one Unit 0.25 seconds after it is subscribed.
            animator.SetTrigger("showFx");
            return Observable.ReturnUnit()
                .Delay(TimeSpan.FromSeconds(0.25));
        }
    }
}
