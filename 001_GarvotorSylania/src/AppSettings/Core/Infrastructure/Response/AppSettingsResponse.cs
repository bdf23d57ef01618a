/*
 * Turns the server's settings JSON into the game's domain settings. Newtonsoft fills the response
 * classes below, and ToAppSettings then converts each section into its domain config. Power-up
 * names become PowerUp values through one of two lookup tables, and currency names go through
 * ConsumableMapper. Battle mode, the minishop, features and Elo fall back to defaults when their
 * sections are absent, while an unrecognised power-up or currency name throws.
 */
using Garvotor.Collections;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.PowerUps.Infraestructure.Request;
using Garvotor.Sylania.AppSettings.Core.Domain;
using Garvotor.Sylania.Inventory.Core.Domain;
using Functional.Maybe;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Garvotor.Sylania.AppSettings.Core.Infrastructure.Response
{
    public class AppSettingsResponse
    {
        [JsonProperty("initial_bundle")]
        public InitialBundleResponse InitialBundle;
        [JsonProperty("classic_mode")]
        public ClassicModeResponse ClassicMode;
        [JsonProperty("streak_mode")]
        public StreaksModeResponse StreaksMode;
        /// <summary>
        /// Ignoring a JSON null leaves BattleMode unset, so an explicit null is handled the same as
        /// a missing key: ToAppSettings substitutes BattleModeResponse.Default().
        /// </summary>
        [JsonProperty("battle_mode", NullValueHandling = NullValueHandling.Ignore)]
        public BattleModeResponse BattleMode;
        [JsonProperty("pay_to_refill_lives")]
        public PayToRefillLivesResponse PayToRefillLives;
        [JsonProperty("user_progress")]
        public UserProgressResponse UserProgress;
        [JsonProperty("tradeable_consumables")]
        public Dictionary<string, TradeableConsumableResponse> TradeableConsumablesResponse;
        [JsonProperty("features", DefaultValueHandling = DefaultValueHandling.Populate)]
        public FeaturesResponse FeaturesResponse;
        [JsonProperty("elo_settings")]
        public EloSettingsResponse EloSettings;

        public AppSettingsResponse()
        {
        }

        public static AppSettingsResponse Deserialize(string json)
        {
            return JsonConvert.DeserializeObject<AppSettingsResponse>(json);
        }

        public AppSettings.Core.Domain.AppSettings ToAppSettings()
        {
            // Initial bundle, classic mode, streaks mode and refill lives have no fallback, so a
            // missing one of these sections fails on the dereference here or a few lines below.
            var initialBundle = new InitialBundle(InitialBundle.Gold);

            // Classic mode uses the wider lookup that also accepts extra_time. Streaks and battle
            // modes use MapToPowerUp, so an extra_time entry in either of those sections throws.
            var classicMode = ClassicMode.ToClassicModeConfig(MapToClassicModePowerUp);
            var streakMode = StreaksMode.ToStreaksModeConfig(MapToPowerUp);
            // A missing battle section becomes a default one with bomb 150, skip 100 and
            // double_guess 150. A section that is present is used as sent, with nothing filled in.
            var battleMode = BattleMode.ToMaybe().OrElse(BattleModeResponse.Default()).ToBattleModeConfig(MapToPowerUp);


            var refillLives = PayToRefillLives.ToRefillLivesConfig();
            var userProgress = UserProgress.ToUserProgressConfig();
            var minishop = MapToMinishopConfig(TradeableConsumablesResponse);
            var features = MapToFeaturesConfig(FeaturesResponse);
            // A missing elo_settings section gives a starting rating of 0, the same value a
            // missing "initial" inside the section produces.
            var eloSettings = new EloSettings(EloSettings?.Initial ?? 0);
            return new AppSettings.Core.Domain.AppSettings(initialBundle, classicMode, streakMode, battleMode,
                refillLives, userProgress, minishop, features, eloSettings);
        }

        private static PowerUp MapToClassicModePowerUp(string powerUp)
        {
            // The table is rebuilt on every call. A name not in it makes OrElse throw a plain
            // Exception, so one unknown key stops the whole conversion instead of being skipped.
            var map = Map.Of(
                Entry.Create("bomb", PowerUp.Bomb),
                Entry.Create("skip", PowerUp.Skip),
                Entry.Create("double_guess", PowerUp.DoubleGuess), 
                Entry.Create("extra_time", PowerUp.ExtraTime)
                );
            return map.Get(powerUp).OrElse(() => new Exception());
        }

        private static PowerUp MapToPowerUp(string powerUp)
        {
            var map = Map.Of(
                Entry.Create("bomb", PowerUp.Bomb),
                Entry.Create("skip", PowerUp.Skip),
                Entry.Create("double_guess", PowerUp.DoubleGuess)
                );
            return map.Get(powerUp).OrElse(() => new Exception());
        }

        private MinishopConfig MapToMinishopConfig(Dictionary<string,TradeableConsumableResponse> tradeableConsumables)
        {
            // A response without tradeable_consumables gets a minishop with no items rather than
            // failing.
            if(tradeableConsumables == null)
            {
                return new MinishopConfig(new Dictionary<Currency, MinishopItemConfig>());
            }
            // Each key is converted to a Currency. If two different strings map to the same
            // currency, ToDictionary throws on the duplicate key.
            return new MinishopConfig(
                tradeableConsumables.ToDictionary(
                    key => MapToCurrency(key.Key),
                    value => MapToMinishopItemConfig(value.Value)
                    )
                );
        }

        private MinishopItemConfig MapToMinishopItemConfig(TradeableConsumableResponse tradeableConsumableResponse)
        {
            // The price currency goes through the same conversion as the dictionary key, so an
            // unknown currency here also throws.
            var minishopItemConfig=new MinishopItemConfig
            {
                Amount = tradeableConsumableResponse.Amount,
                Cost = tradeableConsumableResponse.Cost,
                CostCurrency = MapToCurrency(tradeableConsumableResponse.Currency)
            };
            return minishopItemConfig;
        }

        private static Currency MapToCurrency(string currency)
        {
            var consumableMapper = new ConsumableMapper();
            // When the mapper's result has no value, OrElse throws instead of returning a default
            // currency.
            return consumableMapper.MapToCurrency(currency).ToMaybe().OrElse(()=>new Exception());
        }

        private FeaturesConfig MapToFeaturesConfig(FeaturesResponse featuresResponse)
        {
            // A missing features section yields a parameterless FeaturesConfig. A section that is
            // present but has no consumables list still reaches ToFeaturesConfig and fails in its
            // Select.
            return featuresResponse.ToMaybe().Select(response => response.ToFeaturesConfig()).OrElse(new FeaturesConfig());
        }
    }

    public class BattleModeResponse
    {
        [JsonProperty("power_ups")]
        public PowerUpsResponse PowerUps;

        public BattleModeResponse()
        {
        }

        public AppSettings.Core.Domain.BattleModeConfig ToBattleModeConfig(Func<string, PowerUp> mapToPowerUp)
        {
            // A null power_ups or items_cost fails here. The lookup tables map distinct names to
            // distinct power-ups, so valid keys cannot collide in ToDictionary.
            var powerUps = PowerUps.Items.ToDictionary(key => mapToPowerUp(key.Key), value => value.Value);
            var powerUpsConfig = new PowerUpsConfig(powerUps);

            return new BattleModeConfig(powerUpsConfig);
        }

        /// <summary>
        /// Each call builds a new instance, so callers can change the returned prices without
        /// affecting later defaults.
        /// </summary>
        public static BattleModeResponse Default()
        {
            var powerUps = new PowerUpsResponse()
            {
                Items = new Dictionary<string, int>
                {
                    { "bomb", 150 },
                    { "skip", 100 },
                    { "double_guess", 150 }
                }
            };

            return new BattleModeResponse()
            {
                PowerUps = powerUps
            };
        }
    }

    public class ClassicModeResponse
    {
        [JsonProperty("rewards")]
        public RewardsConfigResponse Rewards;
        [JsonProperty("another_chance")]
        public AnotherChanceConfigResponse AnotherChance;
        [JsonProperty("power_ups")]
        public PowerUpsResponse PowerUps;

        public ClassicModeResponse()
        {
        }

        public AppSettings.Core.Domain.ClassicModeConfig ToClassicModeConfig(Func<string, PowerUp> mapToPowerUp)
        {
            // Rewards, another_chance and power_ups are all required here. A missing one fails on
            // dereference.
            var rewards = new RewardsConfig(Rewards.WinGameCrownsReward);
            var anotherChance = new AnotherChanceConfig(AnotherChance.Cost);
            var powerUps = PowerUps.Items.ToDictionary(key => mapToPowerUp(key.Key), value => value.Value);
            var powerUpsConfig = new PowerUpsConfig(powerUps);

            return new ClassicModeConfig(rewards, anotherChance, powerUpsConfig);
        }
    }

    public class RewardsConfigResponse
    {
        [JsonProperty("win_game_crowns_reward")]
        public int WinGameCrownsReward;

        public RewardsConfigResponse()
        {
        }
    }

    public class EloSettingsResponse
    {
        /// <summary>
        /// When "initial" is absent, Populate assigns the DefaultValue of 0, which leaves it at the
        /// same 0 an int starts with.
        /// </summary>
        [JsonProperty("initial", DefaultValueHandling = DefaultValueHandling.Populate)]
        [DefaultValue(0)]
        public int Initial;

        public EloSettingsResponse()
        {
        }
    }

    public class FeaturesResponse
    {
        [JsonProperty("consumables")]
        public List<ConsumableFeatureResponse> Consumables;

        public FeaturesResponse()
        {
        }

        public FeaturesConfig ToFeaturesConfig()
        {
            // Consumable names are passed through as raw strings without being mapped, and each
            // one keeps its unlock level.
            var consumables = Consumables.Select(consumable => new ConsumableFeatureConfig(consumable.Consumable, consumable.EnableAtLevel)).ToList();
            return new FeaturesConfig(consumables);
        }
    }

    public class ConsumableFeatureResponse
    {
        [JsonProperty("consumable")]
        public string Consumable;
        [JsonProperty("enable_at_level")]
        public int EnableAtLevel;

        public ConsumableFeatureResponse()
        {
        }
    }

    public class MainFeatureResponse
    {
        [JsonProperty("name")]
        public string Name;
        [JsonProperty("enable_at_level")]
        public int EnableAtLevel;

        public MainFeatureResponse()
        {
        }
    }

    public class InitialBundleResponse
    {
        [JsonProperty("gold")]
        public int Gold;

        public InitialBundleResponse()
        {
        }
    }

    public class PayToRefillLivesResponse
    {
        [JsonProperty("cost")]
        public int Cost;

        public PayToRefillLivesResponse()
        {
        }

        public PayToRefillLivesConfig ToRefillLivesConfig()
        {
            return new PayToRefillLivesConfig(Cost);
        }
    }

    public class PowerUpsResponse
    {
        /// <summary>
        /// Keys are power-up names, and values are their prices in that mode.
        /// </summary>
        [JsonProperty("items_cost")]
        public Dictionary<string, int> Items;

        public PowerUpsResponse()
        {
        }
    }

    public class StreaksModeResponse
    {
        [JsonProperty("another_chance")]
        public AnotherChanceConfigResponse AnotherChance;
        [JsonProperty("power_ups")]
        public PowerUpsResponse PowerUps;

        public StreaksModeResponse()
        {
        }

        public AppSettings.Core.Domain.StreaksModeConfig ToStreaksModeConfig(Func<string, PowerUp> mapToPowerUp)
        {
            var anotherChance = new AnotherChanceConfig(AnotherChance.Cost);
            var powerUps = PowerUps.Items.ToDictionary(key => mapToPowerUp(key.Key), value => value.Value);
            // The presence checks read the map built from powerUps, while the backfilled entries
            // go into powerUps itself. Skip and DoubleGuess are different keys, so the two
            // additions can never clash.
            var map = Map.ToMap(powerUps);
            // Only skip and double_guess are backfilled, using the same prices as the battle
            // default. Bomb is not backfilled. For example, {"bomb":120} becomes Bomb 120, Skip
            // 100, DoubleGuess 150, and {"skip":80} keeps Skip at 80 and adds only DoubleGuess at
            // 150.
            if (!map.Get(PowerUp.Skip).HasValue)
            {
                powerUps.Add(PowerUp.Skip, 100);
            }
            if (!map.Get(PowerUp.DoubleGuess).HasValue)
            {
                powerUps.Add(PowerUp.DoubleGuess, 150);
            }
           
            var powerUpsConfig = new PowerUpsConfig(powerUps);

            return new StreaksModeConfig(powerUpsConfig, anotherChance);
        }
    }
}
