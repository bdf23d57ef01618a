// Stands in for the game's HTTP API server: one player the server keeps in memory while it runs.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
    public sealed class Player
    {
        public Player(long id, string email, string username)
        {
            Id = id;
            Email = email;
            Username = username;
        }

        public long Id { get; }
        public string Email { get; }
        public string Username { get; set; }
        public string Password { get; set; }
        public string Country { get; set; }

        /// <summary>The Facebook account linked to the player, or null.</summary>
        public string FacebookId { get; set; }

        /// <summary>Amounts by consumable name as the inventory resource names them (gold, live, bomb, ...).</summary>
        public Dictionary<string, int> Inventory { get; } = new Dictionary<string, int>();

        public int EloRating { get; set; }

        /// <summary>When the player last spun the lucky spin (UTC), or null.</summary>
        public DateTime? LastLuckySpin { get; set; }

        /// <summary>How many times the player spun the lucky spin on the day of the last spin.</summary>
        public int LuckySpinsThatDay { get; set; }

        /// <summary>When the life now refilling began to refill (UTC), or null while lives are full.</summary>
        public DateTime? LivesRefillFrom { get; set; }

        /// <summary>Until when (UTC) each consumable's pass bought with a timed deal lasts, by consumable name.</summary>
        public Dictionary<string, DateTime> Passes { get; } = new Dictionary<string, DateTime>();

        /// <summary>
        /// The mission's status (NEW until started, IN_PROGRESS, PENDING_COLLECT while a task's reward waits) and when it was
        /// started (UTC), or null; DISMISSED once dismissed, COLLECTED once every task's reward is collected.
        /// </summary>
        public string MissionStatus { get; set; } = "NEW";

        public DateTime? MissionStarted { get; set; }

        /// <summary>The index of the mission's task in play (those before it are finished) and what the player did of it.</summary>
        public int MissionTask { get; set; }

        public int MissionProgress { get; set; }

        /// <summary>The gold the piggy bank's jar holds.</summary>
        public int PiggyBankGold { get; set; }

        public Streak Streak { get; } = new Streak();

        /// <summary>How far the player got in each kind of quest (ANSWER_QUESTIONS, CORRECT_ANSWER), and the quests collected.</summary>
        public Dictionary<string, int> QuestProgress { get; } = new Dictionary<string, int>();

        public List<long> QuestsCollected { get; } = new List<long>();

        public EventProgress EventProgress { get; } = new EventProgress();

        /// <summary>How many questions of each category the player was dealt for battles.</summary>
        public Dictionary<string, int> QuestionsDealt { get; } = new Dictionary<string, int>();

        /// <summary>
        /// The player's level (0 at first: the client's progress tutorial waits for level 1), its points
        /// and the progress stage it plays in (from 1; past the last, all are done).
        /// </summary>
        public int Level { get; set; }

        public int Points { get; set; }

        public int ProgressStage { get; set; } = 1;

        /// <summary>The ids of the players this one marked as favorites.</summary>
        public List<long> Favorites { get; } = new List<long>();

        /// <summary>The device the player's game last registered (at sign-up or PUT device; its push token is notification_id), as sent, or null.</summary>
        public JsonObject Device { get; set; }

        /// <summary>The settings the player last posted, as sent.</summary>
        public JsonObject Settings { get; set; } = new JsonObject();

        public int Amount(string item)
        {
            int amount;
            return Inventory.TryGetValue(item, out amount) ? amount : 0;
        }

        /// <summary>A life spent (a wrong answer, a resigned turn): the refill starts when lives were full.</summary>
        public void SpendLife(int limit)
        {
            if (Amount("live") >= limit || LivesRefillFrom == null)
            {
                LivesRefillFrom = DateTime.UtcNow;
            }
            Inventory["live"] = Math.Max(0, Amount("live") - 1);
        }

        /// <summary>The player as others see it (a friend, an opponent).</summary>
        public JsonObject Profile()
        {
            return new JsonObject
            {
                ["id"] = Id,
                ["username"] = Username,
                ["fb_show_name"] = false,
                ["fb_show_picture"] = false,
                ["seconds_since_last_activity"] = 0
            };
        }
    }
}
