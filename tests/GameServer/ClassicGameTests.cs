using System;
using System.Collections.Generic;
using System.Linq;
using Functional.Maybe;
using Garvotor.Sylania.Authentication.Core.Infrastructure;
using Garvotor.Sylania.ClassicMode.Core;
using Garvotor.Sylania.ClassicMode.Core.Actions.Messages;
using Garvotor.Sylania.ClassicMode.Core.Infrastructure;
using Garvotor.Sylania.AppConfiguration.Repository;
using Garvotor.Sylania.AppConfiguration.Service;
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.Inventory.Infrastructure;
using Garvotor.Sylania.PowerUps.Core.Domain;
using Garvotor.Sylania.Questions.Core.Domain;
using Garvotor.Sylania.Quests.Core.Domain;
using Garvotor.Sylania.Quests.Infrastructure;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Service;
using Garvotor.Sylania.Shared.Infrastructure;
using UniRx;
using UnityEngine;
using Xunit;

namespace Tests.GameServer
{
    /// <summary>
    /// The game's classic mode gateway against the game server stand-in: a new game (its random opponent not yet
    /// assigned) deals a question, a right answer keeps the turn and a wrong one loses it; the quests gateway's quests
    /// wait at no progress until an answer finishes the one for answering, whose collection pays it and leaves the other.
    /// </summary>
    public class ClassicGameTests : AgainstGameServer
    {
        [Fact]
        public void ARightAnswerKeepsTheTurnAndAWrongOneEndsIt()
        {
            // The same http gateway, and with it the same session store, serves both the sign-up
            // and the game requests.
            var http = new UnityHttpGateway(new UnitySessionStore());
            var gateway = new HttpClassicModeGateway(Resolver(SignUp(http, "bea")), http, null);
            GameState game = null;
            Question question = null;
            var outcomes = new List<string>();

            // IfPlayable and IfNormal call back only for a playable turn with a normal step. If
            // either does not apply, game or question stays null and the lines after the settle
            // throw NullReferenceException.
            gateway.CreateGame("en", false).Subscribe(turn => turn.IfPlayable((state, step) =>
            {
                game = state;
                step.IfNormal(group => question = group.DefaultQuestion);
            }));
            FrameLoop.RunUntilSettled(TimeSpan.FromSeconds(10));
            // A game just created has no opponent assigned yet.
            Assert.False(game.OpponentDetails.Assigned);
            // The first answer is the correct index, so the turn should advance. The second answer
            // is (c + 1) % 4, where c is the correct index; for any c from 0 to 3 this differs
            // from c. For example, 3 gives 0.
            Answer(gateway, game.Id, question, question.CorrectAnswer.ToIndex())
                .Subscribe(next => next.IfMyselfAdvances((state, step) => step.IfNormal(group =>
                {
                    outcomes.Add("advanced");
                    Answer(gateway, game.Id, group.DefaultQuestion, (group.DefaultQuestion.CorrectAnswer.ToIndex() + 1) % 4)
                        .Subscribe(last => last.IfMyselfGuessedUnsuccessfully(() => outcomes.Add("lost the turn")));
                })));
            // This one settle covers both answers, because the second request is only sent from
            // the first one's callback.
            FrameLoop.RunUntilSettled(TimeSpan.FromSeconds(10));

            // Order matters: "advanced" is added before the second answer is sent, and "lost the
            // turn" only in that answer's callback.
            Assert.Equal(new[] { "advanced", "lost the turn" }, outcomes);
        }

        [Fact]
        public void AnAnsweredQuestionFinishesTheQuestForAnsweringWhoseCollectionPaysIt()
        {
            var http = new UnityHttpGateway(new UnitySessionStore());
            var player = Resolver(SignUp(http, "quinn"));
            var quests = new HttpQuestsGateway(player, http);
            var classic = new HttpClassicModeGateway(player, http, null);
            // The inventory gateway takes a FeatureChecker, built here from the app configuration
            // read from a local file.
            var inventory = new HttpInventoryApiGateway(player, http, new FeatureChecker(new AppConfigService(
                new AppConfigFetcherFromLocalFile(), new AppConfigInDiskRepository(), new AppConfigInMemoryRepository()), null));
            var shown = new List<string>();
            var tickets = new List<int>();

            // This first GetQuests runs before any answer, so it gives shown[0], the untouched
            // progress.
            quests.GetQuests().Subscribe(current => shown.Add(Progress(current)));
            // Index 0 is sent whether or not it is correct. The Answer quest counts it either way,
            // but CorrectAnswer's progress depends on the question dealt, so the asserts below
            // only check that quest's prefix.
            classic.CreateGame("en", false).Subscribe(turn => turn.IfPlayable((state, step) => step.IfNormal(group =>
                Answer(classic, state.Id, group.DefaultQuestion, 0).Subscribe(_ => quests.GetQuests().Subscribe(current =>
                {
                    shown.Add(Progress(current));
                    // Tickets are read once before the collection and once after it. The expected
                    // order [0, 2] assumes the first read's answer comes back first.
                    inventory.GetInventory().Subscribe(held => tickets.Add(held.Tickets));
                    // First throws InvalidOperationException if no quest is completed, which would
                    // leave shown with one entry and fail the asserts.
                    quests.CollectQuest(current.Value.quests.First(quest => quest.IsCompleted()).Id).Subscribe(left =>
                    {
                        shown.Add(Progress(left));
                        inventory.GetInventory().Subscribe(held => tickets.Add(held.Tickets));
                    });
                })))));
            FrameLoop.RunUntilSettled(TimeSpan.FromSeconds(10));

            Assert.Equal("Answer 0/1, CorrectAnswer 0/3", shown[0]);
            Assert.StartsWith("Answer 1/1, CorrectAnswer ", shown[1]);
            // After collection only CorrectAnswer is left, so the collected Answer quest no longer
            // heads the list.
            Assert.StartsWith("CorrectAnswer ", shown[2]);
            // The collection raised the ticket count from 0 to 2.
            Assert.Equal(new[] { 0, 2 }, tickets);
        }

        private static string Progress(Maybe<CurrentQuests> current)
        {
            // Each quest becomes "Type Progress/Goal", joined with ", ". For example, goals 1 and
            // 3 at no progress give "Answer 0/1, CorrectAnswer 0/3".
            return string.Join(", ", current.Value.quests.Select(quest => quest.Type + " " + quest.Progress + "/" + quest.Goal));
        }

        private static UniRx.IObservable<GameAdvanced> Answer(HttpClassicModeGateway gateway, long gameId, Question question, int answer)
        {
            // One guess in "NORMAL" mode with an empty power-ups collection; the request below
            // adds no consumables and a neutral rating of the question.
            var guess = PlayerGuess.Guess(gameId, question.Id, question, question.Category, answer, new PowerUpsCollection(), "NORMAL");
            return gateway.GuessAndGetNextStep(gameId, new List<PlayerGuess> { guess }, new List<ConsumableUsed>(), QuestionRate.Neutral, "NORMAL", false);
        }
    }
}
