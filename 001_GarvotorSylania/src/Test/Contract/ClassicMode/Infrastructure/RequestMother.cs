/*
 * Builds classic-mode requests for contract tests against ClassicModeGateway. Game and
 * GameAgainstOpponent create a game in "ES" by default, and the second one plays against opponent
 * 4 by default. GuessWrong reads the step type and current question from a playable game and picks
 * an answer other than the correct one. It sends that guess through GuessAndGetNextStep with no
 * consumables and a neutral rating.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvotor.Sylania.ClassicMode.Core;
using Garvotor.Sylania.ClassicMode.Core.Actions.Messages;
using Garvotor.Sylania.ClassicMode.Core.Domain;
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.PowerUps.Core.Domain;
using Garvotor.Sylania.Questions.Core.Domain;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Domain;
using UniRx;
using Question = Garvotor.Sylania.Questions.Core.Domain.Question;

namespace Garvotor.Sylania.Test.Contract.ClassicMode.Infrastructure
{
    public class RequestMother
    {
        private const string Language = "ES";
        private readonly ClassicModeGateway api;

        public RequestMother(ClassicModeGateway api)
        {
            this.api = api;
        }

        public IObservable<GameInMyTurn> Game(string language = Language)
        {
            return api.CreateGame(language, false);
        }

        public IObservable<GameInMyTurn> GameAgainstOpponent(string language = Language, long opponentId = 4)
        {
            return api.CreateGameAgainstOpponent(language, opponentId, false);
        }

        public IObservable<GameAdvanced> GuessWrong(GameInMyTurn game)
        {
            // Stays null if IfPlayable does not run the callback, and then GuessWrong returns
            // null.
            IObservable<GameAdvanced> gameAdvanced = null;

            game.IfPlayable((gameState, _) =>
            {
                var stepType = GetStepType(game);
                var gameId = gameState.Id;
                var guesses = new List<PlayerGuess>
                {
                    GetWrongGuess(GetQuestionFromGame(game), gameId, stepType)
                };
                var consumablesUsed = new List<ConsumableUsed>();
                var questionRate = QuestionRate.Neutral;
                gameAdvanced = api.GuessAndGetNextStep(gameId, guesses, consumablesUsed, questionRate, stepType, false);
            });
            return gameAdvanced;
        }

        private PlayerGuess GetWrongGuess(Question question, long gameId, string stepType)
        {
            // Moves the correct index on by one within 0–2. A correct index of 2 gives 0 and 0
            // gives 1, so for indices 0, 1 and 2 the choice is always wrong.
            var wrongAnswerOrdinal = (question.CorrectAnswer.ToIndex() + 1) % 3;
            // An empty collection means the guess uses no power-ups.
            var powerUp = new PowerUpsCollection();
            return PlayerGuess.Guess(gameId, question.Id, question, question.Category, wrongAnswerOrdinal,
                powerUp, stepType);
        }

        private static Question GetQuestionFromGame(GameInMyTurn game)
        {
            Question question = null;
            game.IfPlayable((gameState, step) =>
            {
                // A crown step carries questions per category. The first category's default
                // question is taken, and First throws InvalidOperationException if there are none.
                step.IfNormal(questions => { question = questions.DefaultQuestion; })
                    .IfCrown(questionsByCategory => { question = questionsByCategory.Values.First().DefaultQuestion; });
            });
            return question;
        }

        private static string GetStepType(GameInMyTurn game)
        {
            // Stays "NORMAL" when the game is not playable or the step is neither normal nor
            // crown.
            var stepType = "NORMAL";
            game.IfPlayable((gameState, step) =>
            {
                step.IfNormal(_ => { stepType = "NORMAL"; })
                    .IfCrown(_ => { stepType = "CROWN"; });
            });
            return stepType;
        }
    }
}
