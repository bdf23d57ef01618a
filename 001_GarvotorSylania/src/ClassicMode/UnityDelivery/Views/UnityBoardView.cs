/*
 * MonoBehaviour for the classic-mode board screen. Awake wires the buttons to events, builds the
 * game-creation, settings and crowns-counter presenters, passes them with this view to a new board
 * presenter, and then fetches the classic navigator. Navigation shows the screen through a
 * ViewBundle: Show activates the object and calls the bundle's Apply, which calls one Prepare
 * method that forwards to the board presenter. The presenter then drives the screen through the
 * public methods for the header, characters, crown bar, buttons and animations. All animations
 * share one Animator, which is enabled only while a triggered animation runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Commons.Extensions;
using Garvotor.Sylania.ClassicMode.Core.Actions.Messages;
using Garvotor.Sylania.ClassicMode.Core.Domain;
using Garvotor.Sylania.ClassicMode.Presentation;
using Garvotor.Sylania.ClassicMode.Presentation.Navigation;
using Garvotor.Sylania.ClassicMode.Presentation.Widget.CrownsCounter;
using Garvotor.Sylania.ClassicMode.UnityDelivery.Widgets;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Domain;
using Garvotor.Sylania.Shared.Infrastructure.Provider;
using Garvotor.Sylania.Shared.Presentation;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using Garvotor.Sylania.Shared.Presentation.Widgets;
using Garvotor.Sylania.Shared.UnityDelivery.Widgets;
using Garvotor.Sylania.Shared.UnityDelivery.Widgets.Roulette.Presentation;
using Garvotor.Sylania.Shared.UnityDelivery.Widgets.Roulette.View;
using Garvotor.Sylania.Tutorial.UnityDelivery.Views;
using Garvotor.Sylania.Utils;
using Garvotor.Translation;
using Garvotor.UnityTranslationClient;
using Functional.Maybe;
using roulette.Assets.Package.Scripts.Garvotor.Sylania.Roulettes.Core.Domain;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using ClassicModeConfigurationProvider = Garvotor.Sylania.ClassicMode.Infrastructure.Provider.ClassicModeConfigurationProvider;
using Roulette = roulette.Assets.Package.Scripts.Garvotor.Sylania.Roulettes.Core.Domain.Roulette;
using ClassicModePresenterProvider = Garvotor.Sylania.ClassicMode.Infrastructure.Provider.ClassicModePresenterProvider;
using ClassicModeServiceProvider = Garvotor.Sylania.ClassicMode.Infrastructure.Provider.ClassicModeServiceProvider;
using Transform = UnityEngine.Transform;
using UnityClassicModeRulesModal = Garvotor.Sylania.ClassicMode.UnityDelivery.UnityClassicModeRulesModal;
using UnityGameCreationWidget = Garvotor.Sylania.ClassicMode.UnityDelivery.Widgets.UnityGameCreationWidget;

namespace Garvotor.Sylania.ClassicMode.UnityDelivery.Views
{
    public class UnityBoardView : MonoBehaviour, BoardView, BackAble, Hideable, Showable<UnityBoardView>
    {
        /// <summary>
        /// Used only in the round label; for example, round 7 shows as "7/25".
        /// </summary>
        private const int MaxRounds = 25;
        
        /// <summary>
        /// The back and resign events have no default handler and are raised straight from the
        /// button listeners, so a subscriber must be attached before either button is clicked.
        /// </summary>
        public event Action OnGoBackRequested;
        public event Action OnResignRequested;
        /// <summary>
        /// These two events start with an empty handler, so raising them with no subscribers does
        /// nothing.
        /// </summary>
        public event Action OnBoardScreenCreated = () => { };
        public event Action OnChangeRouletteClicked = () => { };

        [SerializeField] private Transform rouletteContainer;
        [SerializeField] private ParameterizedLocalizedTextMeshPro roundNumber;
        [SerializeField] private TextMeshProUGUI playerName;
        [SerializeField] private ParameterizedLocalizedTextMeshPro opponentName;
        [SerializeField] private CharactersWidget myCharacters;
        [SerializeField] private CharactersWidget opponentCharacters;
        [SerializeField] private Button backButton;
        [SerializeField] private Button resignButton;
        [SerializeField] private CrownBar crownBar;
        [SerializeField] private UserAvatar playerAvatar;
        [SerializeField] private UserAvatar opponentAvatar;
        [SerializeField] private UnityGameCreationWidget gameCreationView;
        [SerializeField] private UnityGameSettingsWidget gameSettingsWidget;
        [SerializeField] private Animator animator;
        [SerializeField] private GameObject charactersSpotlight;
        [SerializeField] private GameObject crownsBarSpotlight;
        [SerializeField] private UnityCrownsCounterView crownsCounter;
        [SerializeField] private Button customizationButton;

        /// <summary>
        /// CreateRoulette raises this event without a default handler, so it needs a subscriber
        /// before any roulette is created.
        /// </summary>
        public event Action<RouletteWidgetPresenter> OnRouletteWidgetUpdated;
        /// <summary>
        /// Stays null until CreateRoulette runs; GetRouletteWidget returns it as it is.
        /// </summary>
        private RouletteWidget rouletteWidget;
        private BoardPresenter boardPresenter;
        private ClassicModeNavigator navigator;
        
        /// <summary>
        /// Order matters: the board presenter is built before OnBoardScreenCreated is raised. The
        /// navigator is assigned only afterwards, so handlers that run during that event must not
        /// reach NavigateToResignTurn or ShowLimitReachedPopup.
        /// </summary>
        private void Awake()
        {
            backButton.onClick.AddListener(() => { OnGoBackRequested(); });
            resignButton.onClick.AddListener(() => { OnResignRequested(); });
            customizationButton.onClick.AddListener(() => { OnCustomizationButtonClick(); });

            // The provider returns a Maybe; Do runs only when a tutorial view is present and gives
            // it this board.
            ClassicModeConfigurationProvider.ProvideTutorialView()
                .Do(view => { view.SetView(this); });

            var gameCreationWidgetPresenter = ClassicModePresenterProvider.ProvideGameCreationWidgetPresenter(gameCreationView);
            var gameSettingsWidgetPresenter = ClassicModePresenterProvider.ProvideGameSettingsWidgetPresenter(gameSettingsWidget);
            var crownsCounterPresenter = ClassicModePresenterProvider.ProvideCrownsCounterPresenter(crownsCounter);
            
            boardPresenter = ClassicModePresenterProvider.For(this, gameCreationWidgetPresenter, gameSettingsWidgetPresenter, crownsCounterPresenter);
            
            OnBoardScreenCreated();
            navigator = ClassicModeServiceProvider.ProvideClassicNavigator();
        }

        /// <summary>
        /// Replaces the current roulette with a prefab loaded from Resources by the roulette's Id.
        /// An Id of X gives the path "Prefabs/Roulettes/X". Unity's Destroy takes effect at the end
        /// of the frame, so the old children still exist during this call. The widget is therefore
        /// looked up under the new instance only, never under the whole container. If no prefab
        /// exists at the path, Resources.Load returns null and Instantiate fails.
        /// </summary>
        public void CreateRoulette(Roulette roulette)
        {
            foreach (Transform child in rouletteContainer)
            {
                Destroy(child.gameObject);
            }

            var rouletteName = "Prefabs/Roulettes/" + roulette.Id;
            var newRoulette = Instantiate(Resources.Load<GameObject>(rouletteName), rouletteContainer);
            rouletteWidget = newRoulette.GetComponentInChildren<UnityRouletteWidget>();

            OnRouletteWidgetUpdated(ClassicModePresenterProvider.ProvideRouletteWidgetPresenter(rouletteWidget));
        }

        /// <summary>
        /// The object is activated before Apply, so the Prepare method runs on an active view. The
        /// returned observable completes at once and does not wait for anything the presenter
        /// starts.
        /// </summary>
        public IObservable<Unit> Show(ViewBundle<UnityBoardView> viewBundle)
        {
            gameObject.SetActive(true);
            viewBundle.Apply(this);
            return Observable.ReturnUnit();
        }

        /// <summary>
        /// The spotlight objects and the game-creation controls are exposed for outside code. The
        /// last four accessors delegate to gameCreationView.
        /// </summary>
        public GameObject GetCharactersSpotlight()
        {
            return charactersSpotlight;
        }

        public GameObject GetCrownsBarSpotlight()
        {
            return crownsBarSpotlight;
        }

        public Button GetRandomButton()
        {
            return gameCreationView.GetRandomButton();
        }

        public void PlayCrownSlotAnimation()
        {
        }

        public Button GetPlayButton()
        {
            return gameCreationView.GetPlayButton();
        }

        public GameObject GetRandomButtonSpotlight()
        {
            return gameCreationView.GetRandomButtonSpotlight();
        }

        public GameObject GetPlayButtonSpotlight()
        {
            return gameCreationView.GetPlayButtonSpotlight();
        }

        /// <summary>
        /// The animator is disabled first, so no earlier trigger keeps animating. All characters
        /// are turned off before the unlocked ones are turned on, so characters lit for another
        /// game state are cleared. Resign availability comes from the caller, while back is always
        /// re-enabled.
        /// </summary>
        public void Show(UserProfile myProfile, GameState gameState, bool canSurrender)
        {
            gameObject.SetActive(true);
            DisableAnimator();
            SetBackButtonEnabled(true);

            SetUpHeader(myProfile, gameState);
            TurnAllCharactersOff();
            TurnUnlockedCharactersOn(gameState);
            SetResignButtonEnabled(canSurrender);
        }

        /// <summary>
        /// Deactivates the object first and then lets the presenter hide whatever it controls.
        /// </summary>
        public void Hide()
        {
            gameObject.SetActive(false);
            boardPresenter.Hide();
        }

        public Type GetViewType()
        {
            return typeof(UnityBoardView);
        }

        /// <summary>
        /// The opponent selector animation runs only when the returned observable is subscribed,
        /// because TriggerAnimation enables the animator on subscription.
        /// </summary>
        public IObservable<Unit> ShowGameCreation()
        {
            gameObject.SetActive(true);
            SetBackButtonEnabled(true);
            return AnimateOpponentSelector();
        }

        /// <summary>
        /// Unlocks only the player's own character for the category; opponent characters are never
        /// unlocked here.
        /// </summary>
        public void UnlockCharacter(Category category)
        {
            myCharacters.Get(category).Unlock();
        }

        private void OnCustomizationButtonClick()
        {
            OnChangeRouletteClicked();
        }

        /// <summary>
        /// Maps each crown bar state to one CrownBar animation. For example, TwoCharges plays
        /// ShowSecondCharge, and Full plays ShowThirdCharge. Any other state returns an observable
        /// that completes at once, with no animation.
        /// </summary>
        public IObservable<Unit> SetCrownState(CrownBarState charge)
        {
            if (charge == CrownBarState.Empty)
            {
                return crownBar.ShowNoCharges();
            }

            if (charge == CrownBarState.EmptyWinningOneCrown)
            {
                return crownBar.ShowOneCrownToCounter();
            }

            if (charge == CrownBarState.EmptyWinningTwoCrown)
            {
                return crownBar.ShowTwoCrownsToCounter();
            }

            if (charge == CrownBarState.OneCharge)
            {
                return crownBar.ShowFirstCharge();
            }

            if (charge == CrownBarState.TwoCharges)
            {
                return crownBar.ShowSecondCharge();
            }

            if (charge == CrownBarState.Full)
            {
                return crownBar.ShowThirdCharge();
            }

            return Observable.ReturnUnit();
        }

        /// <summary>
        /// This and the next two animation methods pass 1 second as the time after which the
        /// trigger counts as complete.
        /// </summary>
        private IObservable<Unit> AnimateOpponentSelector()
        {
            return TriggerAnimation(1f, "showOponentPopup");
        }

        public IObservable<Unit> PlayInitialAnimation()
        {
            return TriggerAnimation(1f, "panOponentPopup");
        }

        public IObservable<Unit> PlayResumeAnimation()
        {
            return TriggerAnimation(1f, "resumeGame");
        }

        /// <summary>
        /// Needs Awake to have run, because the navigator is assigned there.
        /// </summary>
        public void NavigateToResignTurn(Action resignTurn, Action cancelResignTurn)
        {
            navigator.NavigateToResignTurnModal(resignTurn, cancelResignTurn);
        }

        public void ShowLimitReachedPopup(Action exit)
        {
            navigator.NavigateToLimitedReachedPopup(exit);
        }

        /// <summary>
        /// The modal is opened through the globally provided Navigator. Subscribe starts the
        /// navigation and ignores its result.
        /// </summary>
        public void OpenRulesModal()
        {
            var bundle = UnityClassicModeRulesModal.GetBundle();
            DependencyProvider.Get<Navigator>().NavigatePopUp(bundle).Subscribe();
        }
        
        /// <summary>
        /// Shows or hides the whole customization button; SetCustomizableRouletteButtonInteractable
        /// keeps it visible and changes only whether it can be clicked.
        /// </summary>
        public void ToggleCustomizableRouletteButton(bool enabled)
        {
            customizationButton.gameObject.SetActive(enabled);
        }

        /// <summary>
        /// Lights every category that the game state lists for each side; each side is looked up in
        /// its own characters widget.
        /// </summary>
        private void TurnUnlockedCharactersOn(GameState gameState)
        {
            ICollection<Category> myCharacters = gameState.MyCharacters;
            ICollection<Category> opponentCharacters = gameState.OpponentCharacters;

            foreach (Category category in myCharacters)
            {
                this.myCharacters.Get(category).TurnOn();
            }

            foreach (Category category in opponentCharacters)
            {
                this.opponentCharacters.Get(category).TurnOn();
            }
        }

        /// <summary>
        /// Joins both sides' character lists so one pass turns every character off.
        /// </summary>
        private void TurnAllCharactersOff()
        {
            myCharacters.AllCharacters.Concat(opponentCharacters.AllCharacters)
                .ForEach(character => character.TurnOff());
        }

        private void SetUpHeader(UserProfile myProfile, GameState gameState)
        {
            SetUpPlayer(myProfile);
            SetupOpponent(gameState.OpponentDetails);
            SetUpRound(gameState.Round);
        }

        /// <summary>
        /// Round 3 produces "3/25", which is passed as the positional parameter of the localized
        /// label.
        /// </summary>
        private void SetUpRound(int round)
        {
            roundNumber.RefreshByPosition(round + "/" + MaxRounds);
        }

        /// <summary>
        /// The "assigned" and "value" parameters both depend on Assigned. The profile's display
        /// name is read only when an opponent is assigned, so an unassigned opponent's profile is
        /// never dereferenced here.
        /// </summary>
        private void SetupOpponent(OpponentDetails opponentDetails)
        {
            UserProfile opponentDetailsProfile = opponentDetails.Profile;
            opponentName.RefreshWith(MixedParamsBuilder.NewInstance().SetNamedValue(
                    "assigned",
                    opponentDetails.Assigned ? "show_value" : "button_random_opponent")
                .SetNamedValue("value", opponentDetails.Assigned ? opponentDetailsProfile.DisplayName : string.Empty)
                .Build());
            // An assigned opponent gets their avatar, and otherwise the avatar shows its
            // unassigned state.
            if (opponentDetails.Assigned)
            {
                opponentAvatar.Show(opponentDetailsProfile, true);
            }
            else
            {
                opponentAvatar.ShowUnassigned();
            }
        }

        private void SetUpPlayer(UserProfile myProfile)
        {
            playerName.text = myProfile.DisplayName;
            playerAvatar.Show(myProfile, false);
        }

        /// <summary>
        /// The animator is enabled when the observable is subscribed and disabled when it
        /// completes. DoOnCompleted does not run on error or on disposal before completion, and in
        /// those cases the animator stays enabled.
        /// </summary>
        private IObservable<Unit> TriggerAnimation(float timeToConsiderComplete, string triggerName)
        {
            return animator.SetTriggerAndWaitCompletion(triggerName, timeToConsiderComplete)
                .DoOnSubscribe(EnableAnimator)
                .DoOnCompleted(DisableAnimator);
        }

        private void EnableAnimator()
        {
            animator.enabled = true;
        }

        private void DisableAnimator()
        {
            animator.enabled = false;
        }

        public void SetBackButtonEnabled(bool enable)
        {
            backButton.interactable = enable;
        }

        public void SetResignButtonEnabled(bool enable)
        {
            resignButton.interactable = enable;
        }

        public void SetCustomizableRouletteButtonInteractable(bool enabled)
        {
            customizationButton.interactable = enabled;
        }

        /// <summary>
        /// Goes through the back button's own click handling instead of raising OnGoBackRequested
        /// directly, so both paths end in the same listener.
        /// </summary>
        public void OnBack()
        {
            backButton.SimulateClick();
        }
        
        /// <summary>
        /// Returns null until CreateRoulette has run.
        /// </summary>
        public RouletteWidget GetRouletteWidget()
        {
            return rouletteWidget;
        }

        public void DoPlayTutorialClick()
        {
            gameCreationView.PressPlayFromTutorial();
        }
        
        /// <summary>
        /// These static factories wrap their arguments in the matching bundle, which can then be
        /// passed to Show(ViewBundle).
        /// </summary>
        public static ClassicGameStartBundle GetBundleForClassicGameStart()
        {
            return new ClassicGameStartBundle();
        }
        
        public static ClassicBoardInMyTurnBundle GetBundleForClassicBoardInMyTurn(GameState gameState, Step step)
        {
            return new ClassicBoardInMyTurnBundle(gameState, step);
        }
        
        public static ClassicAfterGuessingRight GetBundleAfterGuessingRight(GameState gameState, Step nextStep)
        {
            return new ClassicAfterGuessingRight(gameState, nextStep);
        }
        
        public static ClassicAfterWinningACharacterBundle GetBundleAfterWinningACharacter(
            GameState gameState, Step nextStep, Category character)
        {
            return new ClassicAfterWinningACharacterBundle(gameState, nextStep, character);
        }

        public static ClassicBoardWithThirdCharacterAlertBundle GetBundleForBoardWithThirdCharacterAlert(GameState gameState, Category category)
        {
            return new ClassicBoardWithThirdCharacterAlertBundle(gameState, category);
        }
        
        public static ClassicOpponentInTurnBundle GetBundleForOpponentInTurn(GameState gameState)
        {
            return new ClassicOpponentInTurnBundle(gameState);
        }

        /// <summary>
        /// The Prepare methods are called from the bundles' Apply. Each one forwards to the board
        /// presenter, which Awake must already have created.
        /// </summary>
        public void PrepareForStartGame()
        {
            boardPresenter.PresentGameCreation();
        }

        public void PrepareForBoardInMyTurn(GameState gameState, Step step)
        {
            boardPresenter.ResumeInMyTurn(gameState, step);
        }

        public void PrepareAfterGuessingRight(GameState gameState, Step step)
        {
            boardPresenter.PresentAfterGuessingRight(gameState, step);
        }

        public void PrepareAfterWinningACharacter(GameState gameState, Step nextStep, Category character)
        {
            boardPresenter.PresentAfterWinningACharacter(gameState, nextStep, character);
        }
        
        public void PrepareBoardWithThirdCharacterAlert(GameState gameState, Category category)
        {
            boardPresenter.PresentThirdCharacterAlert(gameState, category);
        }
        public void PrepareForBoardInOpponentTurn(GameState gameState)
        {
            boardPresenter.PresentInOpponentTurn(gameState);
        }
    }
}
