/*
 * Shows and sets whether dev or prod microservices are used, through the shared ApiEnvironments
 * flag. In forced mode only a "Forced to" label is visible; in togglable mode the Prod and Dev
 * buttons appear instead, with the active one green. ApiEnvironmentsComponent picks the mode when
 * an API environment is chosen, and the two buttons here switch within togglable mode. Any setter
 * call that flips the flag turns on a warning and paints the debug icon red, and nothing in this
 * class turns them off again.
 */
using UnityEngine;
using UnityEngine.UI;
using Garvotor.Sylania.Shared.Core.Factories;
using Garvotor.Sylania.Shared.Infrastructure;

namespace Garvotor.Sylania.DevelopmentTools.DebugMenu.Components
{
    public class MicroserviceEnvironmentsComponent : MonoBehaviour
    {
        [SerializeField]
        private Button ProdButton;
        [SerializeField]
        private Button DevButton;

        [SerializeField]
        private Text ForceText;

        [SerializeField]
        private GameObject EndpointsChangeWarning;

        [SerializeField]
        private Image DebugIcon;

        private readonly Color EnvironmentSelected = new Color(0, 1, 0);
        private readonly Color EnvironmentNotSelected = new Color(1, 1, 1);

        private ApiEnvironments apiEnvironments;

        /// <summary>
        /// Starts true, so until a setter runs the label is shown and the buttons are hidden.
        /// </summary>
        private bool forced = true;

        private void Awake()
        {
            EndpointsChangeWarning.SetActive(false);
            apiEnvironments = InfrastructureFactory.ApiEnvironments();
            RefreshCurrentEnvironment();

            ProdButton.onClick.AddListener(SetTogglableProd);
            DevButton.onClick.AddListener(SetTogglableDev);
        }

        void RefreshCurrentEnvironment()
        {
            ForceText.gameObject.SetActive(forced);

            ProdButton.gameObject.SetActive(!forced);
            DevButton.gameObject.SetActive(!forced);

            // Example: with dev microservices on, the label reads "Forced to Dev" and DevButton is
            // green.
            ForceText.text = "Forced to " + (apiEnvironments.ShouldUseDevMicroservices() ? "Dev" : "Prod");
            ProdButton.MarkAs(apiEnvironments.ShouldUseDevMicroservices() ? EnvironmentNotSelected : EnvironmentSelected);
            DevButton.MarkAs(apiEnvironments.ShouldUseDevMicroservices() ? EnvironmentSelected : EnvironmentNotSelected);
        }

        public void SetTogglableProd()
        {
            // The warning appears only when the flag actually changes; here that means dev was in
            // use, since prod is being selected.
            if (apiEnvironments.ShouldUseDevMicroservices())
            {
                ShowWarning();
            }

            forced = false;
            apiEnvironments.ToggleDevMicroservices(false);
            RefreshCurrentEnvironment();
        }

        public void SetTogglableDev()
        {
            if (!apiEnvironments.ShouldUseDevMicroservices())
            {
                ShowWarning();
            }

            forced = false;
            apiEnvironments.ToggleDevMicroservices(true);
            RefreshCurrentEnvironment();
        }

        public void SetForcedProd()
        {
            if (apiEnvironments.ShouldUseDevMicroservices())
            {
                ShowWarning();
            }

            forced = true;
            apiEnvironments.ToggleDevMicroservices(false);
            RefreshCurrentEnvironment();
        }

        public void SetForcedDev()
        {
            if (!apiEnvironments.ShouldUseDevMicroservices())
            {
                ShowWarning();
            }

            forced = true;
            apiEnvironments.ToggleDevMicroservices(true);
            RefreshCurrentEnvironment();
        }

        private void ShowWarning()
        {
            EndpointsChangeWarning.SetActive(true);
            DebugIcon.color = Color.red;
        }
    }
}
