// Stands in for the game's HTTP API server: the classic games under "users/{id}/games" that
// HttpClassicModeGateway calls. A turn deals one spin: a question of a random category, or, with three
// charges, one question per category still to crown. A right answer adds a charge or a crown and deals
// the next spin; a wrong one passes the turn; six crowns win the game. Each question comes with a second chance
// question of its category, and the consumables an answer reports spent leave the player's inventory.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace GameServer
{
    public sealed class ClassicRoutes
    {
        private const int BadRequest = 400;
        private const int NotFound = 404;
        private const int ChargesForACrown = 3;
        private const int ExpirationDays = 2;
        private static readonly string[] Categories = { "HISTORY", "GEOGRAPHY", "ARTS", "SPORTS", "ENTERTAINMENT", "SCIENCE" };
        private static readonly Regex GamePath = new Regex("^games/(\\d+)(/.*)?$");

        private readonly Store store;
        private readonly List<ClassicGame> games = new List<ClassicGame>();
        private readonly Random random = new Random();

        public ClassicRoutes(Store store)
        {
            this.store = store;
        }

        /// <summary>The answer to a route under the logged player's resource, or null when the route is not one of these.</summary>
        public Reply Answer(string method, string path, Player player, JsonObject body)
        {
            if (path == "games" || path == "v4/games")
            {
                return method == "POST" && path == "games" ? Create(player, body)
                    : method == "GET" ? Reply.Ok(new JsonObject { ["list"] = new JsonArray(MyGames(player).ToArray()) })
                    : null;
            }
            var match = GamePath.Match(path);
            if (!match.Success)
            {
                return null;
            }
            var game = games.FirstOrDefault(each => each.Id == long.Parse(match.Groups[1].Value) && each.Has(player));
            if (game == null)
            {
                return Reply.Error(NotFound, "no game " + match.Groups[1].Value);
            }
            switch (method + " " + match.Groups[2].Value)
            {
                case "GET ":
                    return Reply.Ok(View(game, player));
                case "PUT /answers":
                    return SendAnswers(game, player, body);
                case "POST /resign":
                    End(game, 1 - game.NumberOf(player), "RESIGNED");
                    return Reply.Ok(View(game, player));
                case "POST /resign_turn":
                    // the friend's first turn, even resigned, ends the wait for their approval
                    if (game.Status == "PENDING_APPROVAL" && game.NumberOf(player) == 1)
                    {
                        game.Status = "ACTIVE";
                    }
                    player.SpendLife(Store.LivesLimit);
                    PassTurn(game);
                    return Reply.Ok();
                case "DELETE ":
                    End(game, -1, "REJECTED");
                    return Reply.Ok();
            }
            return null;
        }

        /// <summary>
        /// A random game joins one that waits for a second player to play its turn, else waits itself; a friend's game
        /// waits for the friend's approval.
        /// </summary>
        private Reply Create(Player player, JsonObject body)
        {
            var language = (string) body["language"];
            if ((string) body["opponent_selection_type"] == "FRIENDS")
            {
                var friend = store.FindById((long) body["opponent"]["id"]);
                if (friend == null)
                {
                    return Reply.Error(BadRequest, "no such opponent");
                }
                var invitation = New(language, player, friend, false);
                invitation.Status = "PENDING_APPROVAL";
                return Reply.Ok(View(invitation, player));
            }
            var waiting = games.FirstOrDefault(game => game.IsRandom && game.Players[1] == null && game.Players[0] != player && game.Turn == 1 &&
                                                       game.Language == language && game.Status == "ACTIVE");
            if (waiting != null)
            {
                waiting.Players[1] = player;
                return Reply.Ok(View(waiting, player));
            }
            return Reply.Ok(View(New(language, player, null, true), player));
        }

        private ClassicGame New(string language, Player playerOne, Player playerTwo, bool isRandom)
        {
            var game = new ClassicGame(games.Count + 1, language, playerOne, playerTwo, isRandom);
            games.Add(game);
            return game;
        }

        private IEnumerable<JsonNode> MyGames(Player player)
        {
            return games.Where(game => game.Has(player)).Select(game => (JsonNode) View(game, player)).ToList();
        }

        /// <summary>The last guess of the turn decides it: the earlier ones are those a double guess lets fail.</summary>
        private Reply SendAnswers(ClassicGame game, Player player, JsonObject body)
        {
            var me = game.NumberOf(player);
            var answers = body["answers"] as JsonArray;
            if (game.Status == "ENDED" || game.Turn != me || game.Spin == null || answers == null || answers.Count == 0)
            {
                return Reply.Error(BadRequest, "not your turn");
            }
            SpendConsumables(player, body["consumables"]?["items"] as JsonArray);
            var guess = answers[answers.Count - 1];
            var question = store.Questions().FirstOrDefault(each => (long) each["id"] == (long) guess["id"]);
            var right = question != null && (int) question["correct"] == (int) guess["answer"];
            QuestsRoutes.Answered(player, right);
            game.Spin = null;
            if (me == 1)
            {
                // the friend's first answer accepts the game; the creator's answers leave it waiting
                game.Status = "ACTIVE";
            }
            var crowned = (string) body["type"] == "CROWN";
            Earnings.Answered(store, player, (string) question?["category"], right);
            if (!right)
            {
                player.SpendLife(Store.LivesLimit);
                if (crowned)
                {
                    game.Charges[me] = 0;
                }
                PassTurn(game);
            }
            else if (crowned)
            {
                game.Charges[me] = 0;
                game.Crowns[me].Add(((string) question["category"]).ToUpperInvariant());
                Earnings.AddCharacter(store, player);
                if (game.Crowns[me].Count == Categories.Length)
                {
                    End(game, me, "NORMAL");
                }
            }
            else
            {
                game.Charges[me] = Math.Min(ChargesForACrown, game.Charges[me] + 1);
            }
            return Reply.Ok(View(game, player));
        }

        /// <summary>The power-ups and gold the turn spent on the device (items of "item" and "amount").</summary>
        private static void SpendConsumables(Player player, JsonArray items)
        {
            foreach (var item in items ?? new JsonArray())
            {
                var name = (string) item["item"];
                player.Inventory[name] = Math.Max(0, player.Amount(name) - (int) item["amount"]);
            }
        }

        private static void PassTurn(ClassicGame game)
        {
            game.Spin = null;
            game.Turn = 1 - game.Turn;
            if (game.Turn == 0)
            {
                game.RoundNumber++;
            }
        }

        private void End(ClassicGame game, int winner, string reason)
        {
            game.Status = "ENDED";
            game.Winner = winner;
            game.EndedReason = reason;
            game.Ended = DateTime.UtcNow;
            game.Spin = null;
            if (winner >= 0 && game.Players[winner] != null)
            {
                Earnings.AddCrowns(store, game.Players[winner], CrownsReward());
            }
        }

        /// <summary>The crowns a won game gives, as the app settings say.</summary>
        private int CrownsReward()
        {
            return (int) store.AppSettings()["classic_mode"]["rewards"]["win_game_crowns_reward"];
        }

        /// <summary>The game as the player sees it; in the player's turn, with the spin to answer.</summary>
        private JsonObject View(ClassicGame game, Player player)
        {
            var me = game.NumberOf(player);
            var opponent = game.Players[1 - me];
            var myTurn = game.Status != "ENDED" && game.Turn == me;
            if (myTurn && game.Spin == null)
            {
                game.Spin = Deal(game, me);
            }
            var view = new JsonObject
            {
                ["id"] = game.Id,
                ["language"] = game.Language,
                ["type"] = "NORMAL",
                ["opponent"] = opponent?.Profile() ?? new JsonObject(),
                ["my_turn"] = myTurn,
                ["enough_lives_to_play"] = player.Amount("live") > 0,
                ["game_status"] = game.Status,
                ["sub_status"] = game.Status == "PENDING_APPROVAL" ? "P2_WAITING_FIRST_TURN" : null,
                ["round_number"] = game.RoundNumber,
                ["my_player_number"] = me + 1,
                ["player_one"] = PlayerView(game, 0),
                ["player_two"] = PlayerView(game, 1),
                ["created"] = Date(game.Created),
                ["expiration_date"] = Date(game.Created.AddDays(ExpirationDays)),
                ["is_random"] = game.IsRandom,
                ["crown_limit_reached"] = new JsonObject { ["reached"] = false },
                ["events"] = new JsonArray()
            };
            if (myTurn)
            {
                view["spins_data"] = new JsonObject { ["spins"] = new JsonArray(game.Spin.DeepClone()) };
            }
            if (game.Status == "ENDED")
            {
                view["win"] = game.Winner == me;
                view["ended_date"] = Date(game.Ended.Value);
                view["ended_reason"] = game.EndedReason;
                if (game.Winner == me)
                {
                    view["events"] = new JsonArray(new JsonObject { ["type"] = "GAME_ENDED", ["crowns_reward"] = CrownsReward() });
                }
            }
            return view;
        }

        private static JsonObject PlayerView(ClassicGame game, int number)
        {
            return new JsonObject
            {
                ["charges"] = game.Charges[number],
                ["crowns"] = new JsonArray(game.Crowns[number].Select(crown => (JsonNode) crown).ToArray())
            };
        }

        /// <summary>A NORMAL spin of one random category, or, with three charges, a CROWN spin of every category still to crown.</summary>
        private JsonObject Deal(ClassicGame game, int number)
        {
            var crown = game.Charges[number] >= ChargesForACrown;
            var categories = crown
                ? Categories.Where(category => !game.Crowns[number].Contains(category)).ToList()
                : new List<string> { Categories[random.Next(Categories.Length)] };
            return new JsonObject
            {
                ["type"] = crown ? "CROWN" : "NORMAL",
                ["second_chance_available"] = true,
                ["questions"] = new JsonArray(categories.Select(category => (JsonNode) QuestionGroup(game.Language, category)).ToArray())
            };
        }

        private JsonObject QuestionGroup(string language, string category)
        {
            var all = store.Questions().ToList();
            var inLanguage = all.Where(question => (string) question["language"] == language).ToList();
            var pool = (inLanguage.Count > 0 ? inLanguage : all)
                .Where(question => string.Equals((string) question["category"], category, StringComparison.OrdinalIgnoreCase))
                .OrderBy(_ => random.Next()).ToList();
            return new JsonObject
            {
                ["question"] = Question(pool[0], category),
                ["powerup_question"] = Question(pool[pool.Count > 1 ? 1 : 0], category),
                ["second_chance_question"] = Question(pool[Math.Min(2, pool.Count - 1)], category)
            };
        }

        private static JsonObject Question(JsonNode question, string category)
        {
            return new JsonObject
            {
                ["id"] = (long) question["id"],
                ["text"] = (string) question["text"],
                ["answers"] = question["answers"].DeepClone(),
                ["correct_answer"] = (int) question["correct"],
                ["category"] = category,
                ["type"] = "NORMAL",
                ["media_type"] = "NORMAL"
            };
        }

        private static string Date(DateTime time)
        {
            return time.ToString("MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture) + " +0";
        }
    }
}
