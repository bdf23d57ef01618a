/*
 * Builds the Classic Mode presenters for the views handed in. Each constructor argument is pulled
 * from ClassicModeConfigurationProvider (stored objects), ClassicModeActionProvider (actions) or
 * ClassicModeServiceProvider (lazily built services). Some methods return the presenter. Others
 * construct it and drop the reference, so anything the presenter needs afterwards must be set up
 * inside its constructor. BoardPresenter takes the game creation, game settings and crowns counter
 * presenters from its caller, so those three must be built first with the methods in this class.
 */
using Garvotor.Sylania.ClassicMode.Presentation;
using Garvotor.Sylania.ClassicMode.Presentation.Modals;
using Garvotor.Sylania.ClassicMode.Presentation.Widget.CrownsCounter;
using Garvotor.Sylania.ClassicMode.UnityDelivery;
using Garvotor.Sylania.ClassicMode.UnityDelivery.Modals;
using Garvotor.Sylania.ClassicMode.UnityDelivery.Views;
using Garvotor.Sylania.QuestionDisplay.Infrastructure.Providers;
using Garvotor.Sylania.Shared.Presentation.Widgets;
using Garvotor.Sylania.Shared.UnityDelivery.Widgets.Roulette.Presentation;
using Garvotor.Sylania.Shared.UnityDelivery.Widgets.Roulette.View;
using TimeBasedOperationsScheduler = UniRx.Scheduler.DefaultSchedulers;

namespace Garvotor.Sylania.ClassicMode.Infrastructure.Provider
{
    /// <summary>
    /// Internal, so only this assembly can build these presenters. Every method creates a new
    /// presenter on each call instead of reusing one.
    /// </summary>
    internal static class ClassicModePresenterProvider
    {
        /// <summary>
        /// Combines two game creation actions with the friends lookup, user search and loader view.
        /// The result is meant to be passed on to the BoardPresenter overload of For.
        /// </summary>
        public static GameCreationWidgetPresenter ProvideGameCreationWidgetPresenter(GameCreationWidget view)
        {
            return new GameCreationWidgetPresenter(
                view,
                ClassicModeActionProvider.ProvideCreateGame(),
                ClassicModeActionProvider.ProvideCreateGameAgainstOpponent(),
                ClassicModeConfigurationProvider.ProvideGetFriends(),
                ClassicModeConfigurationProvider.ProvideSearchUsers(),
                ClassicModeConfigurationProvider.ProvideLoaderView()
            );
        }

        /// <summary>
        /// Delegates construction to the stored factory, so this class does not know the
        /// presenter's other dependencies.
        /// </summary>
        public static GameSettingsWidgetPresenter ProvideGameSettingsWidgetPresenter(GameSettingsWidget view)
        {
            return ClassicModeConfigurationProvider.ProvideGameSettingsWidgetPresenterFactory().Create(view);
        }
        
        /// <summary>
        /// Builds the crowns counter in two layers. The unlimited presenter talks to the view and
        /// gets progress and next-level actions. It is then wrapped by the limited presenter
        /// together with the crown limit policy. Callers see only the outer, limited presenter,
        /// typed as the base class.
        /// </summary>
        public static CrownsCounterPresenter ProvideCrownsCounterPresenter(CrownsCounterView view){
            CrownsCounterPresenter unlimitedPresenter = new UnlimitedCrownsCounterPresenter(view, 
                ClassicModeConfigurationProvider.ProvideRetrieveUserProgressFromApi(),
                ClassicModeConfigurationProvider.ProvideRetrieveNextLevel());

            return new LimitedCrownsCounterPresenter(unlimitedPresenter, 
                ClassicModeActionProvider.ProvideCrownLimitPolicy());
        }

        /// <summary>
        /// Roulette presenters come from the shared RouletteFactory. BoardPresenter also receives
        /// that factory directly.
        /// </summary>
        public static RouletteWidgetPresenter ProvideRouletteWidgetPresenter(RouletteWidget view)
        {
            return ClassicModeConfigurationProvider
                .ProvideRouletteFactory()
                .CreateRoulette(view);
        }

        /// <summary>
        /// The view is given its sound player and translator before the presenter is constructed on
        /// it. The presenter is not returned, which is why the method returns void.
        /// </summary>
        public static void ProvideEndOfGamePresenter(EndOfGameModal view)
        {
            view.Setup(ClassicModeConfigurationProvider.ProvideSoundPlayer(),
                ClassicModeConfigurationProvider.ProvideTranslator());
            new EndOfGameModalPresenter(
                view,
                ClassicModeConfigurationProvider.ProvidePlayerDetails());
        }

        /// <summary>
        /// One of two overloads named For. The compile-time type of the view argument picks which
        /// one runs. The new presenter is not kept here.
        /// </summary>
        public static void For(CharacterSelectionModal view)
        {
            new CharacterSelectionModalPresenter(
                view,
                ClassicModeConfigurationProvider.ProvideTranslator(),
                ClassicModeConfigurationProvider.ProvideMinishopPresenterFactory()
            );
        }

        /// <summary>
        /// Gathers the rewarded video service, crown limit policy, feature checker, reward action
        /// and sound player for the character won modal. The presenter reference is dropped after
        /// construction.
        /// </summary>
        public static void ProvideCharacterWonPresenter(ICharacterWonModal view)
        {
            new CharacterWonModalPresenter(
                view,
                ClassicModeConfigurationProvider.ProvideRewardedVideoService(),
                ClassicModeActionProvider.ProvideCrownLimitPolicy(),
                ClassicModeConfigurationProvider.ProvideFeatureChecker(),
                ClassicModeConfigurationProvider.ProvideAddReward(),
                ClassicModeConfigurationProvider.ProvideSoundPlayer()
            );
        }

        /// <summary>
        /// Arguments are positional and must follow the BoardPresenter constructor's order exactly.
        /// Two are created on the spot: a new BoardModal wrapping the shared ModalWidget and
        /// translator on every call. The navigator and image loader come from
        /// ClassicModeServiceProvider and are built there the first time they are requested.
        /// </summary>
        public static BoardPresenter For(UnityBoardView view,
            GameCreationWidgetPresenter gameCreationWidgetPresenter, GameSettingsWidgetPresenter gameSettingsWidgetPresenter,
            CrownsCounterPresenter crownsCounterPresenter)
        {
            return new BoardPresenter(
                ClassicModeActionProvider.ProvideStartStep(),
                ClassicModeActionProvider.ProvideResignGame(),
                ClassicModeActionProvider.ProvideResignTurn(),
                ClassicModeConfigurationProvider.ProvideAutoAddFriendsOnPlay(),
                ClassicModeActionProvider.ProvideHasGameInProgress(),
                ClassicModeActionProvider.ProvideCrownLimitPolicy(),
                view,
                ClassicModeConfigurationProvider.ProvideLoaderView(),
                ClassicModeConfigurationProvider.ProvidePlayerDetails(),
                new BoardModal(ClassicModeConfigurationProvider.ProvideModalWidget(),
                    ClassicModeConfigurationProvider.ProvideTranslator()),
                ClassicModeConfigurationProvider.ProvideCategoryModal(),
                ClassicModeConfigurationProvider.ProvideMinishopPresenterFactory(),
                ClassicModeConfigurationProvider.ProvideClassicInterstitialService(),
                ClassicModeServiceProvider.ProvideClassicNavigator(),
                ClassicModeConfigurationProvider.ProvideTutorialEventPublisher(),
                ClassicModeConfigurationProvider.ProvideMetrics(),
                ClassicModeConfigurationProvider.ProvideRouletteFactory(),
                ClassicModeServiceProvider.ProvideLoadImageService(),
                ClassicModeConfigurationProvider.ProvideRewardedVideoService(),
                ClassicModeConfigurationProvider.ProvideFeatureChecker(),
                ClassicModeConfigurationProvider.ProvideTutorialService(),
                gameCreationWidgetPresenter,
                gameSettingsWidgetPresenter,
                crownsCounterPresenter,
                ClassicModeConfigurationProvider.ProvideRoulettesCollectionGateway());
        }

        /// <summary>
        /// Wires the question presenter to the guess, time-up and next-step actions and to the
        /// event bus. The emitters and receivers come from EventBusProvider. The last argument is
        /// UniRx's TimeBasedOperations scheduler, reached through the TimeBasedOperationsScheduler
        /// alias declared at the top of this file. The presenter is not kept.
        /// </summary>
        public static void For(UnityClassicQuestionView view)
        {
            new ClassicModeQuestionPresenter(
                view,
                ClassicModeActionProvider.ProvideStartGuessing(),
                ClassicModeActionProvider.ProvideClassicGuess(),
                ClassicModeActionProvider.ProvideClassicTimeUp(),
                ClassicModeActionProvider.ProvideGetNextStep(),
                ClassicModeConfigurationProvider.ProvideTutorialEventPublisher(),
                ClassicModeServiceProvider.ProvideClassicQuestionNavigator(),
                ClassicModeConfigurationProvider.ProvideLoaderView(),
                ClassicModeServiceProvider.ProvideAnotherChanceHelper(),
                EventBusProvider.ProvideNewQuestionEmitter(), 
                EventBusProvider.ProvideStartTimerEmitter(),
                EventBusProvider.ProvideRequestRateEmitter(), 
                EventBusProvider.ProvideRateResultReceiver(),
                EventBusProvider.ProvideCorrectGuessReceiver(),
                EventBusProvider.ProvideCorrectGuessEmitter(),
                EventBusProvider.ProvideIncorrectGuessReceiver(),
                EventBusProvider.ProvideTimeUpReceiver(),
                EventBusProvider.ProvideSkipUsedReceiver(),
                EventBusProvider.ProvidePowerUpUseFailedReceiver(),
                TimeBasedOperationsScheduler.TimeBasedOperations);
        }
    }
}
