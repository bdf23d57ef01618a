// Stands in for the game's HTTP API server: the players and sessions kept in memory, and the data
// files beside the program (app settings and the made-up questions).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public sealed class Store
    {
        public const int LivesLimit = 5;

        /// <summary>
        /// The country a new player is placed in: the game's server takes it from where the player signs up, and this
        /// machine's address is in no country, so every new player here is in this made-up one.
        /// </summary>
        public const string NewPlayersCountry = "AR";

        private readonly object gate = new object();
        private readonly List<Player> players = new List<Player>();
        private readonly List<Battle> battles = new List<Battle>();
        private readonly List<Invitation> invitations = new List<Invitation>();
        private readonly Dictionary<string, long> sessions = new Dictionary<string, long>();
        private readonly string dataFolder;

        public Store(string dataFolder)
        {
            this.dataFolder = dataFolder;
        }

        public JsonObject AppSettings()
        {
            return (JsonObject) JsonNode.Parse(File.ReadAllText(Path.Combine(dataFolder, "app-settings.json")));
        }

        public JsonObject Products()
        {
            return (JsonObject) JsonNode.Parse(File.ReadAllText(Path.Combine(dataFolder, "products.json")));
        }

        public JsonArray LuckySpinPrizes()
        {
            return (JsonArray) JsonNode.Parse(File.ReadAllText(Path.Combine(dataFolder, "lucky-spin.json")));
        }

        public JsonArray Quests()
        {
            return (JsonArray) JsonNode.Parse(File.ReadAllText(Path.Combine(dataFolder, "quests.json")));
        }

        public JsonObject Mission()
        {
            return (JsonObject) JsonNode.Parse(File.ReadAllText(Path.Combine(dataFolder, "missions.json")));
        }

        public JsonObject LiveEvent()
        {
            return (JsonObject) JsonNode.Parse(File.ReadAllText(Path.Combine(dataFolder, "events.json")));
        }

        public JsonArray StreakStages()
        {
            return JsonNode.Parse(File.ReadAllText(Path.Combine(dataFolder, "streaks.json")))["stages"].DeepClone().AsArray();
        }

        public JsonArray ProgressStages()
        {
            return JsonNode.Parse(File.ReadAllText(Path.Combine(dataFolder, "progress.json")))["stages"].DeepClone().AsArray();
        }

        /// <summary>The points a crown and a character are worth ("crown", "character").</summary>
        public JsonObject PointsWorth()
        {
            return JsonNode.Parse(File.ReadAllText(Path.Combine(dataFolder, "progress.json")))["points"].DeepClone().AsObject();
        }

        public JsonArray Questions()
        {
            return (JsonArray) JsonNode.Parse(File.ReadAllText(Path.Combine(dataFolder, "questions.json")));
        }

        /// <summary>A new player with the first free username taken from the email (else the name given), and the initial bundle.</summary>
        public Player SignUp(string email, string nameWithoutEmail = "player")
        {
            lock (gate)
            {
                var name = string.IsNullOrEmpty(email) ? nameWithoutEmail : email.Split('@')[0];
                var username = name;
                for (var suffix = 2; players.Any(player => player.Username == username); suffix++)
                {
                    username = name + suffix;
                }
                var created = new Player(players.Count + 1, email, username) { Country = NewPlayersCountry };
                var settings = AppSettings();
                created.Inventory["gold"] = (int) settings["initial_bundle"]["gold"];
                created.Inventory["live"] = LivesLimit;
                created.Inventory["bomb"] = 1;
                created.Inventory["skip"] = 1;
                created.Inventory["double_guess"] = 1;
                created.Inventory["extra_time"] = 1;
                created.Inventory["ticket"] = 0;
                created.EloRating = (int) settings["elo_settings"]["initial"];
                players.Add(created);
                return created;
            }
        }

        public Player FindByEmail(string email)
        {
            lock (gate)
            {
                return players.FirstOrDefault(player => string.Equals(player.Email, email, StringComparison.OrdinalIgnoreCase));
            }
        }

        public Player FindByFacebookId(string facebookId)
        {
            lock (gate)
            {
                return players.FirstOrDefault(player => facebookId != null && player.FacebookId == facebookId);
            }
        }

        public Player FindByUsername(string username)
        {
            lock (gate)
            {
                return players.FirstOrDefault(player => player.Username == username);
            }
        }

        public Player FindById(long id)
        {
            lock (gate)
            {
                return players.FirstOrDefault(player => player.Id == id);
            }
        }

        /// <summary>The players whose username or email starts with the text, the searching one left out.</summary>
        public List<Player> Search(string text, long searcher)
        {
            lock (gate)
            {
                return players.Where(player => player.Id != searcher && !string.IsNullOrEmpty(text) &&
                        (player.Username.StartsWith(text, StringComparison.OrdinalIgnoreCase) ||
                         (player.Email ?? string.Empty).StartsWith(text, StringComparison.OrdinalIgnoreCase)))
                    .ToList();
            }
        }

        /// <summary>The player's battle in the mode that the player has not collected yet, or null.</summary>
        public Battle CurrentBattle(Player player, string mode)
        {
            lock (gate)
            {
                return battles.LastOrDefault(battle => battle.Mode == mode && battle.Find(player.Id) != null &&
                                                       !battle.Collected.Contains(player.Id));
            }
        }

        /// <summary>Joins another player's battle waiting for an opponent in the mode, else opens one.</summary>
        public Battle JoinBattle(Player player, string mode, DateTime finishTime)
        {
            lock (gate)
            {
                var waiting = battles.FirstOrDefault(battle => battle.Mode == mode && battle.State == "WAITING_OPPONENTS" &&
                                                               battle.Find(player.Id) == null);
                if (waiting != null)
                {
                    waiting.TeamB.Add(new Battle.Fighter(player));
                    return waiting;
                }
                var opened = new Battle(battles.Count + 1, mode, player, finishTime);
                battles.Add(opened);
                return opened;
            }
        }

        /// <summary>A friendly battle between an accepted invitation's creator and guest.</summary>
        public void OpenFriendlyBattle(Invitation invitation, DateTime finishTime)
        {
            lock (gate)
            {
                var opened = new Battle(battles.Count + 1, "FRIENDLY_TEAM_DUEL", invitation.Creator, finishTime);
                opened.TeamB.Add(new Battle.Fighter(invitation.Guest));
                battles.Add(opened);
            }
        }

        public Invitation Invite(Player creator, Player guest)
        {
            lock (gate)
            {
                var invitation = new Invitation(invitations.Count + 1, creator, guest);
                invitations.Add(invitation);
                return invitation;
            }
        }

        /// <summary>The invitation with that id if the player is its creator or its guest.</summary>
        public Invitation FindInvitation(long id, Player player)
        {
            lock (gate)
            {
                return invitations.FirstOrDefault(invitation => invitation.Id == id && invitation.Concerns(player));
            }
        }

        public Invitation ActiveInvitation(Player player)
        {
            lock (gate)
            {
                return invitations.LastOrDefault(invitation => invitation.IsActive && invitation.Concerns(player));
            }
        }

        public string OpenSession(Player player)
        {
            lock (gate)
            {
                var session = Guid.NewGuid().ToString("N");
                sessions[session] = player.Id;
                return session;
            }
        }

        public void CloseSession(string session)
        {
            lock (gate)
            {
                sessions.Remove(session);
            }
        }

        /// <summary>The player whose id the path names, if the session is that player's.</summary>
        public Player Authorised(string session, long id)
        {
            lock (gate)
            {
                long owner;
                if (session == null || !sessions.TryGetValue(session, out owner) || owner != id)
                {
                    return null;
                }
                return players.First(player => player.Id == id);
            }
        }
    }
}
