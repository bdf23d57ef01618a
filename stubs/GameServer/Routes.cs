// Stands in for the game's HTTP API server: the routes the game's Http*Gateway classes call, each
// answered from the request and the players kept in memory. Paths are taken under the API address,
// e.g. "users/login" or "users/7/inventory".
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace GameServer
{
    public sealed class Routes
    {
        private const int BadRequest = 400;
        private const int InvalidSession = 403;
        private const int NotFound = 404;
        private const int UserNotFoundCode = 301;
        private const int InvalidPasswordCode = 604;
        private const int SecondsBetweenLivesRefills = 1800;
        private const int QuestionsPerCategory = 1;
        private const int PiggyBankCapacity = 1000;
        private const int BoardVideoGold = 20;
        private const int NoSuchGuestCode = 1010;
        private const int BattleHours = 24;
        private const int BattleCrowns = 1;

        private static readonly Regex UserPath = new Regex("^users/(\\d+)(?:/(.*))?$");

        private readonly Store store;
        private readonly Random random = new Random();

        public Routes(Store store)
        {
            this.store = store;
        }

        public Reply Answer(string method, string path, NameValueCollection query, JsonObject body, string session)
        {
            switch (method + " " + path)
            {
                case "POST users":
                    return SignUp(body);
                case "POST users/login":
                    return LogIn(body);
                case "POST users/refresh":
                    return Refresh(body);
                case "POST users/password-reset":
                    return Reply.Ok();
                case "POST users/social-login":
                    return SocialLogIn(body);
                case "POST users/social-account":
                    return Reply.Ok(new JsonObject { ["email"] = store.FindByFacebookId((string) body["id"])?.Email });
            }

            var match = UserPath.Match(path);
            if (!match.Success)
            {
                return Reply.Error(NotFound, "no route " + method + " " + path);
            }
            var player = store.Authorised(session, long.Parse(match.Groups[1].Value));
            if (player == null)
            {
                return Reply.Error(InvalidSession, "invalid session");
            }
            return UserRoute(method, match.Groups[2].Value, query, body, session, player);
        }

        private Reply UserRoute(string method, string resource, NameValueCollection query, JsonObject body,
            string session, Player player)
        {
            switch (method + " " + resource)
            {
                case "GET ":
                    return Reply.Ok(User(player));
                case "PUT ":
                    return SaveAccount(player, body);
                case "PUT social":
                    player.FacebookId = (string) body["id"];
                    return Reply.Ok(new JsonObject { ["id"] = player.Id, ["username"] = player.Username, ["email"] = player.Email });
                case "DELETE social":
                    player.FacebookId = null;
                    return Reply.Ok();
                case "PUT device":
                    return Reply.Ok();
                case "POST logout":
                    store.CloseSession(session);
                    return Reply.Ok();
                case "GET settings":
                    return Reply.Ok(Settings(player));
                case "POST settings":
                    player.Settings = body;
                    return Reply.Ok();
                case "GET app-settings":
                    return Reply.Ok(store.AppSettings());
                case "GET inventory":
                case "GET v2/inventory":
                    return Reply.Ok(Inventory(player));
                case "POST inventory/refill-lives":
                    return RefillLives(player, body);
                case "POST trade-consumables":
                    return Trade(player, (string) body["consumable"]);
                case "POST reward":
                    return VideoReward(player, (string) body["referral"]);
                case "POST v1/questions":
                    return Reply.Ok(new JsonObject { ["questions"] = Questions(body) });
                case "GET v2/products":
                case "GET v3/products":
                    return Reply.Ok(store.Products());
                case "POST purchases":
                    // The stand-in store's receipts are never valid here: a purchase never ends paid.
                    return Reply.Ok(new JsonObject { ["result"] = "invalid_receipt" });
                case "GET v2/subscriptions":
                case "POST v2/subscriptions":
                    return Reply.Ok(new JsonObject { ["is_subscribed"] = false });
                case "GET v1/elo-rating":
                    return Reply.Ok(new JsonObject { ["rating"] = new JsonObject { ["score"] = player.EloRating } });
                case "GET piggy-bank":
                    return Reply.Ok(PiggyBank());
                case "GET quests":
                    return Reply.Ok(new JsonObject { ["quests"] = new JsonArray() });
                case "GET events":
                    return Reply.Ok(new JsonObject { ["active_events"] = new JsonArray(), ["scheduled_next_events"] = new JsonArray() });
                case "GET missions/v2/progress":
                    return Reply.NoContent();
                case "GET v1/invitation/active":
                    return InvitationReply(store.ActiveInvitation(player));
                case "POST v1/invitation/start":
                    return StartInvitation(player, (long) body["guest_id"]);
                case "POST v1/invitation/cancel":
                    return EndInvitation(store.FindInvitation((long) body["invitation_id"], player), "CANCELED");
                case "POST v1/invitation/accept":
                    return EndInvitation(store.FindInvitation((long) body["invitation_id"], player), "ACCEPTED");
                case "POST v1/invitation/reject":
                    return EndInvitation(store.FindInvitation((long) body["invitation_id"], player), "REJECTED");
                case "POST ab-testing/postulation":
                    return Reply.Ok(new JsonObject { ["success"] = false });
                case "GET luckyspin":
                    return Reply.Ok(new JsonObject
                    {
                        ["prizes"] = store.LuckySpinPrizes(), ["remaining_seconds"] = SecondsUntilNextSpin(player)
                    });
                case "POST luckyspin":
                    return SpinLuckySpin(player);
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
                case "GET sylania/favorites":
                    return Reply.Ok(Profiles(player.Favorites.Select(store.FindById).Where(found => found != null)));
                case "POST sylania/favorites":
                    return AddFavorite(player, body);
                case "GET search":
                    return Reply.Ok(Profiles(store.Search(query["username"] ?? query["email"], player.Id)));
            }
            var invitation = Regex.Match(resource, "^v1/invitation/(\\d+)$");
            if (method == "GET" && invitation.Success)
            {
                return InvitationReply(store.FindInvitation(long.Parse(invitation.Groups[1].Value), player));
            }
            return Reply.Error(NotFound, "no route " + method + " users/" + player.Id + "/" + resource);
        }

        /// <summary>Lives back to their limit, paid with the amount of the item the request names.</summary>
        private static Reply RefillLives(Player player, JsonObject body)
        {
            var item = (string) body["item"] ?? "gold";
            var cost = (int?) body["amount"] ?? 1;
            if (Amount(player, item) < cost)
            {
                return Reply.Error(BadRequest, "not enough " + item);
            }
            player.Inventory[item] = Amount(player, item) - cost;
            player.Inventory["live"] = Store.LivesLimit;
            return Reply.Ok();
        }

        /// <summary>One consumable bought at the price the app settings give it.</summary>
        private Reply Trade(Player player, string consumable)
        {
            var price = store.AppSettings()["tradeable_consumables"][consumable];
            var currency = (string) price["currency"];
            var cost = (int) price["cost"];
            var success = Amount(player, currency) >= cost;
            if (success)
            {
                player.Inventory[currency] = Amount(player, currency) - cost;
                player.Inventory[consumable] = Amount(player, consumable) + (int) price["quantity"];
            }
            return Reply.Ok(new JsonObject { ["success"] = success, ["inventory"] = Inventory(player) });
        }

        /// <summary>What watching a video gives: gold on the board, a life when out of lives.</summary>
        private static Reply VideoReward(Player player, string referral)
        {
            var item = referral == "out_of_lives" ? "live" : "gold";
            var quantity = item == "live" ? 1 : BoardVideoGold;
            player.Inventory[item] = Amount(player, item) + quantity;
            return Reply.Ok(new JsonObject { ["rewards"] = new JsonObject { [item] = quantity }, ["applied"] = true });
        }

        /// <summary>One spin a day: the seconds until the next UTC day once the player has spun today.</summary>
        private static int SecondsUntilNextSpin(Player player)
        {
            var now = DateTime.UtcNow;
            if (player.LastLuckySpin == null || player.LastLuckySpin.Value.Date < now.Date)
            {
                return 0;
            }
            return (int) (now.Date.AddDays(1) - now).TotalSeconds;
        }

        private Reply SpinLuckySpin(Player player)
        {
            if (SecondsUntilNextSpin(player) > 0)
            {
                return Reply.Error(BadRequest, "already spun today");
            }
            var prizes = store.LuckySpinPrizes();
            var prize = prizes[random.Next(prizes.Count)];
            var type = (string) prize["type"];
            var amount = (int) prize["amount"];
            player.Inventory[type] = Amount(player, type) + amount;
            player.LastLuckySpin = DateTime.UtcNow;
            return Reply.Ok(new JsonObject
            {
                ["id"] = (int) prize["id"],
                ["can_spin_again"] = false,
                ["reward"] = new JsonArray(new JsonObject { ["amount"] = amount, ["type"] = type }),
                ["next_rewards"] = store.LuckySpinPrizes()
            });
        }

        private static int Amount(Player player, string item)
        {
            int amount;
            return player.Inventory.TryGetValue(item, out amount) ? amount : 0;
        }

        private Reply StartInvitation(Player player, long guestId)
        {
            var guest = store.FindById(guestId);
            if (guest == null || guest.Id == player.Id)
            {
                return Reply.Ok(new JsonObject { ["success"] = false, ["error"] = new JsonObject { ["code"] = NoSuchGuestCode } });
            }
            return InvitationReply(store.Invite(player, guest));
        }

        /// <summary>
        /// Ends a pending invitation in the state asked (an accepted one opens the friendly battle
        /// between its two players); one already ended answers the code of the
        /// state it ended in (1021 accepted, 1022 rejected, else 1020).
        /// </summary>
        private Reply EndInvitation(Invitation invitation, string state)
        {
            if (invitation == null)
            {
                return Reply.Error(NotFound, "no such invitation");
            }
            if (!invitation.IsActive)
            {
                var code = invitation.State == "ACCEPTED" ? 1021 : invitation.State == "REJECTED" ? 1022 : 1020;
                return Reply.Ok(new JsonObject { ["success"] = false, ["error"] = new JsonObject { ["code"] = code, ["reason"] = invitation.State } });
            }
            invitation.State = state;
            if (state == "ACCEPTED")
            {
                store.OpenFriendlyBattle(invitation, DateTime.UtcNow.AddHours(BattleHours));
            }
            return Reply.Ok(new JsonObject { ["success"] = true, ["result"] = Summary(invitation) });
        }

        private static Reply InvitationReply(Invitation invitation)
        {
            if (invitation == null)
            {
                return Reply.NoContent();
            }
            return Reply.Ok(new JsonObject { ["success"] = true, ["result"] = Summary(invitation) });
        }

        private static JsonObject Summary(Invitation invitation)
        {
            return new JsonObject
            {
                ["id"] = invitation.Id,
                ["type"] = "FRIENDLY_TEAM_DUEL",
                ["is_active"] = invitation.IsActive,
                ["state"] = invitation.State,
                ["creator"] = Profile(invitation.Creator),
                ["guest"] = Profile(invitation.Guest)
            };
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
                if (question == null || (int) question["correct"] != (int) guess["guess_index"])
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
            player.Inventory["crown"] = Amount(player, "crown") + (int) stage["rewards"]["crowns"]["amount"];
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

        /// <summary>Right answers score in the category; a wrong one costs a chance and ends the streak.</summary>
        private Reply SendBattleAnswers(Player player, JsonObject body)
        {
            var battle = store.CurrentBattle(player, (string) body["battle_mode"]);
            var fighter = battle?.Find(player.Id);
            if (fighter == null || battle.State != "ACTIVE" || fighter.Chances == 0)
            {
                return Reply.Error(BadRequest, "not playing a battle");
            }
            var category = (string) body["category_id"];
            var questions = store.Questions();
            foreach (var answer in body["answers"] as JsonArray ?? new JsonArray())
            {
                var question = questions.FirstOrDefault(each => (long) each["id"] == (long) answer["question_id"]);
                if (question != null && (int) question["correct"] == (int) answer["answer_index"])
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
                player.Inventory["crown"] = Amount(player, "crown") + BattleCrowns;
            }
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

        private static Reply BattleReply(Battle battle, Player player)
        {
            if (battle == null)
            {
                return Reply.NoContent();
            }
            var status = TeamStatus(battle, player);
            return Reply.Ok(new JsonObject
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
                ["elo_delta"] = 0
            });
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
                    ["player"] = Profile(fighter.Player),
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

        private Reply AddFavorite(Player player, JsonObject body)
        {
            var friend = store.FindById((long) body["id"]);
            if (friend == null)
            {
                return Reply.Error(NotFound, "no such player");
            }
            if (!player.Favorites.Contains(friend.Id))
            {
                player.Favorites.Add(friend.Id);
            }
            return Reply.Ok();
        }

        private Reply SignUp(JsonObject body)
        {
            var email = (string) body["email"];
            if (string.IsNullOrEmpty(email) || store.FindByEmail(email) != null)
            {
                return Reply.Error(BadRequest, "email taken");
            }
            var player = store.SignUp(email);
            return Reply.Ok(UserDetail(player, true), store.OpenSession(player));
        }

        /// <summary>The player the Facebook account (else the email) belongs to, or a new one linked to it.</summary>
        private Reply SocialLogIn(JsonObject body)
        {
            var facebookId = (string) body["id"];
            var email = (string) body["email"];
            var player = store.FindByFacebookId(facebookId) ?? (string.IsNullOrEmpty(email) ? null : store.FindByEmail(email));
            var isNew = player == null;
            if (isNew)
            {
                player = store.SignUp(email);
            }
            player.FacebookId = facebookId;
            return Reply.Ok(UserDetail(player, isNew), store.OpenSession(player));
        }

        private Reply LogIn(JsonObject body)
        {
            var player = store.FindByEmail((string) body["email"]);
            if (player == null)
            {
                return Reply.Code(BadRequest, UserNotFoundCode);
            }
            var password = (string) body["password"];
            if (player.Password != null && player.Password != password)
            {
                return Reply.Code(BadRequest, InvalidPasswordCode);
            }
            return Reply.Ok(UserDetail(player, false), store.OpenSession(player));
        }

        private Reply Refresh(JsonObject body)
        {
            var player = store.FindByUsername((string) body["username"]);
            return player == null
                ? Reply.Code(BadRequest, UserNotFoundCode)
                : Reply.Ok(UserDetail(player, false), store.OpenSession(player));
        }

        private static Reply SaveAccount(Player player, JsonObject body)
        {
            player.Username = (string) body["username"] ?? player.Username;
            player.Country = (string) body["country"] ?? player.Country;
            player.Password = (string) body["new_password"] ?? player.Password;
            return Reply.Ok();
        }

        private static JsonObject UserDetail(Player player, bool isNew)
        {
            return new JsonObject
            {
                ["id"] = player.Id,
                ["email"] = player.Email,
                ["username"] = player.Username,
                ["has_pass"] = player.Password != null,
                ["is_new_user"] = isNew
            };
        }

        private static JsonObject User(Player player)
        {
            return new JsonObject
            {
                ["id"] = player.Id,
                ["email"] = player.Email,
                ["username"] = player.Username,
                ["country"] = player.Country
            };
        }

        private static JsonObject PiggyBank()
        {
            return new JsonObject
            {
                ["gold_reward"] = 0,
                ["gold_capacity"] = PiggyBankCapacity,
                ["percentage"] = 0,
                ["milestone"] = 0,
                ["product_id"] = "piggy_bank"
            };
        }

        private static JsonObject Profiles(IEnumerable<Player> players)
        {
            var list = new JsonArray();
            foreach (var each in players)
            {
                list.Add(Profile(each));
            }
            return new JsonObject { ["list"] = list };
        }

        private static JsonObject Profile(Player player)
        {
            return new JsonObject
            {
                ["id"] = player.Id,
                ["username"] = player.Username,
                ["fb_show_name"] = false,
                ["fb_show_picture"] = false,
                ["seconds_since_last_activity"] = 0
            };
        }

        /// <summary>The settings as posted, their "true"/"false" texts read back as booleans.</summary>
        private static JsonObject Settings(Player player)
        {
            var settings = new JsonObject();
            foreach (var entry in player.Settings)
            {
                settings[entry.Key] = entry.Value?.ToString() == "true";
            }
            return settings;
        }

        private static JsonObject Inventory(Player player)
        {
            var inventory = new JsonObject();
            foreach (var item in player.Inventory)
            {
                inventory[item.Key] = new JsonObject { ["amount"] = item.Value };
            }
            return new JsonObject
            {
                ["inventory"] = inventory,
                ["refill"] = new JsonObject
                {
                    ["live"] = new JsonObject
                    {
                        ["limit"] = Store.LivesLimit,
                        ["seconds_between_refills"] = SecondsBetweenLivesRefills,
                        ["seconds_until_refill"] = -1
                    }
                }
            };
        }

        /// <summary>Questions of the data file in the asked language, one per asked category.</summary>
        private JsonArray Questions(JsonObject body)
        {
            var language = (string) body["language"];
            var categories = (body["categories_id"] as JsonArray ?? new JsonArray()).Select(category => (string) category);
            var pool = QuestionsIn(language);
            var chosen = categories
                .SelectMany(category => pool.Where(question => (string) question["category"] == category).Take(QuestionsPerCategory));
            return new JsonArray(chosen.ToArray());
        }

        /// <summary>The data file's questions in the language, or all of them when none is in it.</summary>
        private List<JsonNode> QuestionsIn(string language)
        {
            var all = store.Questions().Select(question => question.DeepClone()).ToList();
            var inLanguage = all.Where(question => (string) question["language"] == language).ToList();
            return inLanguage.Count > 0 ? inLanguage : all;
        }
    }
}
