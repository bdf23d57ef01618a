/*
 * Builds the battle-mode action objects by wiring gateways, repositories and configuration
 * services from the service and configuration providers. Each method passes a factory lambda to
 * DependencyProvider.GetOrInstanciate, with a concrete action type as the type argument. The
 * provider calls inside a lambda run only if GetOrInstanciate invokes that lambda. Several actions
 * share the battle gateway and the battle repository. The three pending-guess actions share the
 * pending-guesses repository.
 */
using Garvotor.Sylania.BattleMode.Core.Actions;
using Garvotor.Sylania.BattleMode.Core.Actions.AntiCheat;
using Garvotor.Sylania.Shared.Infrastructure.Provider;

namespace Garvotor.Sylania.BattleMode.Infraestructure.Provider
{
    public class BattleModeActionProvider
    {
        /// <summary>
        /// FinishBattle gets the gateway, the local battle repository and the error publisher.
        /// </summary>
        public static FinishBattle ProvideFinishBattle()
        {
            return DependencyProvider.GetOrInstanciate<FinishBattle>(() =>
                new FinishBattle(
                    BattleModeServiceProvider.ProvideBattleGateway(),
                    BattleModeServiceProvider.ProvideBattleRepository(),
                    BattleModeConfigurationProvider.ProvideErrorPublisher()
                ));
        }

        /// <summary>
        /// StartStreak is built with only the gateway and the error publisher, with no repository.
        /// </summary>
        public static StartStreak ProvideStartStreak()
        {
            return DependencyProvider.GetOrInstanciate<StartStreak>(() =>
                new StartStreak(
                    BattleModeServiceProvider.ProvideBattleGateway(),
                    BattleModeConfigurationProvider.ProvideErrorPublisher()
                ));

        }

        /// <summary>
        /// StartBattle pulls the question service, the inventory, the language service and metrics
        /// in addition to the gateway and the repository.
        /// </summary>
        public static StartBattle ProvideStartBattle()
        {
            return DependencyProvider.GetOrInstanciate<StartBattle>(() =>
                new StartBattle(
                    BattleModeServiceProvider.ProvideBattleGateway(),
                    BattleModeServiceProvider.ProvideBattleRepository(),
                    BattleModeConfigurationProvider.ProvideErrorPublisher(),
                    BattleModeConfigurationProvider.ProvideQuestionServiceGateway(),
                    BattleModeConfigurationProvider.ProvideBattleInventoryGateway(),
                    BattleModeConfigurationProvider.ProvideGameLanguageService(),
                    BattleModeConfigurationProvider.ProvideMetrics()
                ));            
        }

        /// <summary>
        /// GetLocalBattle reads only the battle repository and makes no gateway calls.
        /// </summary>
        public static GetLocalBattle ProvideGetLocalBattle()
        {
            return DependencyProvider.GetOrInstanciate<GetLocalBattle>(() =>
                new GetLocalBattle(
                    BattleModeServiceProvider.ProvideBattleRepository()
                ));            
        }

        /// <summary>
        /// The return type is the RefreshBattle abstraction, but RefreshBattleFromServer is both
        /// the type argument and the class built, combining the gateway, the repository and the Elo
        /// rating gateway.
        /// </summary>
        public static RefreshBattle ProvideRefreshBattle()
        {            
            return DependencyProvider.GetOrInstanciate<RefreshBattleFromServer>(() =>
                new RefreshBattleFromServer(
                    BattleModeServiceProvider.ProvideBattleGateway(),
                    BattleModeServiceProvider.ProvideBattleRepository(),
                    BattleModeConfigurationProvider.ProvideBattleEloRatingGateway(),
                    BattleModeConfigurationProvider.ProvideErrorPublisher()

                ));            

        }

        /// <summary>
        /// Builds SendPendingGuess from the gateway and from the pending-guesses repository that
        /// SavePendingGuess and DeletePendingGuess also use.
        /// </summary>
        public static SendPendingGuess ProvideSendingGuesses()
        {
            return DependencyProvider.GetOrInstanciate<SendPendingGuess>(() =>
                new SendPendingGuess(
                    BattleModeServiceProvider.ProvideBattleGateway(),
                    BattleModeServiceProvider.ProvidePendingGuessesRepository(),
                    BattleModeServiceProvider.ProvideBattleRepository()
                ));
        }
        
        /// <summary>
        /// ResignFriendlyDuel depends only on the battle repository.
        /// </summary>
        public static ResignFriendlyDuel ProvideResignFriendlyDuel()
        {
            return DependencyProvider.GetOrInstanciate<ResignFriendlyDuel>(() =>
                new ResignFriendlyDuel(
                    BattleModeServiceProvider.ProvideBattleRepository()
                ));
        }

        /// <summary>
        /// SendGuesses has the most dependencies in this class: nine, including the Elo rating
        /// gateway, the player details and the answer gateway, next to the gateway and the
        /// repository.
        /// </summary>
        public static SendGuesses ProvideGuessBattle()
        {
            return DependencyProvider.GetOrInstanciate<SendGuesses>(() =>
                new SendGuesses(
                    BattleModeServiceProvider.ProvideBattleGateway(),
                    BattleModeConfigurationProvider.ProvideBattleInventoryGateway(),
                    BattleModeServiceProvider.ProvideBattleRepository(),
                    BattleModeConfigurationProvider.ProvideGameLanguageService(),
                    BattleModeConfigurationProvider.ProvideBattleEloRatingGateway(),
                    BattleModeConfigurationProvider.ProvideErrorPublisher(),
                    BattleModeConfigurationProvider.ProvideMetrics(),
                    BattleModeConfigurationProvider.ProvidePlayerDetails(),
                    BattleModeConfigurationProvider.ProvideBattleAnswerGateway()
                ));
        }

        /// <summary>
        /// RefreshBattleWithCache wraps the repository and the server-backed refresher from
        /// ProvideRefreshBattle, so the cached variant delegates to that instance. The two use
        /// different type arguments to GetOrInstanciate.
        /// </summary>
        public static RefreshBattle ProvideRefreshBattleWithCache()
        {            
            return DependencyProvider.GetOrInstanciate<RefreshBattleWithCache>(() =>
                new RefreshBattleWithCache(BattleModeServiceProvider.ProvideBattleRepository(), ProvideRefreshBattle()));
        }

        /// <summary>
        /// SavePendingGuess takes the language service with the pending-guesses repository.
        /// </summary>
        public static SavePendingGuess ProvideSavePendingGuess()
        {
            return DependencyProvider.GetOrInstanciate<SavePendingGuess>(() =>
                new SavePendingGuess(BattleModeServiceProvider.ProvidePendingGuessesRepository(), BattleModeConfigurationProvider.ProvideGameLanguageService()));
        }

        public static DeletePendingGuess ProvideDeletePendingGuess()
        {
            return DependencyProvider.GetOrInstanciate<DeletePendingGuess>(() =>
                new DeletePendingGuess(
                    BattleModeServiceProvider.ProvidePendingGuessesRepository()));
        }
        
        /// <summary>
        /// FindQuestion uses neither the battle gateway nor the battle repository: it needs only
        /// the question service, the error publisher and the language service.
        /// </summary>
        public static FindQuestion ProvideFindQuestion()
        {
            return DependencyProvider.GetOrInstanciate<FindQuestion>(() =>
                new FindQuestion(
                    BattleModeConfigurationProvider.ProvideQuestionServiceGateway(),
                    BattleModeConfigurationProvider.ProvideErrorPublisher(),
                    BattleModeConfigurationProvider.ProvideGameLanguageService()
                ));
        }
    }
}
