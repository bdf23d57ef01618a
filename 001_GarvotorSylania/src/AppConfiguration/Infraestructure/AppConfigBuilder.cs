/*
 * Collects AppConfig entries, each a key with a string value, into a list. WithConfig picks
 * between a dev value and a production value by client environment, while WithToggle stores a
 * feature toggle's key and fallback value. The nested toggle classes check key names: remote
 * toggles must not carry the WIP prefix and in-progress toggles must. In-progress toggles always
 * fall back to false.
 */
using Garvotor.Sylania.AppConfiguration.Model;
using Garvotor.Sylania.Shared.Core.Service;
using System;
using System.Collections.Generic;

namespace Garvotor.Sylania.AppConfiguration.Infraestructure
{
    public class AppConfigBuilder
    {
        private readonly List<AppConfig> values = new List<AppConfig>();

        public AppConfigBuilder WithConfig(string key, object snapshot, object prod)
        {
            // Dev and editor builds take the snapshot value, and every other environment takes
            // prod. Example: WithConfig("k", 5, 10) in the editor stores "5".
            bool snapshotIntegrationEnabled = ClientEnvironment.IsDev() || ClientEnvironment.IsEditor();
            
            object value = snapshotIntegrationEnabled ?  snapshot : prod;
            
            values.Add(new AppConfig(key, value.ToString()));

            return this;
        }
        
        public AppConfigBuilder WithToggle(FeatureToggle featureToggle)
        {
            values.Add(new AppConfig(featureToggle.getKey(), featureToggle.getFallbackValue()));
            return this;
        }

        /// <summary>
        /// Returns the builder's own list rather than a copy, so later calls on the same builder
        /// also change it.
        /// </summary>
        public List<AppConfig> Build()
        {
            return values;
        }

        internal class RemoteFeatureToggle : FeatureToggle
        {
            private readonly string key;
            private readonly bool fallbackValue;

            /// <summary>
            /// Throws ArgumentException for a key that starts with "WIP_".
            /// </summary>
            public RemoteFeatureToggle(string key, bool fallbackValue)
            {
                if (!ShouldNotBeInProgress(key))
                {
                    throw new ArgumentException("The key value [ "+ key +" ] is not valid. Should not starts with WIP prefix.");
                }

                this.key = key;
                this.fallbackValue = fallbackValue;
            }
            
            private bool ShouldNotBeInProgress(string key)
            {
                return !key.StartsWith(AppConfig.WIP);
            }

            public string getKey()
            {
                return key;
            }

            public string getFallbackValue()
            {
                // bool.ToString gives "True" or "False", which AppConfig.GetBoolean parses back.
                return fallbackValue.ToString();
            }
        }

        internal class InProgressFeatureToggle : FeatureToggle
        {
            private readonly string key;

            /// <summary>
            /// Throws ArgumentException unless the key starts with "WIP_".
            /// </summary>
            public InProgressFeatureToggle(string key)
            {
                if (!ShouldBeInProgress(key))
                {
                    throw new ArgumentException("The key value [ "+ key +" ] is not valid. Should start with WIP prefix.");
                }
                
                this.key = key;
            }
            
            public string getKey()
            {
                return key;
            }

            public string getFallbackValue()
            {
                return false.ToString();
            }

            public bool ShouldBeInProgress(string key)
            {
                return key.StartsWith(AppConfig.WIP);
            }
        }
        
        public interface FeatureToggle
        {
            string getKey();
            string getFallbackValue();
        }
    }
}
