/*
 * Holds the current streak-mode game and builds the streak-mode actions around it. GameRepository
 * keeps one Game in memory. StreaksModeActionProvider creates each action once and gives every
 * action that uses the game the same repository, so a game stored through one action is the one
 * the others read. Guess and TimeUp also share one PowerUpsUsed, and TryToUseAnotherChance and
 * StartGame share one AnotherChanceUsesRepository.
 */
using Garvotor.Sylania.ClassicMode.Core;
using Garvotor.Sylania.ClassicMode.Core.Domain;
using Garvotor.Sylania.Inventory.Core;
using Garvotor.Sylania.Inventory.Core.Actions;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Domain;
using Garvotor.Sylania.Shared.Core.Service;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Sylania.StreaksMode.Core.Actions;
using Garvotor.Sylania.StreaksMode.Core.Domain;
using Garvotor.Sylania.StreaksMode.Infrastructure;
using UniRx;
using Question = Garvotor.Sylania.Shared.Core.Domain.Question;

namespace Garvotor.Sylania.StreaksMode.Core
{
    public class GameRepository
    {
        /// <summary>
        /// Null until Put is called, so Get returns null before any Put. Each Put replaces the
        /// previous game.
        /// </summary>
        private Game game;

        public virtual void Put(Game game)
        {
            this.game = game;
        }

        public virtual Game Get()
        {
            return game;
        }
    }

    public class StreaksModeActionProvider
    {
        /// <summary>
        /// Builds all actions here. Their setters are private, so the instances never change after
        /// construction.
        /// </summary>
        public StreaksModeActionProvider(GameRepository gameRepository, StreaksModeGateway gateway,
            IObserver<System.Exception> errorPublisher, PowerUpsUsed powerUpsUsed,
            ConsumablesRepository consumablesRepository, AnotherChanceUsesRepository anotherChanceUsesRepository,
            GameLanguageService gameLanguageService, HasEnoughCurrency hasEnoughCurrency, SubstractCurrency substractCurrency, Metrics metrics)
        {
            TryToUseAnotherChance = new TryToUseAnotherChance(gameRepository, consumablesRepository, hasEnoughCurrency, substractCurrency, anotherChanceUsesRepository, metrics);
            GetCurrentQuestion = new GetCurrentQuestion(gameRepository);
            GetCurrentStreak = new GetCurrentStreak(gameRepository);
            GetCurrentGoal = new GetCurrentGoal(gameRepository);
            GetChallenge = new GetChallenge(gateway);
            SendGuesses = new SendGuesses(gateway, gameRepository, consumablesRepository, errorPublisher, gameLanguageService);
            StartGame = new StartGame(gateway, gameRepository, errorPublisher, anotherChanceUsesRepository, gameLanguageService, metrics);
            TimeUp = new TimeUp(gameRepository, powerUpsUsed);
            Guess = new Guess(gameRepository, powerUpsUsed);
        }

        public TryToUseAnotherChance TryToUseAnotherChance { get; private set; }
        public GetCurrentQuestion GetCurrentQuestion { get; private set; }
        public GetCurrentStreak GetCurrentStreak { get; private set; }
        public GetCurrentGoal GetCurrentGoal { get; private set; }
        public GetChallenge GetChallenge { get; private set; }
        public SendGuesses SendGuesses { get; private set; }
        public StartGame StartGame { get; private set; }
        public TimeUp TimeUp { get; private set; }
        public Guess Guess { get; private set; }
    }
}
