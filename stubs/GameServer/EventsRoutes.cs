// Stands in for the game's HTTP API server: the live event of Data/events.json (its calendar, its challenges
// started and completed, the tickets gift) and the bingo cards played for its challenges (answers scored, a won
// card's reward named; completing its challenge pays it into the inventory).
using System;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public sealed class EventsRoutes
    {
        private const int BadRequest = 400;

        private readonly Store store;

        public EventsRoutes(Store store)
        {
            this.store = store;
        }

        /// <summary>The answer to a route under the logged player's resource, or null when the route is not one of these.</summary>
        public Reply Answer(string route, Player player, JsonObject body)
        {
            var liveEvent = store.LiveEvent();
            var progress = player.EventProgress;
            var eventPath = "POST events/" + (int) liveEvent["event_id"] + "/challenge/";
            switch (route)
            {
                case "GET events":
                    return Reply.Ok(new JsonObject
                    {
                        ["active_events"] = new JsonArray(ActiveEvent(liveEvent, progress)),
                        ["scheduled_next_events"] = new JsonArray()
                    });
                case "POST events/tickets-gift":
                    return TicketsGift(liveEvent, player);
                case "POST bingo/answers":
                    return ScoreAnswers(player, body);
                case "POST bingo/rewards":
                    return PayCard(liveEvent, player);
            }
            if (route == eventPath + "start")
            {
                return StartChallenge(liveEvent, player);
            }
            if (route == eventPath + "complete")
            {
                return CompleteChallenge(liveEvent, player);
            }
            return null;
        }

        /// <summary>
        /// The event as the player holds it: the challenges done are completed, the next one available, the rest
        /// locked; it ends at the start of a UTC day, "days" days after today's.
        /// </summary>
        private static JsonObject ActiveEvent(JsonObject liveEvent, EventProgress progress)
        {
            var challenges = liveEvent["challenges"].AsArray().Select((challenge, index) =>
            {
                var shown = (JsonObject) challenge.DeepClone();
                shown["index"] = index;
                shown["attempts"] = index == progress.Completed ? progress.Attempts : 0;
                shown["status"] = index < progress.Completed ? "completed" : index == progress.Completed ? "available" : "locked";
                return (JsonNode) shown;
            });
            var end = DateTime.UtcNow.Date.AddDays((int) liveEvent["days"]);
            return new JsonObject
            {
                ["event_id"] = (int) liveEvent["event_id"],
                ["seconds_left"] = (int) (end - DateTime.UtcNow).TotalSeconds,
                ["rewards"] = liveEvent["rewards"].DeepClone(),
                ["showdown"] = new JsonObject
                {
                    ["showdown_id"] = (string) liveEvent["showdown_id"],
                    ["challenge_price"] = liveEvent["challenge_price"].DeepClone(),
                    ["free_attempts"] = (int) liveEvent["free_attempts"],
                    ["challenges"] = new JsonArray(challenges.ToArray())
                }
            };
        }

        /// <summary>An attempt at the available challenge: past the free ones it costs the event's price; a new card begins.</summary>
        private static Reply StartChallenge(JsonObject liveEvent, Player player)
        {
            var progress = player.EventProgress;
            if (progress.Completed >= liveEvent["challenges"].AsArray().Count)
            {
                return Reply.Error(BadRequest, "event completed");
            }
            if (progress.Attempts >= (int) liveEvent["free_attempts"])
            {
                var item = Earnings.InventoryItem((string) liveEvent["challenge_price"]["currency"]);
                var cost = (int) liveEvent["challenge_price"]["amount"];
                if (player.Amount(item) < cost)
                {
                    return Reply.Error(BadRequest, "not enough " + item);
                }
                player.Inventory[item] = player.Amount(item) - cost;
            }
            progress.Attempts++;
            progress.RightAnswers = 0;
            return Reply.Ok(ActiveEvent(liveEvent, progress));
        }

        /// <summary>The event's tickets, once a player; a later claim gets none.</summary>
        private static Reply TicketsGift(JsonObject liveEvent, Player player)
        {
            var quantity = player.EventProgress.TicketsGifted ? 0 : (int) liveEvent["tickets_gift"];
            player.EventProgress.TicketsGifted = true;
            player.Inventory["ticket"] = player.Amount("ticket") + quantity;
            return Reply.Ok(new JsonObject { ["type"] = "ticket", ["quantity"] = quantity });
        }

        /// <summary>The card's guesses scored against the questions, and the power-ups used on them spent.</summary>
        private Reply ScoreAnswers(Player player, JsonObject body)
        {
            var questions = store.Questions();
            foreach (var answer in body["answers"] as JsonArray ?? new JsonArray())
            {
                var question = questions.FirstOrDefault(each => (long) each["id"] == (long) answer["question_id"]);
                if (question != null && (int) question["correct"] == (int) answer["answer"])
                {
                    player.EventProgress.RightAnswers++;
                }
            }
            foreach (var used in body["consumables"]?["items"] as JsonArray ?? new JsonArray())
            {
                var item = (string) used["item"];
                player.Inventory[item] = Math.Max(0, player.Amount(item) - (int) used["amount"]);
            }
            return Reply.Ok();
        }

        /// <summary>
        /// A won card, one with answers scored right: the available challenge is won, to be completed; the reply names
        /// the card's reward, the challenge's rewards.
        /// </summary>
        private static Reply PayCard(JsonObject liveEvent, Player player)
        {
            var progress = player.EventProgress;
            var challenges = liveEvent["challenges"].AsArray();
            if (progress.RightAnswers == 0 || progress.Completed >= challenges.Count)
            {
                return Reply.Error(BadRequest, "no card won");
            }
            progress.CardWon = true;
            progress.RightAnswers = 0;
            return Reply.Ok(new JsonObject { ["rewards"] = challenges[progress.Completed]["rewards"].DeepClone() });
        }

        /// <summary>
        /// The won challenge is completed and its rewards paid (the last one pays the event's rewards too), once: a
        /// later call pays nothing; the reply is the event as it stands.
        /// </summary>
        private static Reply CompleteChallenge(JsonObject liveEvent, Player player)
        {
            var progress = player.EventProgress;
            var challenges = liveEvent["challenges"].AsArray();
            if (progress.CardWon)
            {
                Earnings.AddRewards(player, challenges[progress.Completed]["rewards"].AsArray());
                progress.Completed++;
                progress.Attempts = 0;
                progress.CardWon = false;
                if (progress.Completed == challenges.Count)
                {
                    Earnings.AddRewards(player, liveEvent["rewards"].AsArray());
                }
            }
            return progress.Completed == 0
                ? Reply.Error(BadRequest, "no challenge completed")
                : Reply.Ok(ActiveEvent(liveEvent, progress));
        }
    }
}
