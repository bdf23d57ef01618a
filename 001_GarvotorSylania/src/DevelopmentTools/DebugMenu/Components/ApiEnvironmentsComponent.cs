/*
 * Drives the debug menu's API endpoint picker. Each of five buttons selects an endpoint on the
 * shared ApiEnvironments object and sets the matching microservice mode on
 * MicroserviceEnvironmentsComponent. The button for the current endpoint is then coloured green
 * and the rest white. Awake must build the endpoint-to-button dictionary before anything is
 * highlighted, since every highlight goes through it. The Custom button only reveals a text field
 * and a confirm button; the endpoint changes when that confirm button is pressed, which trims the
 * text, applies it and hides the field again.
 */
using UnityEngine;
using UnityEngine.UI;
using Garvotor.Sylania.Shared.Core.Factories;
using Garvotor.Sylania.Shared.Infrastructure;
using System.Collections.Generic;
using System;
using Garvotor.Sylania.Utils;
using TMPro;
using Garvotor.Collections;
using Functional.Maybe;

namespace Garvotor.Sylania.DevelopmentTools.DebugMenu.Components
{
    public class ApiEnvironmentsComponent : MonoBehaviour
    {
        [SerializeField]
        private Button Production;
        [SerializeField]
        private Button Development;
        [SerializeField]
        private Button Proxy;
        [SerializeField]
        private Button SylaniaProxy;
        [SerializeField]
        private Button Custom;

        [SerializeField]
        private Text ProductionPreview;
        [SerializeField]
        private Text DevelopmentPreview;
        [SerializeField]
        private Text ProxyPreview;
        [SerializeField]
        private Text SylaniaProxyPreview;
        [SerializeField]
        private Text CustomPreview;
        [SerializeField]
        private TMP_InputField CustomInput;
        [SerializeField]
        private Button SelectCustomInput;

        [SerializeField]
        private MicroserviceEnvironmentsComponent microserviceEnvironments;

        private readonly Color EnvironmentSelected = new Color(0, 1, 0);
        private readonly Color EnvironmentNotSelected = new Color(1, 1, 1);

        /// <summary>
        /// Keys are the four fixed endpoint strings; ButtonFor resolves any other current endpoint
        /// to the Custom button.
        /// </summary>
        private Dictionary<string, Button> apiEnvironmentToButton;
        private ApiEnvironments apiEnvironments;

        private void Awake()
        {
            apiEnvironments = InfrastructureFactory.ApiEnvironments();

            // Order matters: the dictionary must exist before the final highlight, and the custom
            // input is prefilled after InitializeEnvironmentPreviews, which clears it.
            RelateApiEnvironmentsToButtons();
            InitializeEnvironmentPreviews();
            ToggleCustomInputControls(false);
            AddApiEnvironmentButtonListeners();
            // Default address so the tester only has to edit it; the field stays hidden until
            // Custom is pressed.
            CustomInput.text = "http://proxy.example:4000/api/sylania";

            MarkAsSelectedButtonForCurrentApiEnvironment();
        }

        private void ToggleCustomInputControls(bool active)
        {
            CustomInput.gameObject.SetActive(active);
            SelectCustomInput.gameObject.SetActive(active);
        }

        private void InitializeEnvironmentPreviews()
        {
            ProductionPreview.text = ApiEnvironments.ProductionEnvironment;
            DevelopmentPreview.text = ApiEnvironments.DevelopmentEnvironment;
            ProxyPreview.text = ApiEnvironments.DevEterProxyEnvironment;
            SylaniaProxyPreview.text = ApiEnvironments.DevSylaniaProxyEnvironment;
            CustomPreview.text = string.Empty;
            CustomInput.text = string.Empty;
        }

        private void RelateApiEnvironmentsToButtons()
        {
            // A collection initializer calls Add, which throws on a repeated key, so the four
            // endpoint constants must stay distinct.
            apiEnvironmentToButton = new Dictionary<string, Button>
            {
                { ApiEnvironments.ProductionEnvironment, Production },
                { ApiEnvironments.DevelopmentEnvironment, Development },
                { ApiEnvironments.DevEterProxyEnvironment, Proxy },
                { ApiEnvironments.DevSylaniaProxyEnvironment, SylaniaProxy }
            };
        }

        private void AddApiEnvironmentButtonListeners()
        {
            // Production and Development lock the microservice environment to match. Proxy,
            // SylaniaProxy and Custom set it to Dev but let the tester switch it.
            AddButtonListener(Production, () =>
            {
                apiEnvironments.UseCustom(ApiEnvironments.ProductionEnvironment);
                microserviceEnvironments.SetForcedProd();
            });

            AddButtonListener(Development, () =>
            {
                apiEnvironments.UseCustom(ApiEnvironments.DevelopmentEnvironment);
                microserviceEnvironments.SetForcedDev();
            });

            AddButtonListener(Proxy, () =>
            {
                apiEnvironments.UseProxy();
                microserviceEnvironments.SetTogglableDev();
            });

            AddButtonListener(SylaniaProxy, () =>
            {
                apiEnvironments.UseCustom(ApiEnvironments.DevSylaniaProxyEnvironment);
                microserviceEnvironments.SetTogglableDev();
            });

            AddButtonListener(Custom, () =>
            {
                ToggleCustomInputControls(true);
                microserviceEnvironments.SetTogglableDev();
            });

            // Not wrapped in AddButtonListener, so UseCustomEndpoint refreshes the highlight
            // itself after applying the endpoint.
            SelectCustomInput.onClick.AddListener(UseCustomEndpoint);
        }

        private void UseCustomEndpoint()
        {
            // Whitespace around the typed address is removed before it is applied and shown in the
            // Custom preview.
            string endpoint = CustomInput.text.Trim();

            apiEnvironments.UseCustom(endpoint);
            CustomPreview.text = endpoint;
            ToggleCustomInputControls(false);
            MarkAsSelectedButtonForCurrentApiEnvironment();
        }

        /// <summary>
        /// Wraps each environment action so the highlight is refreshed after it runs; for Custom
        /// this still reflects the previous endpoint, because that button only reveals the input
        /// field.
        /// </summary>
        private void AddButtonListener(Button button, Action action)
        {
            button.onClick.AddListener(() =>
            {
                action();
                MarkAsSelectedButtonForCurrentApiEnvironment();
            });
        }

        private void MarkAsSelectedButtonForCurrentApiEnvironment()
        {
            ClearApiEnvironmentButtonsSelection();
            // Example: after Production is pressed, the lookup finds Production's key and only
            // that button turns green; an endpoint absent from the dictionary turns Custom green
            // instead.
            ButtonFor(apiEnvironments.EnvironmentEndpoint()).MarkAs(EnvironmentSelected);
        }

        private void ClearApiEnvironmentButtonsSelection()
        {
            foreach (Button button in apiEnvironmentToButton.Values)
            {
                button.MarkAs(EnvironmentNotSelected);
            }
            // Custom is not a dictionary value, so it has to be reset separately.
            Custom.MarkAs(EnvironmentNotSelected);
        }

        private Button ButtonFor(string apiEnvironment)
        {
            return apiEnvironmentToButton.Lookup(apiEnvironment).OrElse(Custom);
        }
    }

    internal static class ButtonExtension
    {
        public static void MarkAs(this Button button, Color color)
        {
            // Colours the Graphic component found on the button's own GameObject.
            button.GetComponent<Graphic>().color = color;
        }
    }
}
