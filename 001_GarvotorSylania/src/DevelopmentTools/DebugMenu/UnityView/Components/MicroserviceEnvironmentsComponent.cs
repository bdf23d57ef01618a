/*
 * Debug-menu panel that picks which microservices environment the app talks to, with one button
 * each for production, development and staging. It starts in forced mode, where only the current
 * environment's button is shown and clicks do nothing. EnableTogglableEnvironment shows all three
 * buttons and lets clicks switch the environment, while the public SetForced methods set an
 * environment and lock the panel again. Every change goes through SetEnvironment, which stores the
 * choice in ApiEnvironments and redraws the buttons. The environment read at Awake is kept, and
 * whenever the current one differs a restart warning appears; its button logs out when a player id
 * exists, then clears stored player and rules data.
 */
using Garvotor.Sylania.Shared.Core.Factories;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Sylania.StreaksMode.Infrastructure.Provider;
using Garvotor.Sylania.Shared.Core;
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using static Functional.Maybe.MaybeSideEffects;

namespace Garvotor.Sylania.DevelopmentTools.DebugMenu.UnityView.Components
{
    public class MicroserviceEnvironmentsComponent : MonoBehaviour
    {
        [SerializeField]
        private EnvironmentOption productionButton;

        [SerializeField]
        private EnvironmentOption developmentButton;

        [SerializeField]
        private EnvironmentOption stagingButton;

        [SerializeField]
        private GameObject restartAppWarningButton;

        [SerializeField]
        private Image debugIcon;

        /// <summary>
        /// Source of the current environment, read and written by every redraw and every
        /// SetEnvironment call.
        /// </summary>
        private ApiEnvironments apiEnvironments;
        /// <summary>
        /// Environment in use when the panel awoke; nothing reassigns it afterwards, so switching
        /// away and back to it hides the warning again.
        /// </summary>
        private ApiEnvironments.ApiEnvironment lastMicroservicesConfig;
        /// <summary>
        /// Starts true, so the panel opens locked: only the current environment's button is visible
        /// and SetTogglableEnvironment ignores clicks until EnableTogglableEnvironment clears the
        /// flag.
        /// </summary>
        private bool forced = true;

        private void Awake()
        {
            // The warning object must hold a Button among its children; it stays hidden until an
            // environment change calls ShowWarning.
            restartAppWarningButton.GetComponentInChildren<Button>().onClick.AddListener(ResetSessionAndKillApp);
            restartAppWarningButton.SetActive(false);

            apiEnvironments = InfrastructureFactory.ApiEnvironments();
            // Captured before the first RefreshCurrentEnvironment, so that call compares the
            // environment with itself and hides the warning.
            lastMicroservicesConfig = apiEnvironments.GetMicroservicesEnvironment();

            // Buttons route through the Togglable methods, so in forced mode a click changes
            // nothing.
            productionButton.SetButtonCallback(SetTogglableProd);
            developmentButton.SetButtonCallback(SetTogglableDev);
            stagingButton.SetButtonCallback(SetTogglableStaging);

            RefreshCurrentEnvironment();
        }

        private void ResetSessionAndKillApp()
        {
            // With a stored player id, log out first and clear data whether the logout stream
            // succeeds or errors; without an id, clear at once.
            InfrastructureFactory.PlayerDetails().GetId().Do(id =>
            {
                InfrastructureFactory
                        .AuthenticationGateway()
                        .LogOut(InfrastructureFactory.PushNotifications().GetRegistrationData())
                        .Subscribe(_ => ClearDataAndKillApp(), _ => ClearDataAndKillApp());
            }
            ).DoWhenAbsent(() => ClearDataAndKillApp());
        }

        private void ClearDataAndKillApp()
        {
            CleanData();
            KillApp();
        }

        private  static void KillApp()
        {
        }

        private void CleanData()
        {
            
            // Player details, streaks-mode rules and battle rules are all reset, so none of their
            // stored state carries into the next session.
            InfrastructureFactory.PlayerDetails().Reset();
            StreaksModeServiceProvider.ProvideRulesService().Reset();
            InfrastructureFactory.BattleRulesRepository().Reset();
        }

        private void RefreshCurrentEnvironment()
        {
            // Reads the stored environment again on each redraw, so the buttons and warning always
            // reflect what ApiEnvironments holds.
            var currentMicroservicesConfig = apiEnvironments.GetMicroservicesEnvironment();
            SelectButtonFor(currentMicroservicesConfig);
            // Forced mode hides the two other buttons; toggleable mode shows all three, with the
            // current one marked by SelectButtonFor.
            if (forced)
            {
                ForceButtonFor(currentMicroservicesConfig);
            }
            else
            {
                productionButton.gameObject.SetActive(true);
                developmentButton.gameObject.SetActive(true);
                stagingButton.gameObject.SetActive(true);
            }

            ToggleRestartWarning(currentMicroservicesConfig);
        }

        /// <summary>
        /// Exactly one button is selected when the environment is one of the three; any other value
        /// leaves all of them deselected.
        /// </summary>
        private void SelectButtonFor(ApiEnvironments.ApiEnvironment currentMicroservicesConfig)
        {
            if (currentMicroservicesConfig == ApiEnvironments.ApiEnvironment.Production) productionButton.Select();
            else productionButton.Deselect();

            if (currentMicroservicesConfig == ApiEnvironments.ApiEnvironment.Development) developmentButton.Select();
            else developmentButton.Deselect();

            if (currentMicroservicesConfig == ApiEnvironments.ApiEnvironment.Staging) stagingButton.Select();
            else stagingButton.Deselect();
        }

        /// <summary>
        /// For example, with Staging only the staging button stays active and the other two are
        /// hidden.
        /// </summary>
        private void ForceButtonFor(ApiEnvironments.ApiEnvironment currentMicroservicesConfig)
        {
            productionButton.gameObject.SetActive(currentMicroservicesConfig == ApiEnvironments.ApiEnvironment.Production);
            developmentButton.gameObject.SetActive(currentMicroservicesConfig == ApiEnvironments.ApiEnvironment.Development);
            stagingButton.gameObject.SetActive(currentMicroservicesConfig == ApiEnvironments.ApiEnvironment.Staging);
        }

        private void ToggleRestartWarning(ApiEnvironments.ApiEnvironment currentMicroservicesConfig)
        {
            // Example: awake on Production and switch to Development, the warning shows and the
            // debug icon turns red; switch back to Production, it hides and the icon turns white.
            if (lastMicroservicesConfig != currentMicroservicesConfig) ShowWarning();
            else HideWarning();
        }

        private void SetTogglableProd()
        {
            SetTogglableEnvironment(ApiEnvironments.ApiEnvironment.Production);
        }

        private void SetTogglableDev()
        {
            SetTogglableEnvironment(ApiEnvironments.ApiEnvironment.Development);
        }

        private void SetTogglableStaging()
        {
            SetTogglableEnvironment(ApiEnvironments.ApiEnvironment.Staging);
        }

        private void SetTogglableEnvironment(ApiEnvironments.ApiEnvironment environment)
        {
            // Clicks are dropped while forced; the public SetForced methods reach SetEnvironment
            // without this check.
            if (forced) return;
            SetEnvironment(environment);
        }

        private void SetEnvironment(ApiEnvironments.ApiEnvironment environment)
        {
            apiEnvironments.SetMicroservicesEnvironment(environment);
            RefreshCurrentEnvironment();
        }

        public void SetForcedProd()
        {
            // Set before SetEnvironment so the refresh that follows already hides the other
            // buttons.
            forced = true;
            SetEnvironment(ApiEnvironments.ApiEnvironment.Production);
        }

        public void SetForcedDev()
        {
            forced = true;
            SetEnvironment(ApiEnvironments.ApiEnvironment.Development);
        }

        public void SetForcedStaging()
        {
            forced = true;
            SetEnvironment(ApiEnvironments.ApiEnvironment.Staging);
        }

        public void EnableTogglableEnvironment()
        {
            // Changes no environment; it only unlocks the panel and redraws it with all three
            // buttons shown.
            forced = false;
            RefreshCurrentEnvironment();
        }

        private void ShowWarning()
        {
            restartAppWarningButton.SetActive(true);
            debugIcon.color = Color.red;
        }

        private void HideWarning()
        {
            restartAppWarningButton.SetActive(false);
            debugIcon.color = Color.white;
        }
    }
}
