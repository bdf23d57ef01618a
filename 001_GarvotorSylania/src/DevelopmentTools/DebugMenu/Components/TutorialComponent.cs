/*
 * Binds a debug toggle to the stored tutorial-enabled flag; flipping it saves the value, reads it
 * back, shows a change warning and paints the debug icon red.
 */
using UnityEngine;
using UnityEngine.UI;
using Garvotor.Sylania.Shared.Core.Factories;

namespace Garvotor.Sylania.DevelopmentTools.DebugMenu.Components
{
    public class TutorialComponent : MonoBehaviour
    { 
        [SerializeField]
        private Toggle tutorialToggle;

        [SerializeField]
        private GameObject ChangeWarning;

        [SerializeField]
        private Image DebugIcon;

        private void Awake()
        {
            // The icon colour is saved and put back around the initial refresh, and the listener
            // is added only afterwards, so setting the toggle from storage here does not mark a
            // change.
            var debugIconColor = DebugIcon.color;

            RefreshToggle();
            ChangeWarning.SetActive(false);
            tutorialToggle.onValueChanged.AddListener(OnToggle);

            DebugIcon.color = debugIconColor;
        }

        private void RefreshToggle()
        {
            tutorialToggle.isOn = InfrastructureFactory.TutorialStorage().TutorialEnabled();
        }

        private void OnToggle(bool active)
        {
            InfrastructureFactory.TutorialStorage().ToggleTutorial(active);
            RefreshToggle();

            ChangeWarning.SetActive(tutorialToggle.enabled);
            DebugIcon.color = Color.red;
        }
    }
}
