/*
 * Shows a game-mode tooltip at the pointer and reports the player's single choice as an
 * observable. Show places and activates the widget, and picks the side it opens toward. It then
 * merges the three button click streams into one result that emits once and starts the close
 * animation. Hide deactivates the widget after the animator's state machine exits.
 */
using System;
using Garvotor.Sylania.Social.Presentation;
using Garvotor.Sylania.StreaksMode.Core;
using TMPro;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.Social.UnityDelivery
{
    public class UnitySocialMatchTooltipWidget : MonoBehaviour, SocialMatchTooltipWidget
    {
        const int CenterOffset = 303;

        [SerializeField] RectTransform tooltipContainer;
        [SerializeField] Button classicModeButton;
        [SerializeField] Button battleModeButton;
        [SerializeField] Button cancelButton;
        [SerializeField] Animator animator;

        void Awake()
        {
            gameObject.SetActive(false);
        }

        public IObservable<TooltipModeSelected> Show(Vector2 pointerPosition)
        {
            tooltipContainer.position = pointerPosition;
            gameObject.SetActive(true);

            var localPosition = GetComponent<RectTransform>().InverseTransformPoint(pointerPosition);
            // This is true when the pointer is right of the widget's rect center.
            var openRight = localPosition.x > GetComponent<RectTransform>().rect.center.x;
            // The container shifts toward the middle: with openRight, x moves by -303, otherwise
            // by +303.
            tooltipContainer.localPosition += new Vector3(CenterOffset * (openRight ? -1 : 1), 0);
            animator.SetTrigger(openRight ? "openRight" : "openLeft");

            return Observable.Merge(
                    Observable.Merge(
                        classicModeButton.OnClickAsObservable().Select(_ => TooltipModeSelected.Classic),
                        battleModeButton.OnClickAsObservable().Select(_ => TooltipModeSelected.Battle)
                    ),
                    cancelButton.OnClickAsObservable().Select(_ => TooltipModeSelected.None)
                )
                .First()
                .Do(_ => Close());
        }

        void Close()
        {
            animator.SetTrigger("close");
            // The widget is hidden only after the close animation exits, so it is not cut short;
            // the animator needs an ObservableStateMachineTrigger behaviour.
            animator.GetBehaviour<ObservableStateMachineTrigger>()
                .OnStateMachineExitAsObservable()
                .First()
                .Subscribe(_ => Hide());
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
