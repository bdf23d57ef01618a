/*
 * Wires the classic-mode action objects to their collaborators. Each public static method gives
 * the shared DependencyProvider a factory that builds one action from dependencies taken from
 * ClassicModeServiceProvider, ClassicModeConfigurationProvider or, for the crown policy, this
 * class. Every dependency lookup sits inside the factory body, so nothing is resolved until
 * DependencyProvider runs that factory. Whether an earlier instance is reused is decided there,
 * not here. Argument order in each factory must match the action's constructor, so changing a
 * constructor's parameters means editing the matching factory.
 */
using Garvotor.Sylania.ClassicMode.Core.Actions;
using Garvotor.Sylania.ClassicMode.Core.Domain;
using Garvotor.Sylania.ClassicMode.Core.Domain.Services;
using Garvotor.Sylania.Shared.Infrastructure.Provider;

namespace Garvotor.Sylania.ClassicMode.Infrastructure.Provider {
    /// <summary>
    /// Holds no fields of its own; any instance kept between calls lives in DependencyProvider.
    /// </summary>
    public static class ClassicModeActionProvider {
        /// <summary>
        /// CreateGame and CreateGameAgainstOpponent receive the same five dependencies in the same
        /// order: gateway, language service, metrics, error publisher and feature checker.
        /// </summary>
        public static CreateGame ProvideCreateGame() {
            return DependencyProvider.GetOrInstanciate<CreateGame>(() => new CreateGame(ClassicModeServiceProvider.ProvideGateway(),
                ClassicModeConfigurationProvider.ProvideGameLanguageService(), ClassicModeConfigurationProvider.ProvideMetrics(),
                ClassicModeConfigurationProvider.ProvideErrorPublisher(), ClassicModeConfigurationProvider.ProvideFeatureChecker()));
        }

        public static CreateGameAgainstOpponent ProvideCreateGameAgainstOpponent() {
            return DependencyProvider.GetOrInstanciate<CreateGameAgainstOpponent>(() => new CreateGameAgainstOpponent(ClassicModeServiceProvider.ProvideGateway(),
                ClassicModeConfigurationProvider.ProvideGameLanguageService(), ClassicModeConfigurationProvider.ProvideMetrics(),
                ClassicModeConfigurationProvider.ProvideErrorPublisher(), ClassicModeConfigurationProvider.ProvideFeatureChecker()));
        }

        /// <summary>
        /// Passes the LimitedCrownPolicy.Create method group instead of a lambda, so this factory
        /// fetches no dependencies. The generic argument is CrownLimitPolicy, which is the type
        /// GetNextStep's factory requests through this method.
        /// </summary>
        public static CrownLimitPolicy ProvideCrownLimitPolicy() {
            return DependencyProvider.GetOrInstanciate<CrownLimitPolicy>(LimitedCrownPolicy.Create);
        }

        /// <summary>
        /// The largest factory, with twelve arguments. The crown limit policy comes from this
        /// class's own ProvideCrownLimitPolicy, so GetNextStep gets whatever DependencyProvider
        /// returns for CrownLimitPolicy rather than calling LimitedCrownPolicy.Create itself.
        /// </summary>
        public static GetNextStep ProvideGetNextStep() {
            return DependencyProvider.GetOrInstanciate<GetNextStep>(() => new GetNextStep(ClassicModeServiceProvider.ProvideGateway(),
                ClassicModeServiceProvider.ProvidePendingGameRepository(), ClassicModeConfigurationProvider.ProvideMetrics(),
                ClassicModeConfigurationProvider.ProvideAddCrowns(), ClassicModeConfigurationProvider.ProvideSubstractCurrency(),
                ClassicModeConfigurationProvider.ProvideConsumablesRepository(), ClassicModeConfigurationProvider.ProvideResetAnotherChanceUses(),
                ProvideCrownLimitPolicy(), ClassicModeConfigurationProvider.ProvideErrorPublisher(),
                ClassicModeConfigurationProvider.ProvideAppSettingsService(), ClassicModeConfigurationProvider.ProvideFeatureChecker(),
                ClassicModeConfigurationProvider.ProvideQuestionGuessServiceGateway()));
        }

        /// <summary>
        /// Takes the classic question service gateway, while StartGuessing, TimeUp and Guess take
        /// the question guess service gateway.
        /// </summary>
        public static FindQuestion ProvideFindQuestion() {
            return DependencyProvider.GetOrInstanciate<FindQuestion>(() => new FindQuestion(ClassicModeConfigurationProvider.ProvideClassicQuestionServiceGateway(),
                ClassicModeConfigurationProvider.ProvideErrorPublisher(), ClassicModeConfigurationProvider.ProvideGameLanguageService()));
        }
        
        public static StartGuessing ProvideStartGuessing() {
            return DependencyProvider.GetOrInstanciate<StartGuessing>(() => new StartGuessing(ClassicModeConfigurationProvider.ProvideQuestionGuessServiceGateway()));
        }

        /// <summary>
        /// TimeUp, Guess and StartStep each receive the pending game repository together with the
        /// powerups-used dependency; Guess also takes the question guess gateway and the feature
        /// checker.
        /// </summary>
        public static TimeUp ProvideClassicTimeUp() {
            return DependencyProvider.GetOrInstanciate<TimeUp>(() => new TimeUp(ClassicModeServiceProvider.ProvidePendingGameRepository(),
                ClassicModeConfigurationProvider.ProvidePowerUpsUsed(), ClassicModeConfigurationProvider.ProvideQuestionGuessServiceGateway()));
        }

        /// <summary>
        /// Takes no gateway or repository, only the powerups-used dependency and the power-up
        /// service.
        /// </summary>
        public static CanBuyExtraTime ProvideCanBuyExtraTime() {
            return DependencyProvider.GetOrInstanciate<CanBuyExtraTime>(() => new CanBuyExtraTime(ClassicModeConfigurationProvider.ProvidePowerUpsUsed(),
                ClassicModeConfigurationProvider.ProvidePowerUpService()));
        }
        
        public static Guess ProvideClassicGuess() {
            return DependencyProvider.GetOrInstanciate<Guess>(() => new Guess(ClassicModeServiceProvider.ProvidePendingGameRepository(),
                ClassicModeConfigurationProvider.ProvidePowerUpsUsed(), ClassicModeConfigurationProvider.ProvideQuestionGuessServiceGateway(), ClassicModeConfigurationProvider.ProvideFeatureChecker()));
        }

        /// <summary>
        /// Wraps the skip-question power-up from the configuration provider; the wrapper type, not
        /// the wrapped one, is what DependencyProvider is asked for.
        /// </summary>
        public static ClassicSkipQuestionPowerUp ProvideClassicModeSkipPowerUp() {
            return DependencyProvider.GetOrInstanciate<ClassicSkipQuestionPowerUp>(() =>
                new ClassicSkipQuestionPowerUp(ClassicModeConfigurationProvider.ProvideSkipQuestionPowerUp()));
        }
        
        /// <summary>
        /// The generic argument and return type is TryToUseAnotherChanceByGold, built from the
        /// consumables repository, the has-enough-currency and subtract-currency dependencies, the
        /// another-chance uses repository and metrics.
        /// </summary>
        public static TryToUseAnotherChanceByGold ProvideTryToUseAnotherChance() {
            return DependencyProvider.GetOrInstanciate<TryToUseAnotherChanceByGold>(() => new TryToUseAnotherChanceByGold(ClassicModeConfigurationProvider.ProvideConsumablesRepository(),
                ClassicModeConfigurationProvider.ProvideHasEnoughCurrency(), ClassicModeConfigurationProvider.ProvideSubstractCurrency(),
                ClassicModeConfigurationProvider.ProvideAnotherChanceUsesRepository(), ClassicModeConfigurationProvider.ProvideMetrics()));
        }

        /// <summary>
        /// ResignGame and ResignTurn both take the gateway, the pending game repository,
        /// subtract-currency and reset-another-chance-uses; ResignGame adds metrics, ResignTurn
        /// adds the feature checker.
        /// </summary>
        public static ResignGame ProvideResignGame() {
            return DependencyProvider.GetOrInstanciate<ResignGame>(() =>
                new ResignGame(ClassicModeServiceProvider.ProvideGateway(), ClassicModeServiceProvider.ProvidePendingGameRepository(), ClassicModeConfigurationProvider.ProvideMetrics(),
                    ClassicModeConfigurationProvider.ProvideSubstractCurrency(), ClassicModeConfigurationProvider.ProvideResetAnotherChanceUses(), ClassicModeConfigurationProvider.ProvideErrorPublisher()));
        }

        public static StartStep ProvideStartStep() {
            return DependencyProvider.GetOrInstanciate<StartStep>(() => new StartStep(ClassicModeServiceProvider.ProvidePendingGameRepository(),
                ClassicModeConfigurationProvider.ProvidePowerUpsUsed()));
        }

        public static ResignTurn ProvideResignTurn() {
            return DependencyProvider.GetOrInstanciate<ResignTurn>(() => new ResignTurn(ClassicModeServiceProvider.ProvideGateway(),
                ClassicModeServiceProvider.ProvidePendingGameRepository(), ClassicModeConfigurationProvider.ProvideResetAnotherChanceUses(),
                ClassicModeConfigurationProvider.ProvideSubstractCurrency(), ClassicModeConfigurationProvider.ProvideErrorPublisher(), ClassicModeConfigurationProvider.ProvideFeatureChecker()));
        }

        /// <summary>
        /// Needs only the pending game repository.
        /// </summary>
        public static HasGameInProgress ProvideHasGameInProgress() {
            return DependencyProvider.GetOrInstanciate<HasGameInProgress>(() => new HasGameInProgress(ClassicModeServiceProvider.ProvidePendingGameRepository()));
        }

        /// <summary>
        /// ResumeGame gets the gateway without the pending game repository that ResumeGameIfPending
        /// also receives.
        /// </summary>
        public static ResumeGame ProvideResumeGame() {
            return DependencyProvider.GetOrInstanciate<ResumeGame>(() => new ResumeGame(ClassicModeServiceProvider.ProvideGateway(),            ClassicModeConfigurationProvider.ProvideErrorPublisher(), ClassicModeConfigurationProvider.ProvideFeatureChecker()));
        }

        public static GetGameState ProvideGetGameState() {
            return DependencyProvider.GetOrInstanciate<GetGameState>(() =>
                new GetGameState(ClassicModeServiceProvider.ProvideGateway(), ClassicModeConfigurationProvider.ProvideErrorPublisher()));
        }

        /// <summary>
        /// StepQuestionFinder is built with new inside the factory rather than through a provider,
        /// so a new one is made each time this factory runs and no other action obtains it via
        /// DependencyProvider.
        /// </summary>
        public static ResumeGameIfPending ProvideResumeGameIfPending() {
            return DependencyProvider.GetOrInstanciate<ResumeGameIfPending>(() =>
                new ResumeGameIfPending(ClassicModeServiceProvider.ProvidePendingGameRepository(), ClassicModeServiceProvider.ProvideGateway(), new StepQuestionFinder(), ClassicModeConfigurationProvider.ProvideErrorPublisher(), ClassicModeConfigurationProvider.ProvideFeatureChecker()));
        }

        /// <summary>
        /// Named after the type it returns, with no Provide prefix; its only dependency is the game
        /// summaries repository, which ProvideRetrieveGames also requests.
        /// </summary>
        public static RetrieveGameSummary RetrieveGameSummary() {
            return DependencyProvider.GetOrInstanciate<RetrieveGameSummary>(() => new RetrieveGameSummary(ClassicModeServiceProvider.ProvideGameSummariesRepository()));
        }

        /// <summary>
        /// Takes only the gateway and the error publisher.
        /// </summary>
        public static RejectGameInvitation ProvideRejectGameInvitation() {
            return DependencyProvider.GetOrInstanciate<RejectGameInvitation>(() =>
                new RejectGameInvitation(ClassicModeServiceProvider.ProvideGateway(),ClassicModeConfigurationProvider.ProvideErrorPublisher()));
        }
                
        /// <summary>
        /// Returns RetrieveGameSummaries, combining the gateway, the game summaries repository, the
        /// games badge service, the error publisher and the feature checker.
        /// </summary>
        public static RetrieveGameSummaries ProvideRetrieveGames() {
            return DependencyProvider.GetOrInstanciate<RetrieveGameSummaries>(() => new RetrieveGameSummaries(ClassicModeServiceProvider.ProvideGateway(),
                ClassicModeServiceProvider.ProvideGameSummariesRepository(), ClassicModeConfigurationProvider.ProvideGamesBadgeService(), ClassicModeConfigurationProvider.ProvideErrorPublisher(), ClassicModeConfigurationProvider.ProvideFeatureChecker()));
        }              
    }
}
