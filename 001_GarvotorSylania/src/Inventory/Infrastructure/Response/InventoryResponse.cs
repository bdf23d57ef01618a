/*
 * Deserializes the inventory API's JSON and maps it into the domain Inventory message. ToInventory
 * replaces most missing blocks with defaults, so partial responses still map: absent currencies
 * count 0, absent refill data gives a zero limit and interval, and absent passes give an empty
 * list. Lives combine the inventory amount, the refill limit and the infinite flag. The seconds
 * until refill get one extra second, and -1 maps to no pending refill. Pass names become Currency
 * values through a fixed table.
 */
using Garvotor.Collections;
using Garvotor.Sylania.Inventory.Core.Actions.Messages;
using Garvotor.Sylania.Inventory.Core.Domain;
using Functional.Maybe;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

namespace Garvotor.Sylania.Inventory.Infrastructure.Response
{
    public class InventoryResponse
    {
        /// <summary>
        /// Added to the server's seconds until refill, e.g. 59 becomes 60, so the local countdown
        /// ends one second after the server's stated refill time.
        /// </summary>
        private const int SafeDelayForLivesRefill = 1;

        [JsonProperty ("lives")] public LivesResponse lives;
        [JsonProperty ("inventory")] private InnerInventoryResponse inventory;
        [JsonProperty ("refill")] private RefillsResponse refills;
        [JsonProperty ("features")] private FeaturesResponse features;
        [JsonProperty ("passes")] private PassesResponse passes;

        public static InventoryResponse Deserialize(string json)
        {
            return JsonConvert.DeserializeObject<InventoryResponse>(json);
        }

        public Core.Actions.Messages.Inventory ToInventory()
        {
            // Missing inventory or refills blocks become empty objects whose fields are null, so
            // each getter below falls back to its own default.
            InnerInventoryResponse inventoryResponse = inventory.ToMaybe().OrElse(new InnerInventoryResponse());
            RefillsResponse refillsResponse = refills.ToMaybe().OrElse(new RefillsResponse());

            // The argument order must match the Inventory constructor: gold, four power-ups,
            // lives, refill interval, seconds until refill, features, passes, ticket. Gold and
            // ticket are plain ints, while the power-ups are wrapped as items, and the interval is
            // 0 when the lives refill block is absent.
            return new Core.Actions.Messages.Inventory(
                GetAmount(inventoryResponse.gold),
                GetItem(inventoryResponse.bombs),
                GetItem(inventoryResponse.skips),
                GetItem(inventoryResponse.doubleGuesses),
                GetItem(inventoryResponse.extraTimes),
                GetLives(inventoryResponse, refillsResponse),
                refillsResponse.lives.ToMaybe().OrElse(new RefillResponse()).secondsBetweenRefills,
                GetSecondsUntilRefill(refillsResponse.lives),
                GetFeatures(features),
                GetPasses(passes),
                GetAmount(inventoryResponse.ticket)
            );
        }

        /// <summary>
        /// A missing passes block yields an empty Passes; otherwise each entry becomes a
        /// ConsumablePass with its mapped currency and the raw expires_at value.
        /// </summary>
        private Passes GetPasses(PassesResponse passesResponse)
        {
            return passesResponse.ToMaybe()
                .Select((response)=>
                {
                    // consumables starts as an empty list and a JSON null leaves it unchanged, so
                    // an empty passes object maps to no passes.
                    List<ConsumablePass> passes = response.consumables.Select((pass) =>
                    {
                        var consumable = ToConsumableCurrency(pass.consumable);
                        return new ConsumablePass(consumable, pass.remainingMillisToExpire); 
                    }).ToList();
                    
                    return new Passes(passes);
                })
                .OrElse(new Passes(new List<ConsumablePass>()));
        }

        private Currency ToConsumableCurrency(string consumableName)
        {
            // The table is rebuilt on each call and has entries only for live, bomb, skip and
            // double_guess.
            var ConsumableNameToCurrencyMap = Collections.Map.Of(
                Collections.Entry.Create("live", Currency.Lives),
                Collections.Entry.Create("bomb", Currency.Bombs),
                Collections.Entry.Create("skip", Currency.Skips),
                Collections.Entry.Create("double_guess", Currency.DoubleGuesses)
            );
            return ConsumableNameToCurrencyMap[consumableName];
        }

        private PowerUpInventoryItem GetItem(CurrencyResponse powerUpResponse)
        {
            // A missing power-up counts as 0 items.
            return powerUpResponse.ToMaybe()
                .Select(powerUp => new PowerUpInventoryItem(powerUp.amount))
                .OrElse(new PowerUpInventoryItem(0));
        }

        /// <summary>
        /// A missing lives entry gives 0 lives and no infinite lives, and a missing refill block
        /// gives limit 0.
        /// </summary>
        private LivesInventoryCurrency GetLives(InnerInventoryResponse inventoryResponse, RefillsResponse refillsResponse)
        {
            return new LivesInventoryCurrency(
                inventoryResponse.lives.ToMaybe()
                    .Select(live => live.amount)
                    .OrElse(CurrencyResponse.NoAmount().amount),
                refillsResponse.lives.ToMaybe().OrElse(new RefillResponse()).limit,
                HasInfiniteLives(inventoryResponse)
            );
        }

        private static bool HasInfiniteLives(InnerInventoryResponse inventoryResponse)
        {
            return inventoryResponse.lives.ToMaybe()
                .Select(live => live.infinite)
                .OrElse(false);
        }
        
        /// <summary>
        /// Inside the lambda, feature and featuresResponse are the same object. A missing
        /// consumables dictionary becomes an empty map, while a missing features block passes null
        /// to Features, so the two cases reach Features differently.
        /// </summary>
        private Features GetFeatures(FeaturesResponse featuresResponse)
        {
            return featuresResponse.ToMaybe()
                .Select(feature =>
                {
                    var consumables = featuresResponse.consumables.ToMaybe()
                        .OrElse(new Dictionary<string, string>()).ToMap();
                    return new Features(consumables);
                })
                .OrElse(new Features(null));
        }

        /// <summary>
        /// Starts as Nothing, so a missing refill block means no pending refill. Example: 30 gives
        /// 31, and -1, which deserialization also fills in when the key is absent, gives Nothing.
        /// </summary>
        private static Maybe<int> GetSecondsUntilRefill(RefillResponse refillResponse)
        {
            Maybe<int> result = Maybe<int>.Nothing;
            refillResponse.ToMaybe()
                .Do(response => result = response.secondsUntilRefill == -1
                    ? Maybe<int>.Nothing
                    : (response.secondsUntilRefill + SafeDelayForLivesRefill).ToMaybe());
            return result;
        }

        private int GetAmount(CurrencyResponse currencyResponse)
        {
            // A missing currency reads as NoAmount's 0.
            return currencyResponse.ToMaybe().OrElse(CurrencyResponse.NoAmount()).amount;
        }
    }

    /// <summary>
    /// Per-currency blocks under "inventory". With NullValueHandling.Ignore, a JSON null leaves the
    /// field null, and the getters above treat null as absent.
    /// </summary>
    public class InnerInventoryResponse
    {
        [JsonProperty("gold", NullValueHandling = NullValueHandling.Ignore)]
        public CurrencyResponse gold;

        [JsonProperty("live", NullValueHandling = NullValueHandling.Ignore)]
        public LivesResponse lives;

        [JsonProperty("bomb", NullValueHandling = NullValueHandling.Ignore)]
        public CurrencyResponse bombs;

        [JsonProperty("skip", NullValueHandling = NullValueHandling.Ignore)]
        public CurrencyResponse skips;

        [JsonProperty("double_guess", NullValueHandling = NullValueHandling.Ignore)]
        public CurrencyResponse doubleGuesses;

        [JsonProperty("extra_time", NullValueHandling = NullValueHandling.Ignore)]
        public CurrencyResponse extraTimes;

        [JsonProperty("ticket", NullValueHandling = NullValueHandling.Ignore)]
        public CurrencyResponse ticket;
    }
}
