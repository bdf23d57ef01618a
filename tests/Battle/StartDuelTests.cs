/*
 * Runs StartBattle against in-memory parts and checks every effect after one Subscribe. The
 * BattleServer records an "es DUEL" start, the repository holds the started duel under DUEL, Lives
 * records one life taken, QuestionServer records one "es" request, and StartedDuels records one
 * DUEL start. All of it is read right after Subscribe, so the test depends on the whole chain
 * finishing during that call.
 */
using System;
using System.Collections.Generic;
using Garvotor.Sylania.BattleMode.Core.Actions;
using Garvotor.Sylania.BattleMode.Core.Domain;
using Garvotor.Sylania.BattleMode.Infraestructure;
using Garvotor.Sylania.BattleMode.Shared;
using Garvotor.Sylania.Integration.BattleMode;
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.QuestionWarehouse.Core.Domain.Services;
using Garvotor.Sylania.Shared.Core.Domain;
using Garvotor.Sylania.Shared.Infrastructure;
using UniRx;
using Xunit;

namespace Tests.Battle
{
    /// <summary>
    /// Starting a duel: the server opens it in the game language, it is kept as the current duel,
    /// it costs one life, is counted as started and the duel's questions are fetched before it is handed
    /// on.
    /// </summary>
    public class StartDuelTests
    {
        [Fact]
        public void StartedDuelIsKeptCostsALifeAndBringsItsQuestions()
        {
            var server = new BattleServer();
            var battles = new InMemoryBattleRepository();
            var questions = new QuestionServer();
            var lives = new Lives();
            var metrics = new StartedDuels();
            var startBattle = new StartBattle(server, battles, new Subject<Exception>(),
                new BattleQuestionServiceModuleGateway(new QuestionService(new InMemoryQuestionsRepository(), questions, 1)),
                lives, new GameLanguage("es"), metrics);

            BattleGame started = null;
            startBattle.Execute().Subscribe(battle => started = battle);

            Assert.Equal(new List<string> { "es DUEL" }, server.Started);
            // Compares ids, not objects. Both are 77, because BattleServer builds every game with
            // that id.
            Assert.Equal(started.Id, battles.Get(BattleMatchMode.DUEL).Value.Id);
            Assert.Equal(new List<int> { 1 }, lives.Taken);
            Assert.Equal(new List<string> { "es" }, questions.Languages);
            Assert.Equal(new List<BattleMatchMode> { BattleMatchMode.DUEL }, metrics.Started);
        }

        private class StartedDuels : Metrics
        {
            public readonly List<BattleMatchMode> Started = new List<BattleMatchMode>();

            /// <summary>
            /// Records the mode only. The isTutorial flag is not kept.
            /// </summary>
            public override void BattleGameStarted(BattleMatchMode battleMatchMode, bool isTutorial = false)
            {
                Started.Add(battleMatchMode);
            }
        }

        private class Lives : BattleInventoryGateway
        {
            public readonly List<int> Taken = new List<int>();

            public bool HasEnoughLives() => true;
            public List<ConsumableUsed> TakeConsumables() => new List<ConsumableUsed>();
            /// <summary>
            /// Records each amount taken. The friendly team duel flag is ignored.
            /// </summary>
            public void SubstractLifes(int amount, bool isFriendlyTeamDuel) => Taken.Add(amount);
        }
    }
}
