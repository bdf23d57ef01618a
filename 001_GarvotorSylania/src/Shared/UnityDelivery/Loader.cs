/*
 * Runs the startup loading screen. A coroutine does the setup steps in order: it applies the sound
 * setting, initializes the translator, starts rotating loading messages, plays the localized logo
 * animation and registers for push notifications, while moving the slider through its first phase.
 * It then refreshes the app config and loads the "Main" scene additively. Per-frame scene-load
 * progress drives the second phase. Context.OnStartProgress drives the third phase and stops the
 * second. Context.OnLoadFinish tears down the loader's children. The subscriptions are kept in the
 * shared tasks disposer, which that teardown disposes.
 */
using System;
using Garvotor.Sylania.Authentication.Core;
using Garvotor.Sylania.Authentication.Core.Domain;
using Garvotor.Sylania.AppConfiguration.Service;
using Garvotor.Sylania.AppConfiguration.Infraestructure;
using Garvotor.Sylania.Shared.Core.Factories;
using Garvotor.Sylania.Utils;
using Garvotor.Utilities.Rx;
using Garvotor.Translation;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Garvotor.Sylania.Notifications.Core;
namespace Garvotor.Sylania.Shared.UnityDelivery
{
    public class Loader : MonoBehaviour
    {

        [SerializeField] private GameObject logoEn;
        [SerializeField] private GameObject logoEs;
        [SerializeField] private GameObject logoPt;
        [SerializeField] private Animator logoAnimator;
        [SerializeField] private Slider loadingSlider;
        [SerializeField] private Garvotor.UnityTranslationClient.ParameterizedLocalizedTextMeshPro loadingText;
        /// <summary>
        /// The three phase lengths add up to exactly 1.0 (0.1587 + 0.3776 + 0.4637), so a full
        /// third phase puts the slider at 1.0.
        /// </summary>
        private const float FirstPhaseLength = 0.1587f;
        private const float SecondPhaseLength = 0.3776f;
        private const float ThirdPhaseLength = 0.4637f;
        /// <summary>
        /// Seconds between changes of the loading message.
        /// </summary>
        private const float RandomMessageDuration = 3.5f;
        /// <summary>
        /// Holds the message timer and the second-phase subscription, and is disposed in
        /// DestroyLoaderScene.
        /// </summary>
        private readonly Disposer tasks = Disposer.Create();
        /// <summary>
        /// Kept separately from tasks so that the third phase can stop the per-frame second-phase
        /// updates on its own.
        /// </summary>
        private IDisposable secondPhaseSubscription;

        /// <summary>
        /// The Context handlers are subscribed before the Start coroutine begins, so progress and
        /// finish events raised during loading are not missed.
        /// </summary>
        private void Awake()
        {
            Context.OnLoadFinish += DestroyLoaderScene;
            Context.OnStartProgress += UpdateLoadingBarThirdPhase;
        }

        /// <summary>
        /// Unity runs this Start as a coroutine. Each yielded WaitForEndOfFrame lets the slider
        /// redraw between steps: 0, 0.25, 0.5, 0.75 and 1 of the first phase map to 0 up to 0.1587.
        /// </summary>
        private IEnumerator Start()
        {
            yield return UpdateLoadingBarFirstPhase(0.0f);
            TimeLogger.StartWatch("Loader");
            ApplySoundSetting();
            yield return UpdateLoadingBarFirstPhase(0.25f);
            InitializeTranslator();
            yield return UpdateLoadingBarFirstPhase(0.5f);
            SetupRandomMessages();
            // Blocks the coroutine until the logo animation has played through once.
            yield return ShowLocalizedLogo();
            yield return UpdateLoadingBarFirstPhase(0.75f);
            RegisterDeviceForPushNotifications();
            yield return UpdateLoadingBarFirstPhase(1.0f);
            // The Main scene starts loading only after the config refresh emits a value.
            RefreshAppConfig().Subscribe(_ =>
            {
                TimeLogger.StopWatch("Loader", true);
                TimeLogger.StartWatch("Main Scene");
                // The load is additive, so the loader scene stays loaded; its children are removed
                // later in DestroyLoaderScene.
                var asyncOperation = SceneManager.LoadSceneAsync("Main", LoadSceneMode.Additive);
                UpdateLoadingBarSecondPhase(asyncOperation);
            });
            
        }

        private static void InitializeTranslator()
        {
            TimeLogger.StartWatch("InitializeTranslator");
            Core.Factories.InfrastructureFactory.InitializeTranslator();
            TimeLogger.StopWatch("InitializeTranslator");
        }

        /// <summary>
        /// Scales a step fraction into the first phase, for example 0.75 * 0.1587 = 0.119025. It
        /// returns the wait so that Start can yield it.
        /// </summary>
        private YieldInstruction UpdateLoadingBarFirstPhase(float progressFrom0To1)
        {
            loadingSlider.value = progressFrom0To1 * FirstPhaseLength;
            return new WaitForEndOfFrame();
        }

        private void UpdateLoadingBarSecondPhase(AsyncOperation operation)
        {
            // Runs every frame until the load is done or the slider has been destroyed (Unity's
            // null check). Load progress 0.5 gives 0.1587 + 0.5 * 0.3776 = 0.3475.
            secondPhaseSubscription = Observable.EveryUpdate()
                .TakeWhile(_ => !operation.isDone && loadingSlider != null)
                .Subscribe(_ => { loadingSlider.value = FirstPhaseLength + (operation.progress * SecondPhaseLength); });
            tasks.Add(secondPhaseSubscription);
        }

        /// <summary>
        /// Disposing the second-phase subscription first stops per-frame writes from overwriting
        /// this value. Progress 0.5 gives 0.5363 + 0.5 * 0.4637 = 0.77815.
        /// </summary>
        private void UpdateLoadingBarThirdPhase(float progressFrom0To1)
        {
            secondPhaseSubscription?.Dispose();
            loadingSlider.value = FirstPhaseLength + SecondPhaseLength + (progressFrom0To1 * ThirdPhaseLength);
        }
        
        /// <summary>
        /// Waits two frames before disposing the timers and destroying the children of this object.
        /// The object itself is not destroyed. Unused assets are then unloaded.
        /// </summary>
        private void DestroyLoaderScene()
        {
            Observable.TimerFrame(2).Subscribe(_ =>
            {
                tasks.Dispose();
                foreach( Transform child in transform ) {
                    Destroy(child.gameObject);
                }
                Resources.UnloadUnusedAssets();
            });
        }
        
        private void RegisterDeviceForPushNotifications()
        {
            TimeLogger.StartWatch("RegisterDeviceForPushNotifications");
            PushNotifications pushNotifications = InfrastructureFactory.PushNotifications();
            AuthenticationGateway authenticationGateway = InfrastructureFactory.AuthenticationGateway();
            PlayerDetails playerDetails = InfrastructureFactory.PlayerDetails();
            // The player-id filter runs when registration data arrives, so devices register only
            // for a player whose id is present at that moment.
            pushNotifications.Register().Where(_ => playerDetails.GetId().HasValue).Subscribe(registrationData =>
            {
                authenticationGateway.RegisterDevice(registrationData).Subscribe();
            });
            TimeLogger.StopWatch("RegisterDeviceForPushNotifications");
        }
        
        private IObservable<Unit> RefreshAppConfig()
        {
            TimeLogger.StartWatch("RefreshAppConfig");
            AppConfigService appConfigService = AppConfigServiceFactory.AppConfigService();
            // The stopwatch stops inside Do, so it measures until the refresh first emits.
            return appConfigService.Refresh().Do(_ => TimeLogger.StopWatch("RefreshAppConfig"));
        }

        private static void ApplySoundSetting()
        {
            TimeLogger.StartWatch("ApplySoundSetting");
            bool soundEnabled = InfrastructureFactory.SettingsRepository().Get(Garvotor.Sylania.PlayerSettings.Core.ToggleProperty.Sound);
            // The setting mutes or unmutes all audio at once through the global listener volume:
            // on gives 1, off gives 0.
            AudioListener.volume = soundEnabled ? 1.0f : 0.0f;
            TimeLogger.StopWatch("ApplySoundSetting");
        }

        /// <summary>
        /// The codes "es" and "pt" get their own logos; any other code falls back to the English
        /// logo. The wait ends once normalizedTime on layer 0 reaches 1, which is one full pass of
        /// the current state.
        /// </summary>
        private CustomYieldInstruction ShowLocalizedLogo()
        {
            var languageCode = InfrastructureFactory.ApplicationLanguage().GetLanguageCodeForTranslator();
            if (languageCode == "es")
            {
                logoEs.SetActive(true);
            }
            else if (languageCode == "pt")
            {
                logoPt.SetActive(true);
            }
            else
            {
                logoEn.SetActive(true);
            }

            logoAnimator.enabled = true;
            return new WaitUntil(() => logoAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >=  1f);
        }
        
        private void SetupRandomMessages()
        {
            TimeLogger.StartWatch("SetupRandomMessage");
            // The zero initial delay shows a message at once, and a new one follows every 3.5
            // seconds until tasks is disposed.
            tasks.Add(Observable.Timer(TimeSpan.FromSeconds(0f), TimeSpan.FromSeconds(RandomMessageDuration)).Subscribe(_ =>
            {
                UpdateRandomMessage();
            }));
            TimeLogger.StopWatch("SetupRandomMessage");
        }
        private void UpdateRandomMessage()
        {
            var key = LoadingMessage.GetRandomMessageKey();
            loadingText.RefreshByPositionWithKey(key);
        }
    }

    /// <summary>
    /// Static state shuffled once and then cycled round-robin. The position persists across Loader
    /// instances for the life of the app domain.
    /// </summary>
    static class LoadingMessage
    {
        static int index;
        static readonly List<string> messages;

        static LoadingMessage()
        {
            messages = new List<string>
            {
                { "TID_loading_message_1" },
                { "TID_loading_message_2" },
                { "TID_loading_message_3" },
                { "TID_loading_message_4" },
                { "TID_loading_message_5" },
                { "TID_loading_message_7" }
            };
            // Ordering by fresh Guid keys shuffles the list randomly, once, in the static
            // constructor.
            messages = messages.OrderBy(a => Guid.NewGuid()).ToList();
        }

        /// <summary>
        /// Returns the keys in shuffled order and wraps around; with these six keys, the seventh
        /// call returns the first key again.
        /// </summary>
        public static string GetRandomMessageKey()
        {
            var message = messages.ElementAt(index);
            index++;
            if(index >= messages.Count) index = 0;
            return message;
        }
    }
}
