/*
 * The tutorial overlay used for every tutorial step, and every Show method runs the same step. The
 * overlay turns on as soon as the method is called. The returned observable emits once on the
 * first continue tap, turns the overlay off and then completes. SetUp and SetView only store what
 * they receive.
 */
using System.Collections.Generic;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Service;
using Garvotor.Sylania.Tutorial.Presentation;
using Garvotor.Translation;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.Tutorial.UnityDelivery.Views
{
    /// <summary>
    /// The tutorial overlay. Each step shows the overlay over the screens handed in with SetView
    /// and completes when the player taps to continue.
    /// </summary>
    public class UnityTutorialView : MonoBehaviour, TutorialView
    {
        [SerializeField] private GameObject overlay;
        [SerializeField] private Button continueButton;

        private readonly List<MonoBehaviour> views = new List<MonoBehaviour>();
        private Translator translator;
        private FeatureChecker featureChecker;

        public void SetUp(Translator translator, FeatureChecker featureChecker)
        {
            this.translator = translator;
            this.featureChecker = featureChecker;
        }

        public void SetView(MonoBehaviour view)
        {
            // Appends without checking, so a view passed twice is stored twice.
            views.Add(view);
        }

        public void HideOverlay()
        {
            // Turns the overlay off without waiting for a tap.
            overlay.SetActive(false);
        }

        public IObservable<Unit> ShowWelcome() => ShowStep();
        public IObservable<Unit> ShowClassicModeSelection() => ShowStep();
        public IObservable<Unit> ShowBattleModeSelection() => ShowStep();
        public IObservable<Unit> ShowBattleModeLobby() => ShowStep();
        public IObservable<Unit> ShowGameCreation() => ShowStep();
        public IObservable<Unit> ShowWinCharacters() => ShowStep();
        public IObservable<Unit> ShowCrownCharge() => ShowStep();
        public IObservable<Unit> ShowFullCrown() => ShowStep();
        public IObservable<Unit> ShowFreeHelp(AnswerOrdinal correctAnswer) => ShowStep();
        public IObservable<Unit> ShowUnlockedLevel() => ShowStep();
        public IObservable<Unit> ShowCollection() => ShowStep();
        public IObservable<Unit> ShowBoard() => ShowStep();
        public IObservable<Unit> ShowAnotherChance() => ShowStep();

        private IObservable<Unit> ShowStep()
        {
            overlay.SetActive(true);
            // First ends the observable after one tap, and the tap is awaited only once the caller
            // subscribes. Without First, later taps would run the step's follow-up again.
            return continueButton.OnClickAsObservable().First().Do(_ => overlay.SetActive(false));
        }
    }
}
