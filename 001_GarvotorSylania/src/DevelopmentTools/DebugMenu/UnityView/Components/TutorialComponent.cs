/*
 * Debug buttons that either finish the tutorial at once or reset its progress.
 */
using System;
using Garvotor.Sylania.Shared.Core.Factories;
using Garvotor.Sylania.Shared.UnityDelivery;
using ItemRequests.Core.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.DevelopmentTools.DebugMenu.UnityView.Components
{
    public class TutorialComponent : MonoBehaviour
    {
        [SerializeField] 
        private Button killTutorialButton;

        [SerializeField] 
        private Button resetTutorialButton;

        /// <summary>
        /// Defaults to a no-op so OnKill can call it before DebugMenu.SetupTutorialOptions replaces
        /// it.
        /// </summary>
        public Action OnKillTutorial = () => {};

        
        private void Awake()
        {
            killTutorialButton.onClick.AddListener(OnKill);
            resetTutorialButton.onClick.AddListener(ResetTutorial);
        }

        private void OnKill()
        {
            // The caller's callback runs first, then the tutorial is switched off in storage and
            // every step in the repository is marked completed.
            OnKillTutorial();
            InfrastructureFactory.TutorialStorage().ToggleTutorial(false);

            var tutorialRepository = UnityInfrastructureFactory.TutorialRepository();
            var tutorialSteps = tutorialRepository.FindAll();
            tutorialSteps.ForEach(step => tutorialRepository.StepCompleted(step));
        }

        private void ResetTutorial()
        {
            UnityInfrastructureFactory.TutorialRepository().Reset();
        }
    }
}
