/*
 * Loads configuration from Firebase Remote Config and falls back to the file-based values. The
 * constructor registers the file values as Remote Config defaults and sets developer mode from the
 * client environment. FetchConfiguration wraps the asynchronous fetch in an observable that emits
 * one bool from the completion callback. On success, each key known to the file repository is read
 * from Remote Config. Otherwise the file list is returned unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvotor.Sylania.AppConfiguration.Infraestructure;
using Garvotor.Sylania.AppConfiguration.Model;
using Garvotor.Sylania.AppConfiguration.Repository;
using Garvotor.Sylania.Shared.Core.Service;
using Firebase.RemoteConfig;
using UniRx;

namespace Garvotor.Sylania.AppConfiguration.Service 
{
    public class AppConfigFetcherFromFirebase : AppConfigFetcher 
    {
        private IObserver<bool> activateFetchedEmitter;

        public AppConfigFetcherFromFirebase() 
        {
            SetDefaults();
            SetDevelopmentMode();
        }

        public IObservable<List<AppConfig>> FetchConfiguration() 
        {
            return RemoteFetch().Select(GetConfiguration());
        }

        private Func<bool, List<AppConfig>> GetConfiguration()
        {
            return (sucess) => sucess ? GetRemoteConfiguration() : GetLocalConfiguration();
        }

        public List<AppConfig> GetRemoteConfiguration()
        {
            return AppConfigInFileRepository.GetAllKeys().Select(ToRemoteAppConfig).ToList();
        }

        private List<AppConfig> GetLocalConfiguration()
        {
            return AppConfigInFileRepository.GetAll();
        }

        /// <summary>
        /// The value is always read as a string, whatever its type is in Remote Config.
        /// </summary>
        private static AppConfig ToRemoteAppConfig(string key) => new AppConfig(key, FirebaseRemoteConfig.GetValue(key).StringValue);

        private static TimeSpan CacheExpiration() {
            // Cached fetch results expire after 1 minute in dev and after 15 minutes otherwise.
            return TimeSpan.FromMinutes(ClientEnvironment.IsDev() ? 1 : 15);
        }

        private IObservable<bool> RemoteFetch()
        {
            return Observable.Create<bool>((emitter) => {
                // The emitter is kept in a shared field, so a second subscription made before
                // completion takes over the result and the first never receives a value.
                activateFetchedEmitter = emitter;

                var callback = FirebaseRemoteConfig.FetchAsync(CacheExpiration());
                // ContinueWith runs OnFetchComplete whether the fetch succeeded or failed, and the
                // callback may run on another thread.
                callback.ContinueWith(OnFetchComplete);

                // Unsubscribing does not cancel the fetch or stop the callback.
                return Disposable.Empty;
            });
        }

        private void OnFetchComplete(System.Threading.Tasks.Task fetchTask) 
        {
            // The status is read before activation, and ActivateFetched runs even after a failed
            // fetch.
            var success = (FirebaseRemoteConfig.Info.LastFetchStatus == LastFetchStatus.Success);
            FirebaseRemoteConfig.ActivateFetched();

            activateFetchedEmitter.OnNext(success);
            activateFetchedEmitter.OnCompleted();
        }

        private static void SetDefaults() {
            // ToDictionary throws if the file holds the same key twice.
            var defaults = AppConfigInFileRepository.GetAll().ToDictionary(
                config => config.GetKey(),
                config => {
                     return (object) config.GetString();
                });

            FirebaseRemoteConfig.SetDefaults(defaults);
        }

        private static void SetDevelopmentMode() {
            var fetchConfiguration = new ConfigSettings
            {
                IsDeveloperMode = ClientEnvironment.IsDev()
            };

            FirebaseRemoteConfig.Settings = fetchConfiguration;
        }
    }
}
