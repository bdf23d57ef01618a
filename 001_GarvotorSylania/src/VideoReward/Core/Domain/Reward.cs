/*
 * Holds a granted reward: item amounts keyed by name, plus whether the reward was applied, which
 * defaults to true.
 */
using Garvotor.Collections;
using UnityEngine;

namespace Garvotor.Sylania.VideoReward.Core.Domain
{
    public class Reward
    {
        public Reward(Map<string, int> items, bool applied = true)
        {
            this.applied = applied;
            this.items = items;
        }

        /// <summary>
        /// The setters are private, so the values are fixed after construction.
        /// </summary>
        public bool applied { get; private set; }
        public Map<string, int> items { get; private set; }
    }
}
