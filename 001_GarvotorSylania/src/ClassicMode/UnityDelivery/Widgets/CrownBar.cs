/*
 * Plays the crown bar animations by setting one animator trigger per state and returning an
 * observable that is given 1 second to count as complete. UnityBoardView.SetCrownState picks the
 * method for each CrownBarState, and these constants must match parameters in the crown icon's
 * animator.
 */
using UniRx;
using UnityEngine;
using Garvotor.Sylania.Utils;
using Garvotor.Sylania.ClassicMode.Core.Domain;

namespace Garvotor.Sylania.ClassicMode.UnityDelivery.Widgets
{
    public class CrownBar : MonoBehaviour
    {
        [SerializeField] private Animator crownIconAnimator;
        private const string ShowEmpty = "showEmpty";
        private const string ShowFirst = "showFirst";
        private const string ShowSecond = "showSecond";
        private const string ShowThird = "showThird";
        /// <summary>
        /// There are two counter variants: the plain trigger is for one crown sent to the counter,
        /// and the duplicated trigger is for two crowns.
        /// </summary>
        private const string ShowCrownToCounter = "showCrownToCounter";
        private const string ShowCrownToCounterDuplicated = "showCrownToCounterDuplicated";

        public IObservable<Unit> ShowNoCharges()
        {
            return crownIconAnimator.SetTriggerAndWaitCompletion(ShowEmpty, 1f);
        }

        public IObservable<Unit> ShowFirstCharge()
        {
            return crownIconAnimator.SetTriggerAndWaitCompletion(ShowFirst, 1f);
        }

        public IObservable<Unit> ShowSecondCharge()
        {
            return crownIconAnimator.SetTriggerAndWaitCompletion(ShowSecond, 1f);
        }

        public IObservable<Unit> ShowThirdCharge()
        {
            return crownIconAnimator.SetTriggerAndWaitCompletion(ShowThird, 1f);
        }

        /// <summary>
        /// Unlike the charge methods, these two play the transfer toward the counter for one or two
        /// crowns.
        /// </summary>
        public IObservable<Unit> ShowOneCrownToCounter()
        {
            return crownIconAnimator.SetTriggerAndWaitCompletion(ShowCrownToCounter, 1f);
        }

        public IObservable<Unit> ShowTwoCrownsToCounter()
        {
            return crownIconAnimator.SetTriggerAndWaitCompletion(ShowCrownToCounterDuplicated, 1f);
        }
    }
}
