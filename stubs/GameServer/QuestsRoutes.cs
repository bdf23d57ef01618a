// Stands in for the game's HTTP API server: the player's quests of the day, those in Data/quests.json. The questions the
// player answers in classic games advance them (every answer an ANSWER_QUESTIONS quest, a right one a CORRECT_ANSWER
// quest); a finished quest collected pays its reward and leaves the list.
using System;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace GameServer
{
    public sealed class QuestsRoutes
    {
        private const int BadRequest = 400;

        private static readonly Regex CollectRoute = new Regex("^POST quests/(\\d+)/collect$");

        private readonly Store store;

        public QuestsRoutes(Store store)
        {
            this.store = store;
        }

        /// <summary>The answer to a route under the logged player's resource, or null when the route is not one of these.</summary>
        public Reply Answer(string route, Player player)
        {
            if (route == "GET quests")
            {
                return Reply.Ok(Quests(player));
            }
            var collect = CollectRoute.Match(route);
            return collect.Success ? Collect(player, long.Parse(collect.Groups[1].Value)) : null;
        }

        /// <summary>A question answered in a classic game.</summary>
        public static void Answered(Player player, bool right)
        {
            Advance(player, "ANSWER_QUESTIONS");
            if (right)
            {
                Advance(player, "CORRECT_ANSWER");
            }
        }

        private static void Advance(Player player, string type)
        {
            player.QuestProgress[type] = Progress(player, type) + 1;
        }

        private static int Progress(Player player, string type)
        {
            return player.QuestProgress.TryGetValue(type, out var progress) ? progress : 0;
        }

        /// <summary>The quests not collected yet, with the player's progress, and the seconds until the next UTC day.</summary>
        private JsonObject Quests(Player player)
        {
            var quests = new JsonArray();
            foreach (var quest in store.Quests().Where(quest => !player.QuestsCollected.Contains((long) quest["id"])))
            {
                var shown = (JsonObject) quest.DeepClone();
                shown["progress"] = Math.Min(Progress(player, (string) quest["type"]), (int) quest["goal"]);
                quests.Add(shown);
            }
            return new JsonObject
            {
                ["quests"] = quests,
                ["remaining_seconds"] = (int) (DateTime.UtcNow.Date.AddDays(1) - DateTime.UtcNow).TotalSeconds
            };
        }

        private Reply Collect(Player player, long id)
        {
            var quest = store.Quests().FirstOrDefault(each => (long) each["id"] == id);
            if (quest == null || player.QuestsCollected.Contains(id) || Progress(player, (string) quest["type"]) < (int) quest["goal"])
            {
                return Reply.Error(BadRequest, "no finished quest " + id);
            }
            Earnings.AddRewards(player, quest["reward"].AsArray());
            player.QuestsCollected.Add(id);
            return Reply.Ok(Quests(player));
        }
    }
}
