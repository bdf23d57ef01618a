/*
 * The Unity side of the streaks main screen. It forwards button clicks and its open and hide
 * moments as events, and it hands itself to the presenter provider in Awake. It gives the
 * presenter setters for the time, the confetti, the arrow and the stages. Show activates the
 * object and then applies a bundle from one of the three static factories. That bundle raises the
 * matching open event with its challenge, so the presenter learns how the screen was reached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvotor.Sylania.Shared.Presentation;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using Garvotor.Sylania.Shared.Presentation.Widgets;
using Garvotor.Sylania.Shared.UnityDelivery.Widgets;
using Garvotor.Sylania.StreaksMode.Core.Domain;
using Garvotor.Sylania.StreaksMode.Infrastructure.Provider;
using Garvotor.Sylania.StreaksMode.Presentation;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.StreaksMode.UnityDelivery
{
    /// <summary>
    /// The streaks main screen: the challenge's stages, the time left, the start button. It is
    /// opened empty, after losing or with a stage advance; each opening is told to the presenter.
    /// </summary>
    public class UnityStreaksModeScreen : MonoBehaviour, StreaksModeScreen, Showable<UnityStreaksModeScreen>, Hideable
    {
        [SerializeField] private Button backButton;
        [SerializeField] private Button startButton;
        [SerializeField] private TextMeshProUGUI timeText;
        [SerializeField] private GameObject confettis;
        [SerializeField] private RectTransform arrow;
        [SerializeField] private UnityStageWidget[] stages;
        [SerializeField] private UnityGameSettingsWidget gameSettingsWidget;

        /// <summary>
        /// Every event starts with an empty handler, so raising it with no subscriber never throws.
        /// </summary>
        public event Action OnBackButtonClick = () => { };
        public event Action OnGameStartButtonClick = () => { };
        public event Action OnViewOpenedEmpty = () => { };
        public event Action<Challenge> OnViewOpenedAfterLosing = challenge => { };
        public event Action<Challenge> OnViewOpenedWithStageAdvance = challenge => { };
        public event Action OnViewHidden = () => { };

        private void Awake()
        {
            backButton.onClick.AddListener(() => OnBackButtonClick());
            startButton.onClick.AddListener(() => OnGameStartButtonClick());
            // This registers in Awake. When the object starts inactive, the SetActive call in Show
            // runs Awake first, so the registration happens before the bundle raises its open
            // event.
            StreaksModePresenterProvider.For(this);
        }

        public IObservable<Unit> Show(ViewBundle<UnityStreaksModeScreen> viewBundle)
        {
            gameObject.SetActive(true);
            viewBundle.Apply(this);
            return Observable.ReturnUnit();
        }

        public void Hide()
        {
            gameObject.SetActive(false);
            // The object is switched off before the event, so handlers find the screen already
            // hidden.
            OnViewHidden();
        }

        public Type GetViewType()
        {
            return typeof(UnityStreaksModeScreen);
        }

        public void Refresh()
        {
            confettis.SetActive(false);
        }

        public void PlayConfettis()
        {
            confettis.SetActive(true);
        }

        public void UpdateTime(string time)
        {
            timeText.text = time;
        }

        public IObservable<Unit> PlayInitialAnimation()
        {
            return Observable.ReturnUnit();
        }

        public IObservable<Unit> SetArrowPosition(int currentStage)
        {
            // An index outside the stages, such as -1 or stages.Length, leaves the arrow under its
            // current parent.
            if (currentStage >= 0 && currentStage < stages.Length)
            {
                // With worldPositionStays false the arrow keeps its local offset, so it sits at
                // the same spot relative to each stage it moves to.
                arrow.SetParent(stages[currentStage].transform, false);
            }
            return Observable.ReturnUnit();
        }

        public List<StageWidget> GetStages()
        {
            // Builds a new list on each call, in the order set in the inspector.
            return stages.Cast<StageWidget>().ToList();
        }

        public GameSettingsWidget GetGameSettingsWidget()
        {
            return gameSettingsWidget;
        }

        public void OpenRulesModal()
        {
            StreaksModeServiceProvider.ProvideStreaksModeNavigator().OpenRulesModal();
        }

        public static ViewBundle<UnityStreaksModeScreen> GetStreaksMainViewEmptyBundle()
        {
            // These lambdas are written inside the screen class, and that is what lets them raise
            // its events; the bundle only stores and runs them.
            return new StreaksScreenBundle(view => view.OnViewOpenedEmpty());
        }

        public static ViewBundle<UnityStreaksModeScreen> GetBundleAfterLosing(Challenge challenge)
        {
            return new StreaksScreenBundle(view => view.OnViewOpenedAfterLosing(challenge));
        }

        public static ViewBundle<UnityStreaksModeScreen> GetBundleWithStageAdvance(Challenge challenge)
        {
            return new StreaksScreenBundle(view => view.OnViewOpenedWithStageAdvance(challenge));
        }

        private class StreaksScreenBundle : ViewBundle<UnityStreaksModeScreen>
        {
            private readonly Action<UnityStreaksModeScreen> open;

            public StreaksScreenBundle(Action<UnityStreaksModeScreen> open)
            {
                this.open = open;
            }

            public void Apply(UnityStreaksModeScreen view)
            {
                open(view);
            }
        }
    }
}
