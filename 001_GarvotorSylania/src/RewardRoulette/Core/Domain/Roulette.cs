/*
 * Holds the domain model of a reward roulette: rewards with a slot, type and quantity, and a
 * roulette whose type is free, video or no content. Roulettes can only be built through the three
 * factories. The If methods let callers branch on the type by chaining.
 */
using System;
using System.Collections.Generic;

namespace Garvotor.Sylania.RewardRoulette.Core.Domain
{
    public class Reward
    {
        public Reward(int slot, RewardType type, int quantity)
        {
            Slot = slot;
            Type = type;
            Quantity = quantity;
        }

        public int Slot { get; private set; }

        public RewardType Type { get; private set; }

        public int Quantity { get; private set; }
    }

    public class Roulette
    {
        /// <summary>
        /// Private, so the type always matches the factory used; the no-content factory supplies
        /// its own empty reward list.
        /// </summary>
        private Roulette(IEnumerable<Reward> rewards, RouletteType type)
        {
            Rewards = rewards;
            Type = type;
        }

        public IEnumerable<Reward> Rewards { get; private set; }

        public RouletteType Type { get; private set; }

        public static Roulette FreeRoulette(IEnumerable<Reward> rewards)
        {
            return new Roulette(rewards, RouletteType.FREE);
        }

        public static Roulette VideoRoulette(IEnumerable<Reward> rewards)
        {
            return new Roulette(rewards, RouletteType.VIDEO);
        }

        public static Roulette NoContentRoulette()
        {
            // An empty list rather than null, so callers can enumerate Rewards on any roulette.
            return new Roulette(new List<Reward>(), RouletteType.NO_CONTENT);
        }

        /// <summary>
        /// Returns this so calls chain, e.g. roulette.IfFree(a).IfVideo(b).IfNoContent(c) runs
        /// exactly one of the three callbacks, because Type never changes.
        /// </summary>
        public Roulette IfFree(Action callback)
        {
            if (Type == RouletteType.FREE) callback();
            return this;
        }

        public Roulette IfVideo(Action callback)
        {
            if (Type == RouletteType.VIDEO) callback();
            return this;
        }

        public Roulette IfNoContent(Action callback)
        {
            if (Type == RouletteType.NO_CONTENT) callback();
            return this;
        }
    }
}
