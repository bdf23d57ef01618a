/*
 * Reads boolean feature toggles and string config values from Firebase Remote Config. The
 * constructor installs local defaults and the developer-mode setting. Refresh wraps a
 * fetch-then-activate cycle in an observable: subscribing starts a fetch, and the task
 * continuation reports through an emitter stored in a field. IsEnabled and GetConfig return
 * whatever values are active, which are the defaults until an activation succeeds.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Garvotor.Sylania.Shared.Core.Service;
using Firebase.RemoteConfig;
using UniRx;

namespace Garvotor.Sylania.Shared.Infrastructure {
    public class FirebaseFeatureService : FeatureToggleService, FeatureConfigService {
        private readonly TimeSpan cacheExpiration;
        /// <summary>
        /// Holds the emitter of the most recent Refresh subscriber. A later subscription replaces
        /// it, and FetchComplete reports only to that one.
        /// </summary>
        private IObserver<bool> activateFetchedEmitter;

        public FirebaseFeatureService(IDictionary<string, object> defaultConfiguration, TimeSpan cacheExpiration, bool developmentMode) {
            this.cacheExpiration = cacheExpiration;
            FirebaseRemoteConfig.SetDefaults(defaultConfiguration);
            SetDevelopmentMode(developmentMode);
        }

        private void SetDevelopmentMode(bool developmentMode) {
            ConfigSettings configSettings = new ConfigSettings {
                IsDeveloperMode = developmentMode
            };
            FirebaseRemoteConfig.Settings = configSettings;
        }

        public IObservable<bool> Refresh() {
            return Observable.Create<bool>(emitter => {
                activateFetchedEmitter = emitter;
                // cacheExpiration tells Remote Config how old cached values may be before a
                // network fetch is made.
                var fechTask = FirebaseRemoteConfig.FetchAsync(cacheExpiration);
                fechTask.ContinueWith(FetchComplete);
                // Returns an empty disposable, so unsubscribing does not cancel the fetch or its
                // continuation.
                return Disposable.Empty;
            });
        }
        
        public bool IsEnabled(string featureName) {
            ConfigValue value = FirebaseRemoteConfig.GetValue(featureName);
            var isEnabled = ParseConfigValue(value);
            return isEnabled;
        }

        public string GetConfig(string featureName) {
            ConfigValue value = FirebaseRemoteConfig.GetValue(featureName);
            return value.StringValue;
        }
        
        /// <summary>
        /// An empty string gives false. Otherwise bool.TryParse accepts only true/false text
        /// (case-insensitive), so "1" or "yes" also give false.
        /// </summary>
        private bool ParseConfigValue(ConfigValue configValue) {
            bool result = false;
            if (configValue.StringValue.Length > 0) {
                bool.TryParse(configValue.StringValue, out result);
            }

            return result;
        }

        private void FetchComplete(Task fetchTask) {
            ConfigInfo info = FirebaseRemoteConfig.Info;
            // Success is judged from the last fetch status, not from the task. On success the
            // stream emits ActivateFetched's result (whether fetched values were activated) and
            // completes; any other status ends the stream with an error.
            if (info.LastFetchStatus == LastFetchStatus.Success) {
                activateFetchedEmitter.OnNext(FirebaseRemoteConfig.ActivateFetched());
                activateFetchedEmitter.OnCompleted();
            } else {
                activateFetchedEmitter.OnError(new Exception("Fetch failed for unknown reason."));
            }
        }
    }
}
