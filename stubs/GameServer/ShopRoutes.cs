// Stands in for the game's HTTP API server: the inventory, what is bought and won with it, the shop (never paid) and the lucky spin (two spins a day).
using System;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public sealed class ShopRoutes
    {
        private const int BadRequest = 400;
        private const int SecondsBetweenLivesRefills = 1800;
        private const int BoardVideoGold = 20;

        /// <summary>The spins a day, as many as the client's lucky_spin_available_spins.</summary>
        private const int LuckySpinsPerDay = 2;

        private readonly Store store;
        private readonly Random random = new Random();

        public ShopRoutes(Store store)
        {
            this.store = store;
        }

        /// <summary>The answer to a route under the logged player's resource, or null when the route is not one of these.</summary>
        public Reply Answer(string route, Player player, JsonObject body)
        {
            switch (route)
            {
                case "GET inventory":
                case "GET v2/inventory":
                    return Reply.Ok(Inventory(player));
                case "POST inventory/refill-lives":
                    return RefillLives(player, body);
                case "POST trade-consumables":
                    return Trade(player, (string) body["consumable"]);
                case "POST reward":
                    return VideoReward(player, (string) body["referral"]);
                case "GET v2/products":
                case "GET v3/products":
                    return Reply.Ok(store.Products());
                case "POST purchases":
                    // The stand-in store's receipts are never valid here: a purchase never ends paid.
                    return Reply.Ok(new JsonObject { ["result"] = "invalid_receipt" });
                case "POST trades":
                    return TradeDeal(player, (string) body["product_id"]);
                case "GET v2/subscriptions":
                case "POST v2/subscriptions":
                    return Reply.Ok(new JsonObject { ["is_subscribed"] = false });
                case "GET piggy-bank":
                    return Reply.Ok(PiggyBank(player));
                case "GET luckyspin":
                    return Reply.Ok(new JsonObject
                    {
                        ["prizes"] = store.LuckySpinPrizes(), ["remaining_seconds"] = SecondsUntilNextSpin(player)
                    });
                case "POST luckyspin":
                    return SpinLuckySpin(player);
            }
            return null;
        }

        /// <summary>
        /// Items a player claimed from its clan mates' contributions: the item request service (the social server
        /// stand-in, which holds the contributions) adds them to the player's inventory.
        /// </summary>
        public Reply ClaimedItems(JsonObject body)
        {
            var player = store.FindById(long.Parse((string) body["userId"]));
            if (player == null)
            {
                return Reply.Error(BadRequest, "no such player");
            }
            var item = (string) body["itemId"];
            player.Inventory[item] = player.Amount(item) + (int) body["amount"];
            return Reply.Ok();
        }

        /// <summary>Lives back to their limit, paid with the amount of the item the request names.</summary>
        private static Reply RefillLives(Player player, JsonObject body)
        {
            var item = (string) body["item"] ?? "gold";
            var cost = (int?) body["amount"] ?? 1;
            if (player.Amount(item) < cost)
            {
                return Reply.Error(BadRequest, "not enough " + item);
            }
            player.Inventory[item] = player.Amount(item) - cost;
            player.Inventory["live"] = Store.LivesLimit;
            return Reply.Ok();
        }

        /// <summary>One consumable bought at the price the app settings give it.</summary>
        private Reply Trade(Player player, string consumable)
        {
            var price = store.AppSettings()["tradeable_consumables"][consumable];
            var currency = (string) price["currency"];
            var cost = (int) price["cost"];
            var success = player.Amount(currency) >= cost;
            if (success)
            {
                player.Inventory[currency] = player.Amount(currency) - cost;
                player.Inventory[consumable] = player.Amount(consumable) + (int) price["quantity"];
            }
            return Reply.Ok(new JsonObject { ["success"] = success, ["inventory"] = Inventory(player) });
        }

        /// <summary>A deal of the shop's products taken: a timed one paid with its cost, another one's reward given.</summary>
        private Reply TradeDeal(Player player, string dealId)
        {
            foreach (var deal in store.Products()["deals"]["items"].AsArray())
            {
                if ((string) deal["id"] != dealId)
                {
                    continue;
                }
                if (deal["reward_duration_in_seconds"] == null)
                {
                    var item = (string) deal["reward_type"];
                    player.Inventory[item] = player.Amount(item) + (int) deal["reward_amount"];
                    return Reply.Ok();
                }
                var currency = (string) deal["cost_currency"];
                var cost = (int) deal["cost_amount"];
                if (player.Amount(currency) < cost)
                {
                    return Reply.Error(BadRequest, "not enough " + currency);
                }
                player.Inventory[currency] = player.Amount(currency) - cost;
                var consumable = (string) deal["reward_type"];
                var from = player.Passes.ContainsKey(consumable) && player.Passes[consumable] > DateTime.UtcNow
                    ? player.Passes[consumable] : DateTime.UtcNow;
                player.Passes[consumable] = from.AddSeconds((int) deal["reward_duration_in_seconds"]);
                return Reply.Ok();
            }
            return Reply.Error(BadRequest, "no deal " + dealId);
        }

        /// <summary>What watching a video gives: gold on the board, a life when out of lives.</summary>
        private static Reply VideoReward(Player player, string referral)
        {
            var item = referral == "out_of_lives" ? "live" : "gold";
            var quantity = item == "live" ? 1 : BoardVideoGold;
            player.Inventory[item] = player.Amount(item) + quantity;
            return Reply.Ok(new JsonObject { ["rewards"] = new JsonObject { [item] = quantity }, ["applied"] = true });
        }

        /// <summary>LuckySpinsPerDay spins a day: the seconds until the next UTC day once the player has spun them all today.</summary>
        private static int SecondsUntilNextSpin(Player player)
        {
            var now = DateTime.UtcNow;
            if (player.LastLuckySpin == null || player.LastLuckySpin.Value.Date < now.Date || player.LuckySpinsThatDay < LuckySpinsPerDay)
            {
                return 0;
            }
            return (int) (now.Date.AddDays(1) - now).TotalSeconds;
        }

        private Reply SpinLuckySpin(Player player)
        {
            if (SecondsUntilNextSpin(player) > 0)
            {
                return Reply.Error(BadRequest, "no spins left today");
            }
            var prizes = store.LuckySpinPrizes();
            var prize = prizes[random.Next(prizes.Count)];
            var type = (string) prize["type"];
            var amount = (int) prize["amount"];
            player.Inventory[type] = player.Amount(type) + amount;
            var sameDay = player.LastLuckySpin != null && player.LastLuckySpin.Value.Date == DateTime.UtcNow.Date;
            player.LuckySpinsThatDay = sameDay ? player.LuckySpinsThatDay + 1 : 1;
            player.LastLuckySpin = DateTime.UtcNow;
            return Reply.Ok(new JsonObject
            {
                ["id"] = (int) prize["id"],
                ["can_spin_again"] = SecondsUntilNextSpin(player) == 0,
                ["reward"] = new JsonArray(new JsonObject { ["amount"] = amount, ["type"] = type }),
                ["next_rewards"] = store.LuckySpinPrizes()
            });
        }

        /// <summary>The player's jar: the gold it holds of its capacity, and its milestone, a third of it each, 3 when full.</summary>
        private static JsonObject PiggyBank(Player player)
        {
            var percentage = player.PiggyBankGold * 100 / Earnings.PiggyBankCapacity;
            return new JsonObject
            {
                ["gold_reward"] = player.PiggyBankGold,
                ["gold_capacity"] = Earnings.PiggyBankCapacity,
                ["percentage"] = percentage,
                ["milestone"] = percentage == 100 ? 3 : percentage * 3 / 100,
                ["product_id"] = "piggy_bank"
            };
        }

        /// <summary>The lives refilled since the refill began, one each SecondsBetweenLivesRefills; the seconds until the next, or -1 when full.</summary>
        private static int RefillLivesOverTime(Player player)
        {
            if (player.LivesRefillFrom != null && player.Amount("live") < Store.LivesLimit)
            {
                var elapsed = (int) (DateTime.UtcNow - player.LivesRefillFrom.Value).TotalSeconds;
                var refilled = Math.Min(elapsed / SecondsBetweenLivesRefills, Store.LivesLimit - player.Amount("live"));
                player.Inventory["live"] = player.Amount("live") + refilled;
                player.LivesRefillFrom = player.LivesRefillFrom.Value.AddSeconds(refilled * SecondsBetweenLivesRefills);
            }
            if (player.LivesRefillFrom == null || player.Amount("live") >= Store.LivesLimit)
            {
                player.LivesRefillFrom = null;
                return -1;
            }
            return SecondsBetweenLivesRefills - (int) (DateTime.UtcNow - player.LivesRefillFrom.Value).TotalSeconds;
        }

        private static JsonObject Inventory(Player player)
        {
            var secondsUntilRefill = RefillLivesOverTime(player);
            var inventory = new JsonObject();
            foreach (var item in player.Inventory)
            {
                inventory[item.Key] = new JsonObject { ["amount"] = item.Value };
            }
            var passes = new JsonArray();
            foreach (var pass in player.Passes.Where(pass => pass.Value > DateTime.UtcNow))
            {
                passes.Add(new JsonObject
                {
                    ["consumable"] = pass.Key, ["expires_at"] = (int) (pass.Value - DateTime.UtcNow).TotalMilliseconds
                });
            }
            return new JsonObject
            {
                ["inventory"] = inventory,
                ["passes"] = new JsonObject { ["consumables"] = passes },
                ["refill"] = new JsonObject
                {
                    ["live"] = new JsonObject
                    {
                        ["limit"] = Store.LivesLimit,
                        ["seconds_between_refills"] = SecondsBetweenLivesRefills,
                        ["seconds_until_refill"] = secondsUntilRefill
                    }
                }
            };
        }
    }
}
