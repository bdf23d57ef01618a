/*
 * Builds the fallback feature-toggle values: string keys, each with a dev flag and a prod flag.
 * Get creates a fresh dictionary on every call. With uses Dictionary.Add, so a repeated key throws
 * ArgumentException.
 */
using System.Collections.Generic;

namespace Garvotor.Sylania.Shared.Core.Factories
{
    public static class FeatureToggleDefaults
    {
        public static Dictionary<string, ToggleValue> Get()
        {
            // Of these 17 toggles, app_sharer_enabled_v2, vip_subscriptions_enabled and
            // ranking_enabled are on in dev but off in prod. Every other toggle is on in both.
            return new FeatureToggleDefaultsBuilder()
                .With("missions_enabled", true, true)
                .With("teams_enabled", true, true)
                .With("postulate_ab_testing_users_enabled", true, true)
                .With("lives_enabled", true, true)
                .With("shop_enabled_v2", true, true)
                .With("team_user_level", true, true)
                .With("teams_item_request_enabled_v2", true, true)
                .With("mini_shop_enabled", true, true)
                .With("duel_battle_enabled", true, true)
                .With("tutorial_enabled", true, true)
                .With("progress_screen_enabled", true, true)
                .With("app_rater_enabled", true, true)
                .With("app_sharer_enabled_v2", true, false)
                .With("vip_subscriptions_enabled", true, false)
                .With("duel_battle_anticheat_questions", true, true)
                .With("search_users_enabled", true, true)
                .With("ranking_enabled", true, false)
                .Build();
        }
    }

    public class FeatureToggleDefaultsBuilder
    {
        private readonly Dictionary<string, ToggleValue> values = new Dictionary<string, ToggleValue>();

        /// <summary>
        /// The snapshot argument is stored as ToggleValue.Dev.
        /// </summary>
        public FeatureToggleDefaultsBuilder With(string key, bool snapshot, bool prod)
        {
            values.Add(key, new ToggleValue(snapshot, prod));
            return this;
        }

        public Dictionary<string, ToggleValue> Build()
        {
            // Returns the builder's own dictionary, not a copy.
            return values;
        }
    }

    /// <summary>
    /// One toggle's pair of values, fixed at construction.
    /// </summary>
    public struct ToggleValue
    {
        public readonly bool Dev;
        public readonly bool Prod;

        public ToggleValue(bool dev, bool prod)
        {
            Dev = dev;
            Prod = prod;
        }
    }
}
