/*
 * Shows a crowns counter as "amount/limit" with the current level and an alert background. Show
 * sets the values at once. UpdateCounter plays an animator effect and then calls Show after a
 * short delay. Set runs every text change and also reactivates the object, so a counter hidden by
 * HideCounter comes back on the next update.
 */
using System;
using Garvotor.Sylania.ClassicMode.Presentation.Widget.CrownsCounter;
using TMPro;
using UniRx;
using UnityEngine;

namespace Garvotor.Sylania.ClassicMode.UnityDelivery.Views
{
    public class UnityCrownsCounterView : MonoBehaviour, CrownsCounterView
    {
        [SerializeField] private TextMeshProUGUI currentProgressText;
        [SerializeField] private TextMeshProUGUI currentLevelText;
        [SerializeField] private GameObject alertBackground;
        [SerializeField] private Animator animator;
        
        /// <summary>
        /// Sets the values at once and returns an observable that has already completed.
        /// </summary>
        public IObservable<Unit> Show(int currentAmount, int collectionLimit, int currentLevel)
        {
            Set(currentAmount, collectionLimit, currentLevel);
            return Observable.ReturnUnit();
        }

        public IObservable<Unit> HideCounter()
        {
            gameObject.SetActive(false);
            return Observable.ReturnUnit();
        }

        /// <summary>
        /// The effect is triggered first, and the numbers change 0.25 s later. Show runs after the
        /// delay and sets the text through Set.
        /// </summary>
        public IObservable<Unit> UpdateCounter(int currentAmount, int collectionLimit, int nextLevel)
        {
            animator.SetTrigger("showFx");
            // The trigger fires as soon as UpdateCounter is called, but the delayed Show runs only
            // when the returned observable is subscribed. nextLevel becomes the displayed level.
            return Observable.ReturnUnit().Delay(TimeSpan.FromSeconds(0.25))
                .SelectMany(_ => Show(currentAmount, collectionLimit, nextLevel));
        }
        
        /// <summary>
        /// The alert shows once the amount reaches the limit: 5/5 or 6/5 shows it, while 4/5 hides
        /// it. A limit of 0 always shows it.
        /// </summary>
        private void Set(int currentAmount, int collectionLimit, int currentLevel)
        {
            gameObject.SetActive(true);
            currentProgressText.text = currentAmount + "/" + collectionLimit;
            currentLevelText.text = currentLevel.ToString();

            var theAlertMustBeVisible = currentAmount >= collectionLimit; 
            alertBackground.SetActive(theAlertMustBeVisible);
        }
    }
}
