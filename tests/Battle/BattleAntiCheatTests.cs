/*
 * Checks how a shown duel question is kept as pending across app restarts. PlayerPrefs are
 * redirected to a temporary folder for each test, and a new UnityPendingGuessRepository stands for
 * the app after a restart, reading what an earlier one saved. One test saves, finds and deletes a
 * pending guess. The other resumes the battle twice through SendPendingGuess and expects a single
 * send.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Garvotor.Sylania.BattleMode.Core.Actions.AntiCheat;
using Garvotor.Sylania.BattleMode.Core.Domain;
using Garvotor.Sylania.BattleMode.Infraestructure.AntiCheat;
using Garvotor.Sylania.Shared.Core.Domain;
using UniRx;
using UnityEngine;
using Xunit;

namespace Tests.Battle
{
    /// <summary>
    /// A duel question on screen is saved as pending before it is answered, so leaving the app
    /// cannot dodge a wrong answer: answering deletes it, resuming the duel sends it as wrong.
    /// </summary>
    public class BattleAntiCheatTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N"));

        public BattleAntiCheatTests()
        {
            // The variable is process-wide, so Dispose sets it back to null.
            Environment.SetEnvironmentVariable(PlayerPrefs.FolderVariable, folder);
        }

        [Fact]
        public void QuestionShownStaysPendingAfterARestartUntilItIsAnswered()
        {
            // Saves battle 77 in DUEL mode for a Sports question numbered 1234, with the language
            // taken from GameLanguage("es").
            new SavePendingGuess(new UnityPendingGuessRepository(), new GameLanguage("es"))
                .Execute(77, BattleMatchMode.DUEL, Category.Sports, 1234).Subscribe();

            // A fresh repository sees only what was persisted, standing in for a restart.
            var afterRestart = new UnityPendingGuessRepository();
            var pending = new List<PendingGuess>();
            afterRestart.Find().Subscribe(pending.Add);

            // Exactly one pending guess, and every saved value comes back unchanged.
            var guess = Assert.Single(pending);
            Assert.Equal(77, guess.BattleId);
            Assert.Equal(BattleMatchMode.DUEL, guess.BattleMatchMode);
            Assert.Equal(Category.Sports, guess.Category);
            Assert.Equal("es", guess.Language);
            Assert.Equal(1234, guess.QuestionId);

            // The deletion goes through one instance and is checked through another, so it must
            // reach the stored prefs.
            new DeletePendingGuess(afterRestart).Execute().Subscribe();
            var left = new List<PendingGuess>();
            new UnityPendingGuessRepository().Find().Subscribe(left.Add);
            Assert.Empty(left);
        }

        [Fact]
        public void PendingGuessOfTheResumedBattleIsSentAsAWrongAnswerOnce()
        {
            new SavePendingGuess(new UnityPendingGuessRepository(), new GameLanguage("es"))
                .Execute(77, BattleMatchMode.DUEL, Category.Sports, 1234).Subscribe();
            var server = new BattleServer();
            var battles = new InMemoryBattleRepository();
            var sendPendingGuess = new SendPendingGuess(server, new UnityPendingGuessRepository(), battles);

            // The same battle is resumed twice, so only the second call can show whether a send
            // repeats.
            sendPendingGuess.Execute(77, BattleState.ACTIVE).Subscribe();
            sendPendingGuess.Execute(77, BattleState.ACTIVE).Subscribe();

            // One send in total: the second resume finds nothing left to send.
            var sent = Assert.Single(server.Sent);
            // The recorded line carries the saved mode, category, language and question id.
            Assert.Equal("DUEL Sports es 1234:-1:False", sent);
            // Sending also leaves battle 77 stored under DUEL in the battle repository.
            Assert.Equal(77, battles.Get(BattleMatchMode.DUEL).Value.Id);
        }

        /// <summary>
        /// Removes the folder recursively, so both tests' saved guesses are gone before the next
        /// test starts.
        /// </summary>
        public void Dispose()
        {
            Environment.SetEnvironmentVariable(PlayerPrefs.FolderVariable, null);
            if (Directory.Exists(folder))
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
