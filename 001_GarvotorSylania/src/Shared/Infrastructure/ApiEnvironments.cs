/*
 * Chooses which backend URL and which microservices environment the client talks to, and keeps the
 * choices in PlayerPrefs so they survive restarts. Production builds always get the production
 * values, and RC builds get staging unless an override was forced. Other builds read the stored
 * URL and environment, which default to the development proxy and Development. The forced flag is
 * loaded once in the constructor and is set, both in memory and in PlayerPrefs, by UseCustom and
 * SetMicroservicesEnvironment.
 */
using Garvotor.Sylania.Shared.Core.Service;
using UnityEngine;

namespace Garvotor.Sylania.Shared.Infrastructure
{
    public class ApiEnvironments
    {
        public const string DevelopmentEnvironment = "http://dev.backend.example/api";

        public const string ProductionEnvironment = "https://api.backend.example/api";

        public const string StagingEnvironment = "http://stg.backend.example/api";

        public const string DevEterProxyEnvironment = "http://proxy.example:4000/sylania/api";

        public const string DevSylaniaProxyEnvironment = "http://dev.backend.example:4000/sylania/api";

        public const string ProdEterProxyEnvironment = "http://proxy.example:4000/sylania-prod/api";

        public const string ProdSylaniaProxyEnvironment = "http://dev.backend.example:4000/sylania-prod/api";

        public const string StagingEterProxyEnvironment = "http://proxy.example:4000/sylania-stg/api";

        public const string StagingSylaniaProxyEnvironment = "http://dev.backend.example:4000/sylania-stg/api";

        private const string ContractTestEnvironment = "http://proxy.example:4000/sylania-contract-tests/api";

        /// <summary>
        /// Stored in PlayerPrefs as its int value, so renumbering the members would change the
        /// meaning of values already saved on devices.
        /// </summary>
        public enum ApiEnvironment
        {
            Production = 0,
            Development = 1,
            Staging =  2
        }
        
        private const string ApiEnvironmentKey = "api_environment";
        private const string MicroservicesEnvironmentKey = "microservices_environment_key";
        private const string ForcedEnvironmentKey = "rc_microservices_first_app_start";
        
        /// <summary>
        /// Cached copy of the persisted flag; changing only PlayerPrefs would not affect the
        /// choices this instance makes.
        /// </summary>
        private bool forcedEnvironment;

        public ApiEnvironments()
        {
            forcedEnvironment = PlayerPrefs.GetInt(ForcedEnvironmentKey, 0) == 1;
        }

        /// <summary>
        /// Unlike UseCustom, this method and UseProxy do not set the forced flag, so in RC builds
        /// EnvironmentEndpoint keeps returning the staging proxy.
        /// </summary>
        public void UseContractTest()
        {
            Use(ContractTestEnvironment);
        }

        public void UseProxy()
        {
            Use(DevEterProxyEnvironment);
        }

        public void UseCustom(string environmentUrl)
        {
            PlayerPrefs.SetInt(ForcedEnvironmentKey, 1);
            forcedEnvironment = true;
            Use(environmentUrl);
        }

        public string EnvironmentEndpoint()
        {
            if (ClientEnvironment.IsProd())
            {
                return ProductionEnvironment;
            }

            // This RC branch is skipped once a custom URL or environment has been forced, which
            // lets the stored URL win.
            if (!forcedEnvironment && ClientEnvironment.IsRC())
            {
                return StagingEterProxyEnvironment;
            }

            return PlayerPrefs.GetString(ApiEnvironmentKey, DevEterProxyEnvironment);
        }
        
        public void SetMicroservicesEnvironment(ApiEnvironment environment)
        {
            PlayerPrefs.SetInt(ForcedEnvironmentKey, 1);            
            forcedEnvironment = true;
            SetEnvironment(environment);
        }
        
        private static void SetEnvironment(ApiEnvironment environment)
        {
            PlayerPrefs.SetInt(MicroservicesEnvironmentKey, (int) environment);
        }

        public ApiEnvironment GetMicroservicesEnvironment()
        {
            if (ClientEnvironment.IsProd())
            {
                return ApiEnvironment.Production;
            }            
            
            if (!forcedEnvironment && ClientEnvironment.IsRC())
            {
                // This also writes Staging to PlayerPrefs, so a getter call in an RC build
                // overwrites any stored environment.
                SetEnvironment(ApiEnvironment.Staging);
                return ApiEnvironment.Staging;
            }

            // The stored int is cast without a range check; when nothing is stored, the result is
            // Development.
            return (ApiEnvironment) PlayerPrefs.GetInt(MicroservicesEnvironmentKey, (int) ApiEnvironment.Development);
        }

        public bool ShouldUseDevMicroservices()
        {
            return GetMicroservicesEnvironment() == ApiEnvironment.Development;
        }

        public void ToggleDevMicroservices(bool useDevelopment)
        {
            // false selects Production, not Staging.
            SetMicroservicesEnvironment(useDevelopment ? ApiEnvironment.Development : ApiEnvironment.Production);
        }

        private void Use(string url)
        {
           PlayerPrefs.SetString(ApiEnvironmentKey, url);
        }
    }
}
