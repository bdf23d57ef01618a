/*
 * These tests check Guess against a pending classic game. The game lives in a temporary
 * PlayerPrefs folder per test and is started in the constructor with id 7, the same id every Guess
 * call passes. The guess timer's clock follows Unity's Time.time from a fixed start, so running
 * FrameLoop frames moves it forward. StartStep, Guess and the tests share one PowerUpsUsed object,
 * so a power-up added in a test applies to the next guess. Each guess is expected to be appended
 * to the pending game's Guesses in order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Garvotor.Sylania.ClassicMode.Core.Actions;
using Garvotor.Sylania.ClassicMode.Core.Infrastructure;
using Garvotor.Sylania.Integration.ClassicMode;
using Garvotor.Sylania.PowerUps.Core.Domain;
using Garvotor.Sylania.QuestionWarehouse.Core.Domain.Services;
using Garvotor.Sylania.QuestionWarehouse.Infraestructure;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Domain;
using UnityEngine;
using Xunit;
using Question = Garvotor.Sylania.Questions.Core.Domain.Question;
using QuestionType = Garvotor.Sylania.Questions.Core.Domain.QuestionType;

namespace Tests.ClassicMode
{
    public class AnswerQuestionTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N"));
        private readonly UnityPendingGameRepository pendingGame;
        private readonly PowerUpsUsed powerUpsUsed = new PowerUpsUsed();
        private readonly ClassicQuestionGuessElapsedTimeServiceModuleGateway guessTimer;
        private readonly Guess guess;

        public AnswerQuestionTests()
        {
            Environment.SetEnvironmentVariable(PlayerPrefs.FolderVariable, folder);
            FrameLoop.Reset();
            pendingGame = new UnityPendingGameRepository();
            guessTimer = new ClassicQuestionGuessElapsedTimeServiceModuleGateway(
                new QuestionGuessElapsedTimeService(new FrameClock(), new InMemoryQuestionGuessElapsedTimeRepository()));
            guess = new Guess(pendingGame, powerUpsUsed, guessTimer, null);
            // The pending game has to exist before any Guess call, since the guesses are read back
            // from it.
            new StartStep(pendingGame, powerUpsUsed).Execute(7);
        }

        [Fact]
        public void ARightAndAWrongAnswerAreTimedAndJoinTheTurnsPendingGuesses()
        {
            var paris = NewQuestion(11, AnswerOrdinal.Second);
            // StartGuessing returns the time allowed to answer, which is expected to be 20
            // seconds.
            var seconds = new StartGuessing(guessTimer).Execute(paris.Id);
            // The frames move FrameClock forward. The elapsed time recorded for paris is expected
            // to be 3 seconds.
            FrameLoop.RunFrames(200);

            var right = guess.Execute(7, paris, AnswerOrdinal.Second, "NORMAL");
            // The wrong guess is made without StartGuessing, and only paris's elapsed time is
            // checked.
            var wrong = guess.Execute(7, NewQuestion(12, AnswerOrdinal.Third), AnswerOrdinal.First, "NORMAL");

            Assert.Equal(20, seconds);
            Assert.True(right.IsCorrect);
            Assert.True(wrong.IsIncorrect);
            Assert.Equal(AnswerOrdinal.Third, wrong.CorrectAnswer);
            Assert.Equal(3, guessTimer.FindGuessElapsedTime(paris.Id));
            var guesses = pendingGame.Find().Value.Guesses;
            Assert.Equal(new[] { 11L, 12L }, guesses.Select(g => g.QuestionId));
            // The stored index is zero-based: Second becomes 1 and First becomes 0.
            Assert.Equal(new[] { 1, 0 }, guesses.Select(g => g.AnswerIndex));
        }

        [Fact]
        public void AWrongAnswerMadeWithADoubleGuessLeavesOneMoreGuess()
        {
            var question = NewQuestion(11, AnswerOrdinal.Fourth);
            // The power-up is added to the shared object that Guess reads from.
            powerUpsUsed.Add(PowerUp.DoubleGuess);

            var first = guess.Execute(7, question, AnswerOrdinal.First, "NORMAL");
            var second = guess.Execute(7, question, AnswerOrdinal.Second, "NORMAL");

            // With DoubleGuess, the first wrong answer gives another try rather than counting as
            // incorrect.
            Assert.True(first.IsAnotherGuess);
            Assert.True(second.IsIncorrect);
            var guesses = pendingGame.Find().Value.Guesses;
            Assert.Equal(new[] { PowerUp.DoubleGuess }, guesses[0].PowerUps.GetPowerUps());
            // Only the first stored guess carries DoubleGuess, so the power-up is spent on a
            // single guess.
            Assert.Empty(guesses[1].PowerUps.GetPowerUps());
        }

        private static Question NewQuestion(long id, AnswerOrdinal correct)
        {
            // Every question has four answers, Geography as its category, Normal as its type and
            // an empty dictionary.
            return new Question(id, "Question " + id, new List<string> { "a", "b", "c", "d" }, correct,
                Category.Geography, QuestionType.Normal, new Dictionary<string, string>());
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable(PlayerPrefs.FolderVariable, null);
            if (Directory.Exists(folder))
            {
                Directory.Delete(folder, true);
            }
        }

        private class FrameClock : Clock
        {
            private static readonly DateTime Start = new DateTime(2026, 1, 1, 0, 0, 0, DateTimeKind.Utc);

            public DateTime NowInUTC()
            {
                // Unity's Time.time seconds are added to a fixed UTC start. Now returns the same
                // UTC value.
                return Start.AddSeconds(Time.time);
            }

            public DateTime Now()
            {
                return NowInUTC();
            }
        }
    }
}
