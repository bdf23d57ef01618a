// Stands in for the game's HTTP API server: what a player's play earns on the way. Crowns and characters won are worth
// points (Data/progress.json), which move the level within the progress stage played; each answer counts for the
// mission's task in play (Data/missions.json); each right answer puts gold in the piggy bank's jar, up to its capacity.
// Rewards (a stage's, a quest's, an event's) go to the inventory.
using System;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public static class Earnings
    {
        public const int PiggyBankCapacity = 1000;
        public const int PiggyBankGoldPerRightAnswer = 10;

        /// <summary>Crowns won (a classic game, a streaks stage, a battle, a mission's task): to the inventory, with their points.</summary>
        public static void AddCrowns(Store store, Player player, int crowns)
        {
            player.Inventory["crown"] = player.Amount("crown") + crowns;
            AddPoints(store, player, crowns * (int) store.PointsWorth()["crown"]);
        }

        /// <summary>A character won in a classic game: its points.</summary>
        public static void AddCharacter(Store store, Player player)
        {
            AddPoints(store, player, (int) store.PointsWorth()["character"]);
        }

        /// <summary>
        /// The level of the stage played is the last one whose points the player has reached (its first one below them);
        /// past the last stage the level stays.
        /// </summary>
        public static void MoveLevel(Store store, Player player)
        {
            var stage = store.ProgressStages().FirstOrDefault(each => (int) each["number"] == player.ProgressStage);
            if (stage == null)
            {
                return;
            }
            var levels = stage["levels"].AsArray();
            player.Level = levels.Where(level => (int) level["points"] <= player.Points).Select(level => (int) level["level"])
                .DefaultIfEmpty((int) levels[0]["level"]).Max();
        }

        /// <summary>
        /// An answer in any mode: the mission's task in play counts it when it is of the task's kind (any answer, a right
        /// one, a right one in the task's category) and waits for its reward to be collected once its goal is reached;
        /// a right answer fills the jar.
        /// </summary>
        public static void Answered(Store store, Player player, string category, bool right)
        {
            if (right)
            {
                player.PiggyBankGold = Math.Min(PiggyBankCapacity, player.PiggyBankGold + PiggyBankGoldPerRightAnswer);
            }
            if (player.MissionStatus != "IN_PROGRESS" || MissionSecondsLeft(store, player) <= 0)
            {
                return;
            }
            var task = store.Mission()["tasks"][player.MissionTask];
            var type = (string) task["type"];
            var counts = type == "ANSWER_QUESTION" || right && (type == "CORRECT_ANSWER" || type == "CATEGORY_CORRECT_ANSWER" &&
                string.Equals((string) task["parameters"]["category"], category, StringComparison.OrdinalIgnoreCase));
            if (counts && ++player.MissionProgress >= (int) task["total_progress"])
            {
                player.MissionStatus = "PENDING_COLLECT";
            }
        }

        /// <summary>The seconds the mission has left: all of them until it is started.</summary>
        public static int MissionSecondsLeft(Store store, Player player)
        {
            return (int) store.Mission()["seconds_to_finish"] -
                   (player.MissionStarted == null ? 0 : (int) (DateTime.UtcNow - player.MissionStarted.Value).TotalSeconds);
        }

        /// <summary>Rewards ({type, quantity}: a stage's, a quest's, an event's) to the inventory.</summary>
        public static void AddRewards(Player player, JsonArray rewards)
        {
            foreach (var reward in rewards)
            {
                var item = InventoryItem((string) reward["type"]);
                player.Inventory[item] = player.Amount(item) + (int) reward["quantity"];
            }
        }

        /// <summary>The inventory's name of a reward's type or a price's currency (the events' "crowns" is kept as "crown").</summary>
        public static string InventoryItem(string type)
        {
            return type == "crowns" ? "crown" : type;
        }

        private static void AddPoints(Store store, Player player, int points)
        {
            player.Points += points;
            MoveLevel(store, player);
        }
    }
}
