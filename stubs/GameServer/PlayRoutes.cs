// Stands in for the game's HTTP API server: the questions, the streaks challenge, battles, the Elo rating, the player's
// progress (level, points, stages) and the mission.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public sealed class PlayRoutes
    {
        public const int BattleHours = 24;
        private const int BadRequest = 400;
        private const int NotFound = 404;
        private const int QuestionsPerCategory = 1;
        private const int BattleCrowns = 1;
        private const int EloK = 32;

        private readonly Store store;
        private readonly Random random = new Random();

        public PlayRoutes(Store store)
        {
            this.store = store;
        }

        /// <summary>The answer to a route under the logged player's resource, or null when the route is not one of these.</summary>
        public Reply Answer(string route, Player player, NameValueCollection query, JsonObject body)
        {
            var mission = (long) store.Mission()["id"];
            if (route == "POST missions/v2/" + mission && player.MissionStatus == "NEW")
            {
                player.MissionStatus = "IN_PROGRESS";
                player.MissionStarted = DateTime.UtcNow;
                return Reply.Ok();
            }
            if (route == "POST missions/v2/" + mission + "/dismiss")
            {
                player.MissionStatus = "DISMISSED";
                return Reply.Ok();
            }
            if (route == "POST missions/v2/" + mission + "/collect")
            {
                return CollectMissionTask(player);
            }
            switch (route)
            {
                case "POST v1/questions":
                    return Reply.Ok(new JsonObject { ["questions"] = Questions(player, body) });
                case "GET v1/elo-rating":
                    return Reply.Ok(new JsonObject { ["rating"] = new JsonObject { ["score"] = player.EloRating } });
                case "GET missions/v2/progress":
                    return MissionProgress(player);
                case "GET v1/progress":
                    return Reply.Ok(Progress(player));
                case "POST v1/progress/stage":
                    return AdvanceStage(player);
                case "GET v1/streaks/challenge":
                    return Reply.Ok(Challenge(player));
                case "POST v1/streaks/game":
                    return StartStreak(player, (string) body["language"]);
                case "PUT v1/streaks/game":
                    return SendStreakGuesses(player, body);
                case "GET v1/battle/game":
                    return BattleReply(store.CurrentBattle(player, query["battle_mode"]), player);
                case "POST v1/battle/game":
                    return StartBattle(player, (string) body["battle_mode"]);
                case "POST v1/battle/start_streak":
                    return StartBattleStreak(player, body);
                case "PUT v1/battle/game":
                    return SendBattleAnswers(player, body);
                case "POST v1/battle/finish":
                    return FinishBattle(player, (string) body["battle_mode"]);
            }
            return null;
        }

        /// <summary>Questions of the data file in the asked language, one per asked category.</summary>
        /// <summary>Each category's questions in turn, so a player is dealt them all before one comes again.</summary>
        private JsonArray Questions(Player player, JsonObject body)
        {
            var language = (string) body["language"];
            var categories = (body["categories_id"] as JsonArray ?? new JsonArray()).Select(category => (string) category);
            var pool = QuestionsIn(language);
            var chosen = categories.SelectMany(category =>
            {
                var inCategory = pool.Where(question => (string) question["category"] == category).ToList();
                var dealt = player.QuestionsDealt.TryGetValue(category, out var count) ? count : 0;
                player.QuestionsDealt[category] = dealt + QuestionsPerCategory;
                return Enumerable.Range(dealt, inCategory.Count == 0 ? 0 : QuestionsPerCategory).Select(turn => inCategory[turn % inCategory.Count]);
            });
            return new JsonArray(chosen.ToArray());
        }

        /// <summary>The data file's questions in the language, or all of them when none is in it.</summary>
        private List<JsonNode> QuestionsIn(string language)
        {
            var all = store.Questions().Select(question => question.DeepClone()).ToList();
            var inLanguage = all.Where(question => (string) question["language"] == language).ToList();
            return inLanguage.Count > 0 ? inLanguage : all;
        }

        private JsonObject Challenge(Player player)
        {
            var stages = store.StreakStages();
            var completed = player.Streak.Stage >= stages.Count;
            return new JsonObject
            {
                ["current_stage_index"] = completed ? stages.Count - 1 : player.Streak.Stage,
                ["completed"] = completed,
                ["seconds_left"] = (int) (DateTime.UtcNow.Date.AddDays(1) - DateTime.UtcNow).TotalSeconds,
                ["stages"] = stages
            };
        }

        private Reply StartStreak(Player player, string language)
        {
            var stages = store.StreakStages();
            if (player.Streak.Stage >= stages.Count)
            {
                return Reply.Error(BadRequest, "challenge completed");
            }
            player.Streak.Playing = true;
            player.Streak.Count = 0;
            return Reply.Ok(StreakGame(player, language));
        }

        /// <summary>
        /// A wrong guess loses the game; reaching the stage's goal wins it, gives the stage's crowns
        /// and unlocks the next stage; else the game goes on with more questions.
        /// </summary>
        private Reply SendStreakGuesses(Player player, JsonObject body)
        {
            if (!player.Streak.Playing)
            {
                return Reply.Error(BadRequest, "no streak game");
            }
            var language = (string) body["language"];
            var questions = store.Questions();
            foreach (var guess in body["guesses"] as JsonArray ?? new JsonArray())
            {
                var question = questions.FirstOrDefault(each => (long) each["id"] == (long) guess["question_id"]);
                var right = question != null && (int) question["correct"] == (int) guess["guess_index"];
                Earnings.Answered(store, player, (string) question?["category"], right);
                if (!right)
                {
                    player.Streak.Playing = false;
                    return Reply.Ok(new JsonObject { ["status"] = "Lost", ["challenge"] = Challenge(player), ["stage_unlocked"] = false });
                }
                player.Streak.Count++;
            }
            var stage = store.StreakStages()[player.Streak.Stage];
            if (player.Streak.Count < (int) stage["goal"])
            {
                return Reply.Ok(new JsonObject
                {
                    ["status"] = "InProgress", ["challenge"] = Challenge(player), ["game"] = StreakGame(player, language),
                    ["stage_unlocked"] = false
                });
            }
            player.Streak.Playing = false;
            player.Streak.Stage++;
            Earnings.AddCrowns(store, player, (int) stage["rewards"]["crowns"]["amount"]);
            return Reply.Ok(new JsonObject { ["status"] = "Won", ["challenge"] = Challenge(player), ["stage_unlocked"] = true });
        }

        private JsonObject StreakGame(Player player, string language)
        {
            var goal = (int) store.StreakStages()[player.Streak.Stage]["goal"];
            var pool = QuestionsIn(language).OrderBy(_ => random.Next()).Take(goal - player.Streak.Count);
            return new JsonObject
            {
                ["goal"] = goal,
                ["streak"] = player.Streak.Count,
                ["questions"] = new JsonArray(pool.ToArray())
            };
        }

        private Reply StartBattle(Player player, string mode)
        {
            var battle = store.CurrentBattle(player, mode) ?? store.JoinBattle(player, mode, DateTime.UtcNow.AddHours(BattleHours));
            return BattleReply(battle, player);
        }

        private Reply StartBattleStreak(Player player, JsonObject body)
        {
            var fighter = store.CurrentBattle(player, (string) body["battle_mode"])?.Find(player.Id);
            if (fighter == null)
            {
                return Reply.Error(NotFound, "no battle");
            }
            fighter.CurrentCategory = (string) body["category_id"];
            return Reply.Ok();
        }

        /// <summary>Right answers score in the category (also while the battle waits for an opponent); a wrong one costs a chance and ends the streak.</summary>
        private Reply SendBattleAnswers(Player player, JsonObject body)
        {
            var battle = store.CurrentBattle(player, (string) body["battle_mode"]);
            var fighter = battle?.Find(player.Id);
            if (fighter == null || battle.State == "FINISHED" || fighter.Chances == 0)
            {
                return Reply.Error(BadRequest, "not playing a battle");
            }
            var category = (string) body["category_id"];
            var questions = store.Questions();
            foreach (var answer in body["answers"] as JsonArray ?? new JsonArray())
            {
                var question = questions.FirstOrDefault(each => (long) each["id"] == (long) answer["question_id"]);
                var right = question != null && (int) question["correct"] == (int) answer["answer_index"];
                Earnings.Answered(store, player, category, right);
                if (right)
                {
                    fighter.ScoreByCategory[category] = (fighter.ScoreByCategory.TryGetValue(category, out var score) ? score : 0) + 1;
                    continue;
                }
                fighter.Chances--;
                fighter.CurrentCategory = string.Empty;
                break;
            }
            return BattleReply(battle, player);
        }

        /// <summary>The end of a finished battle collected: the winners' crowns, and the battle leaves the player's view.</summary>
        private Reply FinishBattle(Player player, string mode)
        {
            var battle = store.CurrentBattle(player, mode);
            if (battle == null || battle.State != "FINISHED")
            {
                return Reply.Error(BadRequest, "no finished battle");
            }
            if (TeamStatus(battle, player) == "WIN")
            {
                Earnings.AddCrowns(store, player, BattleCrowns);
            }
            player.EloRating += EloDelta(battle, player);
            battle.Collected.Add(player.Id);
            return Reply.Ok();
        }

        private static string TeamStatus(Battle battle, Player player)
        {
            if (battle.State != "FINISHED")
            {
                return "NO_RESULT";
            }
            var ours = Battle.Guessed(battle.InTeamA(player.Id) ? battle.TeamA : battle.TeamB);
            var theirs = Battle.Guessed(battle.InTeamA(player.Id) ? battle.TeamB : battle.TeamA);
            return ours > theirs ? "WIN" : ours < theirs ? "LOSE" : "TIE";
        }

        /// <summary>
        /// A finished battle's Elo change for the player: K 32 times the team's result (win 1, tie 0.5, lose 0) less the
        /// result the two teams' ratings expected, worked out once from the ratings the battle finished with. A friendly
        /// duel changes no rating.
        /// </summary>
        private static int EloDelta(Battle battle, Player player)
        {
            if (battle.State != "FINISHED" || battle.Mode == "FRIENDLY_TEAM_DUEL")
            {
                return 0;
            }
            lock (battle.EloDeltas)
            {
                if (battle.EloDeltas.Count == 0)
                {
                    var ratingA = battle.TeamA.Average(fighter => fighter.Player.EloRating);
                    var ratingB = battle.TeamB.Average(fighter => fighter.Player.EloRating);
                    var guessedA = Battle.Guessed(battle.TeamA);
                    var guessedB = Battle.Guessed(battle.TeamB);
                    var resultA = guessedA > guessedB ? 1.0 : guessedA < guessedB ? 0.0 : 0.5;
                    var deltaA = (int) Math.Round(EloK * (resultA - 1 / (1 + Math.Pow(10, (ratingB - ratingA) / 400))));
                    battle.TeamA.ForEach(fighter => battle.EloDeltas[fighter.Player.Id] = deltaA);
                    battle.TeamB.ForEach(fighter => battle.EloDeltas[fighter.Player.Id] = -deltaA);
                }
                return battle.EloDeltas.TryGetValue(player.Id, out var delta) ? delta : 0;
            }
        }

        private static Reply BattleReply(Battle battle, Player player)
        {
            if (battle == null)
            {
                return Reply.NoContent();
            }
            var status = TeamStatus(battle, player);
            var eloDelta = EloDelta(battle, player);
            var reply = new JsonObject
            {
                ["id"] = battle.Id,
                ["state"] = battle.State,
                ["team_status"] = status,
                ["team_a"] = Team("A", battle.TeamA, battle.TeamB),
                ["team_b"] = Team("B", battle.TeamB, battle.TeamA),
                ["finish_time"] = battle.FinishTime.ToString("MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture) + " +0",
                ["score_mode"] = "STREAK",
                ["battle_mode"] = battle.Mode,
                ["rewards"] = status == "WIN"
                    ? new JsonArray(new JsonObject { ["type"] = "Crowns", ["quantity"] = BattleCrowns })
                    : new JsonArray(),
                ["chances_by_player"] = Battle.ChancesByPlayer,
                ["elo_delta"] = eloDelta
            };
            if (status != "NO_RESULT")
            {
                // The rating the player has once the finished battle is collected.
                reply["new_elo_rating"] = player.EloRating + eloDelta;
            }
            return Reply.Ok(reply);
        }

        private static JsonObject Team(string id, List<Battle.Fighter> team, List<Battle.Fighter> other)
        {
            var progress = new JsonArray();
            foreach (var fighter in team)
            {
                var scores = new JsonArray();
                foreach (var score in fighter.ScoreByCategory)
                {
                    scores.Add(new JsonObject { ["category_id"] = score.Key, ["score"] = score.Value });
                }
                progress.Add(new JsonObject
                {
                    ["player"] = fighter.Player.Profile(),
                    ["chances"] = fighter.Chances,
                    ["elo_rating"] = fighter.Player.EloRating,
                    ["score_by_categories"] = scores,
                    ["current_streak_category"] = fighter.CurrentCategory
                });
            }
            return new JsonObject
            {
                ["team_id"] = id,
                ["players_progress"] = progress,
                ["categories_won"] = Battle.CategoriesWon(team, other),
                ["questions_guessed"] = Battle.Guessed(team)
            };
        }

        /// <summary>The player's level and points, the stage it plays in (left out once every stage is done) and every stage's rewards.</summary>
        private JsonObject Progress(Player player)
        {
            var stages = store.ProgressStages();
            var progress = new JsonObject
            {
                ["level"] = player.Level,
                ["points"] = player.Points,
                ["stages"] = new JsonArray(stages.Select(stage => (JsonNode) new JsonObject
                {
                    ["number"] = (int) stage["number"],
                    ["rewards"] = stage["rewards"].DeepClone()
                }).ToArray())
            };
            var current = stages.FirstOrDefault(stage => (int) stage["number"] == player.ProgressStage);
            if (current != null)
            {
                progress["stage"] = new JsonObject { ["number"] = player.ProgressStage, ["levels"] = current["levels"].DeepClone() };
            }
            return progress;
        }

        /// <summary>
        /// A stage whose points the player has reached is done: its rewards go to the inventory and the next stage begins,
        /// its points counted from the stage's (the points past the done stage's carried on) and its level moved to them.
        /// </summary>
        private Reply AdvanceStage(Player player)
        {
            var current = store.ProgressStages().FirstOrDefault(stage => (int) stage["number"] == player.ProgressStage);
            var stagePoints = current?["levels"].AsArray().Max(level => (int) level["points"]);
            if (current != null && player.Points >= stagePoints)
            {
                Earnings.AddRewards(player, current["rewards"].AsArray());
                player.ProgressStage++;
                player.Points -= stagePoints.Value;
                Earnings.MoveLevel(store, player);
            }
            return Reply.Ok(Progress(player));
        }

        /// <summary>
        /// The mission of Data/missions.json as the player holds it: new, in progress on a task (those before it finished,
        /// those after it blocked) with the seconds left, its task's reward waiting to be collected, or past its time with
        /// a task left (PENDING_DISMISS); none once dismissed or every reward collected.
        /// </summary>
        private Reply MissionProgress(Player player)
        {
            var mission = store.Mission();
            var secondsLeft = Math.Max(0, Earnings.MissionSecondsLeft(store, player));
            if (player.MissionStatus == "DISMISSED" || player.MissionStatus == "COLLECTED")
            {
                return Reply.NoContent();
            }
            var tasks = new JsonArray();
            foreach (var task in mission["tasks"].AsArray())
            {
                var shown = (JsonObject) task.DeepClone();
                shown["status"] = tasks.Count < player.MissionTask ? "FINISHED" : tasks.Count == player.MissionTask ? "IN_PROGRESS" : "BLOCKED";
                shown["current_progress"] = tasks.Count < player.MissionTask ? (int) task["total_progress"]
                    : tasks.Count == player.MissionTask ? player.MissionProgress : 0;
                tasks.Add(shown);
            }
            return Reply.Ok(new JsonObject
            {
                ["mission"] = new JsonObject
                {
                    ["id"] = (long) mission["id"],
                    ["status"] = player.MissionStatus == "IN_PROGRESS" && secondsLeft == 0 ? "PENDING_DISMISS" : player.MissionStatus,
                    ["seconds_remaining_to_finish"] = secondsLeft, ["tasks"] = tasks
                }
            });
        }

        /// <summary>The reward of the task done (its crowns) collected: the next task begins, or the mission is over after the last.</summary>
        private Reply CollectMissionTask(Player player)
        {
            if (player.MissionStatus != "PENDING_COLLECT")
            {
                return Reply.Error(BadRequest, "no task to collect");
            }
            var tasks = store.Mission()["tasks"].AsArray();
            Earnings.AddCrowns(store, player, (int) tasks[player.MissionTask]["reward"]["quantity"]);
            player.MissionTask++;
            player.MissionProgress = 0;
            player.MissionStatus = player.MissionTask < tasks.Count ? "IN_PROGRESS" : "COLLECTED";
            return Reply.Ok();
        }
    }
}
