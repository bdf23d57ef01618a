/*
 * Lets the debug menu pick the API endpoint as a server (production, staging or development)
 * combined with a proxy (none or one of two proxies), or type a custom endpoint. Awake first
 * builds two maps between the nine server/proxy pairs and their endpoint strings, then the option
 * lists, then the button callbacks, and last highlights the pair that matches the endpoint in use.
 * Each later step reads what the earlier ones built. Every server or proxy click rebuilds the pair
 * from the highlighted options, looks up its endpoint, passes it to ApiEnvironments.UseCustom and
 * shows it in the text field.
 */
using System.Collections.Generic;
using System.Linq;
using Garvotor.Collections;
using Garvotor.Sylania.Shared.Core.Factories;
using Functional.Maybe;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Utils;

namespace Garvotor.Sylania.DevelopmentTools.DebugMenu.UnityView.Components
{
    public class ApiEnvironmentsComponent : MonoBehaviour
    {
        [SerializeField] private EnvironmentOption production;
        [SerializeField] private EnvironmentOption staging;
        [SerializeField] private EnvironmentOption development;
        [SerializeField] private EnvironmentOption eterProxy;
        [SerializeField] private EnvironmentOption sylaniaProxy;
        [SerializeField] private EnvironmentOption noProxy;
        [SerializeField] private Button customizeButton;
        [SerializeField] private TMP_InputField customInput;
        [SerializeField] private MicroserviceEnvironmentsComponent microserviceEnvironments;
        
        /// <summary>
        /// Endpoint to pair, used to highlight the buttons for the current endpoint; an endpoint
        /// with no entry highlights nothing.
        /// </summary>
        private Map<string, EnvironmentConfiguration> apiEnvironmentToEnvironmentConfiguration;
        /// <summary>
        /// Pair to endpoint. Lookups work with freshly built pairs because EnvironmentConfiguration
        /// compares by its two options.
        /// </summary>
        private Map<EnvironmentConfiguration, string> environmentConfigurationToApiEnvironment;
        /// <summary>
        /// Each list acts as a radio group: selecting an option deselects only the other options in
        /// the same list.
        /// </summary>
        private List<EnvironmentOption> serverOptions;
        private List<EnvironmentOption> proxyOptions;
        private Shared.Infrastructure.ApiEnvironments apiEnvironments;

        private void Awake()
        {
            apiEnvironments = InfrastructureFactory.ApiEnvironments();
            
            RelateApiEnvironmentsToConfigurations();
            InitializeEnvironmentOptions();
            AddApiEnvironmentCallbacks();
            MarkAsSelectedButtonForCurrentApiEnvironment();
        }

        private void RelateApiEnvironmentsToConfigurations()
        {
            // All nine server/proxy combinations. Each is a new instance because WithProxy changes
            // and returns the same object.
            var prodApiConfiguration = EnvironmentConfiguration.ForServer(production).WithProxy(noProxy);
            var prodEterProxyConfiguration = EnvironmentConfiguration.ForServer(production).WithProxy(eterProxy);
            var prodSylaniaProxyConfiguration = EnvironmentConfiguration.ForServer(production).WithProxy(sylaniaProxy);
            var devApiConfiguration = EnvironmentConfiguration.ForServer(development).WithProxy(noProxy);
            var devEterProxyConfiguration = EnvironmentConfiguration.ForServer(development).WithProxy(eterProxy);
            var devSylaniaProxyConfiguration = EnvironmentConfiguration.ForServer(development).WithProxy(sylaniaProxy);
            var stagingApiConfiguration = EnvironmentConfiguration.ForServer(staging).WithProxy(noProxy);
            var stagingEterProxyConfiguration = EnvironmentConfiguration.ForServer(staging).WithProxy(eterProxy);
            var stagingSylaniaProxyConfiguration = EnvironmentConfiguration.ForServer(staging).WithProxy(sylaniaProxy);

            apiEnvironmentToEnvironmentConfiguration = Map.Empty<string, EnvironmentConfiguration>();
            environmentConfigurationToApiEnvironment = Map.Empty<EnvironmentConfiguration, string>();
            RelateEnvironmentToConfiguration(Shared.Infrastructure.ApiEnvironments.ProductionEnvironment, prodApiConfiguration);
            RelateEnvironmentToConfiguration(Shared.Infrastructure.ApiEnvironments.ProdEterProxyEnvironment, prodEterProxyConfiguration);
            RelateEnvironmentToConfiguration(Shared.Infrastructure.ApiEnvironments.ProdSylaniaProxyEnvironment, prodSylaniaProxyConfiguration);
            RelateEnvironmentToConfiguration(Shared.Infrastructure.ApiEnvironments.DevelopmentEnvironment, devApiConfiguration);
            RelateEnvironmentToConfiguration(Shared.Infrastructure.ApiEnvironments.DevEterProxyEnvironment, devEterProxyConfiguration);
            RelateEnvironmentToConfiguration(Shared.Infrastructure.ApiEnvironments.DevSylaniaProxyEnvironment, devSylaniaProxyConfiguration);
            RelateEnvironmentToConfiguration(Shared.Infrastructure.ApiEnvironments.StagingEnvironment, stagingApiConfiguration);
            RelateEnvironmentToConfiguration(Shared.Infrastructure.ApiEnvironments.StagingEterProxyEnvironment, stagingEterProxyConfiguration);
            RelateEnvironmentToConfiguration(Shared.Infrastructure.ApiEnvironments.StagingSylaniaProxyEnvironment, stagingSylaniaProxyConfiguration);
        }

        private void RelateEnvironmentToConfiguration(string environmentUrl, EnvironmentConfiguration environmentConfiguration)
        {
            // Indexer assignment overwrites, so if two endpoint constants were the same string,
            // the later configuration would win in this map.
            apiEnvironmentToEnvironmentConfiguration[environmentUrl] = environmentConfiguration;
            environmentConfigurationToApiEnvironment[environmentConfiguration] = environmentUrl;
        }

        private void InitializeEnvironmentOptions()
        {
            serverOptions = new List<EnvironmentOption>
            {
                production,
                staging,
                development
            };
            
            proxyOptions = new List<EnvironmentOption>
            {
                noProxy,
                eterProxy,
                sylaniaProxy
            };
            
            // Cleared here; MarkAsSelectedButtonForCurrentApiEnvironment later fills it with the
            // active endpoint.
            customInput.text = string.Empty;
        }

        private void AddApiEnvironmentCallbacks()
        {
            // Only the server buttons also force a microservice environment; proxy buttons just
            // change the proxy half of the pair.
            production.SetButtonCallback(() =>
            {
                SelectServerOption(production);
                microserviceEnvironments.SetForcedProd();
            });
            
            development.SetButtonCallback(() =>
            {
                SelectServerOption(development);
                microserviceEnvironments.SetForcedDev();
            });
            
            staging.SetButtonCallback(() =>
            {
                SelectServerOption(staging);
                microserviceEnvironments.SetForcedStaging();
            });
            
            eterProxy.SetButtonCallback(() => SelectProxyOption(eterProxy));
            sylaniaProxy.SetButtonCallback(() => SelectProxyOption(sylaniaProxy));
            noProxy.SetButtonCallback(() => SelectProxyOption(noProxy));

            // The custom endpoint bypasses the maps. All highlights are cleared, the typed text is
            // used as is, even when empty, and the microservice environment is made togglable
            // instead of forced.
            customizeButton.onClick.AddListener(() =>
            {
                ClearApiEnvironmentButtonsSelection();
                
                apiEnvironments.UseCustom(customInput.text);
                microserviceEnvironments.EnableTogglableEnvironment();
            });
        }

        private void SelectServerOption(EnvironmentOption selectedOption)
        {
            serverOptions.ForEach(option => option.Deselect());
            selectedOption.Select();
            SetSelectedApiEnvironment();
        }

        private void SelectProxyOption(EnvironmentOption selectedOption)
        {
            proxyOptions.ForEach(option => option.Deselect());
            selectedOption.Select();
            SetSelectedApiEnvironment();
        }

        private void SetSelectedApiEnvironment()
        {
            // A group with no highlighted option, as after Customize, falls back to its first
            // entry: production and no proxy. For example, clicking eterProxy after Customize
            // yields production with eterProxy, so ProdEterProxyEnvironment is used.
            var selectedServerOption = serverOptions.Where(option => option.IsSelected()).FirstMaybe().OrElse(serverOptions.First());
            var selectedProxyOption = proxyOptions.Where(option => option.IsSelected()).FirstMaybe().OrElse(proxyOptions.First());
            // A pair with no entry falls back to DevelopmentEnvironment.
            var apiEnvironment = environmentConfigurationToApiEnvironment.Get(EnvironmentConfiguration.ForServer(selectedServerOption).WithProxy(selectedProxyOption)).OrElse(Shared.Infrastructure.ApiEnvironments.DevelopmentEnvironment);

            customInput.text = apiEnvironment;
            apiEnvironments.UseCustom(apiEnvironment);
        }

        private void MarkAsSelectedButtonForCurrentApiEnvironment()
        {
            ClearApiEnvironmentButtonsSelection();

            // Selects both options of the matching pair. For an endpoint outside the nine pairs
            // nothing is highlighted, but the text field still shows the endpoint.
            ConfigurationFor(apiEnvironments.EnvironmentEndpoint()).Do(it => it.Select());

            customInput.text = apiEnvironments.EnvironmentEndpoint();
        }

        private void ClearApiEnvironmentButtonsSelection()
        {
            // Union keeps one of each equal element; the two lists hold different options, so all
            // six are deselected.
            serverOptions.Union(proxyOptions).ToList().ForEach(option => option.Deselect());
        }
        
        private Maybe<EnvironmentConfiguration> ConfigurationFor(string apiEnvironment)
        {
            return apiEnvironmentToEnvironmentConfiguration.Get(apiEnvironment);
        }
    }

    /// <summary>
    /// A server/proxy pair used as a map key. Equality compares both options and the hash sums
    /// their two hashes, so equal pairs always hash alike. WithProxy mutates and returns this
    /// instance, so each pair needs its own ForServer call.
    /// </summary>
    public class EnvironmentConfiguration
    {
        private EnvironmentOption serverOption;
        private EnvironmentOption proxyOption;

        public static EnvironmentConfiguration ForServer(EnvironmentOption aServerOption)
        {
            return new EnvironmentConfiguration { serverOption = aServerOption };
        }

        public EnvironmentConfiguration WithProxy(EnvironmentOption aProxyOption)
        {
            proxyOption = aProxyOption;
            return this;
        }

        /// <summary>
        /// Highlights both halves of the pair; callers clear the other highlights first.
        /// </summary>
        public void Select()
        {
            serverOption.Select();
            proxyOption.Select();
        }

        public override bool Equals(object other)
        {
            var otherConfiguration = other as EnvironmentConfiguration;
            
            if (otherConfiguration == null)
            {
                return false;
            }

            return serverOption == otherConfiguration.serverOption && proxyOption == otherConfiguration.proxyOption;
        }

        public override int GetHashCode()
        {
            return serverOption.GetHashCode() + proxyOption.GetHashCode();
        }
    }
}
