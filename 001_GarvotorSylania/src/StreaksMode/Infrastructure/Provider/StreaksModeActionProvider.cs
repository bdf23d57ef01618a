/*
 * Builds each streaks-mode action by passing its type and a factory lambda to
 * DependencyProvider.GetOrInstanciate. The lambdas take the remote gateway from
 * StreaksModeServiceProvider. Repository, power-ups, feature checker, consumables, error
 * publisher, language service and metrics come from StreaksModeConfigurationProvider, so these
 * must be registered through Set before a lambda runs. Every action here except GetChallenge
 * receives whatever repository ProvideGameRepository returns, so those actions work against the
 * same stored game.
 */
using Garvotor.Sylania.Shared.Infrastructure.Provider;
using Garvotor.Sylania.StreaksMode.Core.Actions;

namespace Garvotor.Sylania.StreaksMode.Infrastructure.Provider
{
    public static class StreaksModeActionProvider
    {
        public static StartGame ProvideStartGame()
        {
            // StartGame is the only action here that gets metrics. It and SendGuesses are the two
            // that take both the remote gateway and the game repository.
            return DependencyProvider.GetOrInstanciate<StartGame>(() =>
            {
                return new StartGame(StreaksModeServiceProvider.ProvideGateway(),
                                     StreaksModeConfigurationProvider.ProvideGameRepository(),
                                     StreaksModeConfigurationProvider.ProvideErrorPublisher(),
                                     StreaksModeConfigurationProvider.ProvideGameLanguageService(),
                                     StreaksModeConfigurationProvider.ProvideMetrics());
            });
        }

        public static GetCurrentQuestion ProvideGetCurrentQuestion()
        {
            return DependencyProvider.GetOrInstanciate<GetCurrentQuestion>(() =>
            {
                return new GetCurrentQuestion(StreaksModeConfigurationProvider.ProvideGameRepository());
            });
        }

        public static GetCurrentStreak ProvideGetCurrentStreak()
        {
            return DependencyProvider.GetOrInstanciate<GetCurrentStreak>(() =>
            {
                return new GetCurrentStreak(StreaksModeConfigurationProvider.ProvideGameRepository());
            });
        }

        public static GetCurrentGoal ProvideGetCurrentGoal()
        {
            return DependencyProvider.GetOrInstanciate<GetCurrentGoal>(() =>
            {
                return new GetCurrentGoal(StreaksModeConfigurationProvider.ProvideGameRepository());
            });
        }

        public static StreaksSkipQuestionPowerUp ProvideSkipQuestionPowerUp()
        {
            return DependencyProvider.GetOrInstanciate<StreaksSkipQuestionPowerUp>(() =>
            {
                // The skip power-up takes the power-ups gateway along with the repository, while
                // the plain SkipQuestion action below takes only the repository.
                return new StreaksSkipQuestionPowerUp(StreaksModeConfigurationProvider.ProvidePowerUpsGateway(),
                                                      StreaksModeConfigurationProvider.ProvideGameRepository());
            });
        }

        public static GetChallenge ProvideGetChallenge()
        {
            return DependencyProvider.GetOrInstanciate<GetChallenge>(() =>
            {
                // GetChallenge uses only the remote gateway and never the local game repository.
                return new GetChallenge(StreaksModeServiceProvider.ProvideGateway());
            });
        }

        public static SendGuesses ProvideSendGuesses()
        {
            return DependencyProvider.GetOrInstanciate<SendGuesses>(() =>
            {
                // SendGuesses also gets the consumables repository and the language service. This
                // matches SendGuessesRequest, which carries a language code and an optional
                // consumables block.
                return new SendGuesses(StreaksModeServiceProvider.ProvideGateway(),
                                       StreaksModeConfigurationProvider.ProvideGameRepository(),
                                       StreaksModeConfigurationProvider.ProvideConsumablesRepository(),
                                       StreaksModeConfigurationProvider.ProvideErrorPublisher(),
                                       StreaksModeConfigurationProvider.ProvideGameLanguageService());
            });
        }

        public static TimeUp ProvideTimeUp()
        {
            return DependencyProvider.GetOrInstanciate<TimeUp>(() =>
           {
               // TimeUp receives the power-ups gateway, as does StreaksModeGame.TimeUp, which
               // resets helps through it.
               return new TimeUp(StreaksModeConfigurationProvider.ProvideGameRepository(),
               StreaksModeConfigurationProvider.ProvidePowerUpsGateway());
           });
        }

        public static SkipQuestion ProvideSkipQuestion()
        {
            return DependencyProvider.GetOrInstanciate<SkipQuestion>(() =>
           {
               return new SkipQuestion(StreaksModeConfigurationProvider.ProvideGameRepository());
           });
        }

        public static Guess ProvideGuess()
        {
            return DependencyProvider.GetOrInstanciate<Guess>(() =>
           {
               // Guess gets the feature checker in addition to the power-ups gateway.
               // StreaksModeGame.Guess takes a flag for the new question screen alongside the
               // power-ups gateway.
               return new Guess(StreaksModeConfigurationProvider.ProvideGameRepository(),
               StreaksModeConfigurationProvider.ProvidePowerUpsGateway(),
               StreaksModeConfigurationProvider.ProvideFeatureCheckerGateway());
           });
        }
    }
}
