/*
 * Builds the one Firebase Remote Config service that serves both feature toggles and config
 * values, with defaults taken from the toggle and config default tables. Both public accessors go
 * through the same private builder. The builder caches the instance in a static field, so only the
 * first call's defaults, cache expiration and developer-mode flag take effect. Later calls still
 * rebuild the default dictionaries but discard them.
 */
using System.Collections.Generic;
using System.Linq;
using Garvotor.Sylania.Shared.Core.Service;
using Garvotor.Sylania.Shared.Infrastructure;

namespace Garvotor.Sylania.Shared.Core.Factories {
    public static class FirebaseFeatureFactory {
        private static FirebaseFeatureService _firebaseFeatureService;
        
        public static FeatureToggleService FeatureToggleService() {
            return CreateFirebaseFeatureToggleService();
        }
        
        /// <summary>
        /// Returns the same object as FeatureToggleService, since that class implements both
        /// interfaces.
        /// </summary>
        public static FeatureConfigService FeatureConfigService() {
            return CreateFirebaseFeatureToggleService();
        }

        private static FirebaseFeatureService CreateFirebaseFeatureToggleService() {
            var togglesDefaultConfiguration = FeatureToggleDefaultConfiguration();
            IDictionary<string, object> configDefaultConfiguration = FeatureConfigDefaultConfiguration();
            // Union compares whole key/value pairs. A key present in both tables with equal values
            // is kept once, but the same key with different values makes ToDictionary throw an
            // ArgumentException.
            var defaultConfiguration = configDefaultConfiguration
                .Union(togglesDefaultConfiguration)
                .ToDictionary(k => k.Key, v => v.Value);
            var cacheExpiration = CacheExpiration();
            var developmentMode = ClientEnviroment.IsDev();

            // The service is created on the first call and reused afterwards; the values built
            // above are used only while the field is still null.
            return _firebaseFeatureService ?? (_firebaseFeatureService = new FirebaseFeatureService(defaultConfiguration, cacheExpiration, developmentMode));
        }

        /// <summary>
        /// Lists the toggle keys only; config keys are not included.
        /// </summary>
        public static List<string> GetTogglesKeys() {
            return FeatureToggleDefaultConfiguration().Keys.ToList();
        }

        private static System.TimeSpan CacheExpiration() {
            // IsDev returns false, so this gives 15 minutes; a dev result would give 1.
            return System.TimeSpan.FromMinutes(ClientEnviroment.IsDev() ? 1 : 15);
        }

        private static IDictionary<string, object> FeatureConfigDefaultConfiguration() {
            // Each entry carries a Dev and a Prod value. The one for the current environment is
            // boxed to object so that both tables fit the same dictionary type.
            return FeatureConfigDefaults
                .Get()
                .ToDictionary(kv => kv.Key, kv => (object) (ClientEnviroment.IsDev() ? kv.Value.Dev : kv.Value.Prod));
        }

        private static Dictionary<string, object> FeatureToggleDefaultConfiguration()
        {
            return FeatureToggleDefaults
                .Get()
                .ToDictionary(kv => kv.Key, kv => (object) (ClientEnviroment.IsDev() ? kv.Value.Dev : kv.Value.Prod));
        }
    }
}
