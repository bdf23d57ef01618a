/*
 * Unity view for the lucky spin screen that forwards back and spin button clicks to the
 * OnBackAction and OnSpinAction callbacks and exposes calls to show, hide, animate and retext the
 * screen. GetRouletteWidget hands the roulette to other code to drive.
 */
using System;
using Quadevel.Presentation.Views.Tweening;
using Garvotor.Sylania.DevelopmentTools;
using Garvotor.Sylania.Shared.UnityDelivery.Widgets.Roulette.View;
using Garvotor.Sylania.Utils;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace Garvotor.Sylania.LuckySpin.UnityDelivery
{
    public class LuckySpinView : MonoBehaviour,
        BackAble
    {
        [SerializeField] private UnityRouletteWidget rouletteWidget;
        [SerializeField] private Animator animator;
        [SerializeField] private Button backButton;
        [SerializeField] private Button spinButton;
        [SerializeField] private TweenScale tweenScale;
        [SerializeField] private TextMeshProUGUI tutorialText;
        
        [CanBeNull] public Action OnBackAction;
        [CanBeNull] public Action OnSpinAction;

        void Awake()
        {
            // Listeners are added once in Awake, but the lambdas read the fields at click time, so
            // the callbacks can be assigned or replaced afterwards.
            backButton.onClick.AddListener(() => OnBackAction());
            spinButton.onClick.AddListener(() => OnSpinAction());
        }

        public virtual void Activate()
        {
            gameObject.SetActive(true);
        }

        public virtual void Desactivate()
        {
            gameObject.SetActive(false);
        }

        public virtual void SetTutorialText(string text)
        {
            tutorialText.text = text;
        }

        public virtual RouletteWidget GetRouletteWidget()
        {
            return rouletteWidget;
        }

        public virtual void Show()
        {
            animator.SetTrigger("show");
        }

        public virtual void ShowNextSpin(string nextSpinText)
        {
            // The tutorial text changes only when the observable returned for the show_next
            // trigger emits, not at the call.
            animator.SetTriggerAndWaitCompletion("show_next", 1f, null)
                .Subscribe(_ =>
                {
                    tutorialText.text = nextSpinText;
                });
        }

        public virtual void SetBeatAnimation(bool enabled)
        {
            // Enabling or disabling the TweenScale component starts or stops the beat.
            tweenScale.enabled = enabled;
        }

        public void OnBack()
        {
            // Back requests go through the back button's click, so they reach the same listener as
            // a real tap.
            backButton.SimulateClick();
        }
    }
}
