/*
 * Unity side of the battle screen. Awake gives the four player slots a translator, registers the
 * view with the presenter provider, and caches the navigator, gateway and Elo feature flags.
 * Navigation reaches the view through Show, which activates the object and applies a bundle; the
 * bundle calls one Prepare method, and each Prepare method only raises an event for its
 * subscribers. The remaining members are commands on the view: animator triggers that return
 * observables tied to state-machine callbacks, player panels filled from BattleProgress,
 * translated flying messages, and calls to the battle navigator or the shared gateway.
 */
using System;
using Garvotor.Sylania.BattleMode.Core.Domain;
using Garvotor.Sylania.BattleMode.Infraestructure.Provider;
using Garvotor.Sylania.BattleMode.Presentation;
using Garvotor.Sylania.BattleMode.Presentation.Navigators;
using Garvotor.Sylania.BattleMode.Presentation.Widget;
using Garvotor.Sylania.BattleMode.UnityDelivery.BattleContent;
using Garvotor.Sylania.BattleMode.UnityDelivery.Widget;
using Garvotor.Sylania.Shared.Core.Domain;
using Garvotor.Sylania.Shared.Presentation;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using Garvotor.Sylania.Shared.Presentation.Widgets;
using Garvotor.Sylania.Shared.UnityDelivery.Widgets;
using Garvotor.Sylania.Tutorial.UnityDelivery.Views;
using Garvotor.Sylania.Utils;
using Garvotor.Translation;
using Garvotor.Utilities.Rx;
using Functional.Maybe;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using Observable = UniRx.Observable;

namespace Garvotor.Sylania.BattleMode.UnityDelivery
{
    public class UnityBattleModeView : MonoBehaviour, BattleModeView, BackAble, Hideable, Showable<UnityBattleModeView>
    {
        /// <summary>
        /// Slots by role, as ShowPlayersInfo uses them: player1 is the local player, player2 the
        /// partner, player3 the first opponent and player4 the second opponent.
        /// </summary>
        [SerializeField] private BattlePlayerWidget player1;
        [SerializeField] private BattlePlayerWidget player2;
        [SerializeField] private BattlePlayerWidget player3;
        [SerializeField] private BattlePlayerWidget player4;
        [SerializeField] private UnityEngine.UI.Button closeButton;
        [SerializeField] private Animator mainAnimator;
        [SerializeField] private UnityGameSettingsWidget gameSettingsWidget;
        [SerializeField] private UnityBattleContentWidget unityBattleContentWidget;
        [SerializeField] private UnityLobbyWidget unityLobbyWidget;
        [SerializeField] private UnityBattleTimerWidget unityBattleTimerWidget;
        [SerializeField] private FlyingMessage flyingMessage;
        [SerializeField] private FlyingPhrases flyingPhrases;

        private Translator translator;

        /// <summary>
        /// Each event starts with an empty handler, so raising it with no subscriber does not
        /// throw.
        /// </summary>
        public event Action OnBackButtonClicked = () => { };
        public event Action OnRulesPopupClose = () => { };
        public event Action LobbyOpened = () => { };
        public event Action ViewClosed = () => { };
        public event Action<BattleGame> GameResumed = a => { };
        public event Action<BattleGame, Category, int> QuestionGuessed = (a, b, c) => { };

        /// <summary>
        /// Both flags are read once in Awake. showElo controls the local player's and partner's
        /// ratings; showOpponentElo controls both opponents' ratings.
        /// </summary>
        private bool showElo;
        private bool showOpponentElo;
        private readonly Disposer subscriptions = Disposer.Create();
        private BattleNavigator navigator;
        private BattleModeNavigatorGateway navigatorGateway;

        /// <summary>
        /// Unity runs Awake on first activation, so the first Show triggers it before the bundle is
        /// applied; the navigator, gateway, flags and translator are therefore set before any
        /// Prepare or navigation call uses them.
        /// </summary>
        private void Awake()
        {
            // Must come before the player Setup calls and before any flying message, since all of
            // them use this translator.
            translator = BattleModeConfigurationProvider.ProvideTranslator();
            player1.Setup(translator);
            player2.Setup(translator);
            player3.Setup(translator);
            player4.Setup(translator);

            // The cast fixes which interface the presenter receives this view as, since the class
            // implements several.
            BattleModePresenterProvider.For((BattleModeView) this);
            // The provider returns a Maybe; Do runs only when a tutorial view is present.
            BattleModeConfigurationProvider.ProvideTutorialView().Do(view => view.SetView(this));
            // The lambda raises OnBackButtonClicked at click time, so handlers added after Awake
            // still run.
            closeButton.onClick.AddListener(() => OnBackButtonClicked());

            navigator = BattleModeServiceProvider.ProvideBattleNavigator();
            navigatorGateway = BattleModeConfigurationProvider.ProvideNavigatorGateway();

            showElo = BattleModeConfigurationProvider.ProvideFeatureChecker().IsEloRatingEnabled();
            showOpponentElo = BattleModeConfigurationProvider.ProvideFeatureChecker().IsEloRatingForOpponentEnabled();
        }

        /// <summary>
        /// The object is activated before the bundle is applied, so Awake and OnEnable have already
        /// run when the bundle's Prepare call raises its event. The returned observable emits one
        /// unit immediately because showing needs no waiting.
        /// </summary>
        public IObservable<Unit> Show(ViewBundle<UnityBattleModeView> viewBundle)
        {
            gameObject.SetActive(true);
            viewBundle.Apply(this);

            return Observable.ReturnUnit();
        }

        /// <summary>
        /// Runs on every deactivation, including the one in Hide, so hiding the view also raises
        /// ViewClosed.
        /// </summary>
        private void OnDisable()
        {
            ViewClosed();
        }

        /// <summary>
        /// Emits once, on the first state update in which the animator's
        /// ObservableStateMachineTrigger reports normalizedTime of 1 or more, meaning one full play
        /// of the state. It then completes. The animator controller must carry that behaviour,
        /// because GetBehaviour looks it up.
        /// </summary>
        public virtual IObservable<Unit> ShowLobby()
        {
            mainAnimator.SetTrigger("ShowLobby");
            return mainAnimator.GetBehaviour<ObservableStateMachineTrigger>()
                .OnStateUpdateAsObservable()
                .First(info => info.StateInfo.normalizedTime >= 1)
                .AsUnitObservable();
        }

        public virtual void ShowIdle()
        {
            mainAnimator.SetTrigger("BattleIdle");
        }

        /// <summary>
        /// Emits each time a state named BattleModeScreenBattle is exited. Unlike ShowLobby,
        /// nothing limits it to one value, so the subscriber decides when to stop.
        /// </summary>
        public virtual IObservable<Unit> ShowBattleStart()
        {
            mainAnimator.SetTrigger("StartBattle");

            return mainAnimator.GetBehaviour<ObservableStateMachineTrigger>()
                .OnStateExitAsObservable()
                .Where(info => info.StateInfo.IsName("BattleModeScreenBattle"))
                .AsUnitObservable();
        }

        public virtual GameSettingsWidget GetGameSettingsWidget()
        {
            return gameSettingsWidget;
        }

        public virtual void ShowPhrase(string phrase)
        {
            flyingPhrases.Show(phrase);
        }

        /// <summary>
        /// Disposes subscriptions before deactivating; the deactivation then triggers OnDisable and
        /// so ViewClosed.
        /// </summary>
        public virtual void Hide()
        {
            subscriptions.Dispose();
            gameObject.SetActive(false);
        }

        public Type GetViewType()
        {
            return typeof(UnityBattleModeView);
        }

        /// <summary>
        /// Elo is passed as Nothing whenever the matching flag is off. Example: in a one-versus-one
        /// game HasATeamWithTwoPlayers is false, so only player1 and player3 are filled and the
        /// partner and second-opponent slots are hidden.
        /// </summary>
        public virtual void ShowPlayersInfo(BattleProgress progress)
        {
            player1.Show(progress.GetPlayer().ToMaybe(), progress.GetCurrentPlayerChances(), showElo ? progress.GetCurrentPlayerEloRating().ToMaybe() : Maybe<int>.Nothing);
            player3.Show(progress.GetFirstOpponent(), progress.GetFirstOpponentChances(), showOpponentElo ? progress.GetFirstOpponentEloRating().ToMaybe() : Maybe<int>.Nothing);

            if (progress.HasATeamWithTwoPlayers())
            {
                player2.Show(progress.GetPartner(), progress.GetPartnerChances(), showElo ? progress.GetPartnerEloRating().ToMaybe() : Maybe<int>.Nothing);
                player4.Show(progress.GetSecondOpponent(), progress.GetSecondOpponentChances(), showOpponentElo ? progress.GetSecondOpponentEloRating().ToMaybe() : Maybe<int>.Nothing);
            }
            else
            {
                player2.Hide();
                player4.Hide();
            }
        }

        /// <summary>
        /// These three messages look up their text by key through the translator set in Awake.
        /// </summary>
        public void ShowNoMoreChancesMessage()
        {
            flyingMessage.Show(translator.Translate("TID_no_more_tries"));
        }

        public void ShowTimeUpMessage()
        {
            flyingMessage.Show(translator.Translate("TID_stack_lost_title"));
        }

        public void ShowGameFinishedMessage()
        {
            flyingMessage.Show(translator.Translate("TID_finished_game"));
        }

        public virtual UnityBattleContentWidget GetBattleContentWidget()
        {
            return unityBattleContentWidget;
        }

        public BattleLobbyWidget GetLobbyWidget()
        {
            return unityLobbyWidget;
        }

        public virtual BattleTimerWidget GetTimerWidget()
        {
            return unityBattleTimerWidget;
        }

        public UnityEngine.UI.Button GetStartButton()
        {
            return unityLobbyWidget.GetPlayButton();
        }

        public void DoPlayTutorialClick()
        {
            unityLobbyWidget.DoPlayTutorialClick();
        }

        /// <summary>
        /// Subscribes immediately and discards the subscription, which starts the navigation
        /// without the caller waiting on it.
        /// </summary>
        public virtual void NavigateToCategoryModal(BattleGame battle, Category category)
        {
            navigator.ShowCategoryModal(battle, category).Subscribe();
        }

        public virtual void NavigateToHome()
        {
            navigatorGateway.NavigateToHome().Subscribe();
        }

        public virtual void NavigateToEndOfBattleModal(BattleGame battleGame)
        {
            navigator.NavigateToEndOfBattleModal(battleGame);
        }

        /// <summary>
        /// Hands the navigator's observable back to the caller. The lambda raises OnRulesPopupClose
        /// when the modal closes, reaching whoever is subscribed at that time.
        /// </summary>
        public virtual IObservable<Unit> NavigateToRulesModal()
        {
            return navigator.NavigateToRulesModal(() => OnRulesPopupClose());
        }

        /// <summary>
        /// Back presses go through the close button's SimulateClick instead of raising
        /// OnBackButtonClicked directly.
        /// </summary>
        public void OnBack()
        {
            closeButton.SimulateClick();
        }

        /// <summary>
        /// The Prepare methods are the entry points the bundles call; each one only raises its
        /// event and leaves the work to subscribers.
        /// </summary>
        public void PrepareForLobby()
        {
            LobbyOpened();
        }

        public void PrepareForResumedGame(BattleGame game)
        {
            GameResumed(game);
        }

        public void PrepareFromQuestionGuessed(BattleGame previousBattle, Category currentCategory, int rightAnswersAmount)
        {
            QuestionGuessed(previousBattle, currentCategory, rightAnswersAmount);
        }

        /// <summary>
        /// Factories for the bundles that callers pass to Show; each bundle later calls its
        /// matching Prepare method.
        /// </summary>
        public static BattleLobbyBundle GetBundleForLobby()
        {
            return new BattleLobbyBundle();
        }

        public static BattleResumedGameBundle GetBundleForResumeGame(BattleGame game)
        {
            return new BattleResumedGameBundle(game);
        }

        public static BattleQuestionGuessedBundle GetBundleFromQuestionGuessed(BattleGame previousBattle, Category currentCategory, int rightAnswersAmount)
        {
            return new BattleQuestionGuessedBundle(previousBattle, currentCategory, rightAnswersAmount);
        }
    }
}
