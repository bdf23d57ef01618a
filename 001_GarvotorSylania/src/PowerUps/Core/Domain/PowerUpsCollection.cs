/*
 * Keeps a guess's power-ups as a list of PowerUpItem wrappers: Add appends one, GetPowerUps
 * returns a fresh unwrapped list, and GetItems hands out the live list itself.
 */
using System.Collections.Generic;
using System.Linq;
using Garvotor.Sylania.Shared.Core;

namespace Garvotor.Sylania.PowerUps.Core.Domain
{
    /// <summary>
    /// The power-ups used on one guess, in the order they were used.
    /// </summary>
    public class PowerUpsCollection
    {
        private readonly List<PowerUpItem> items;

        public PowerUpsCollection()
            : this(new List<PowerUpItem>())
        {
        }

        /// <summary>
        /// The given list is kept as is, so the caller's later changes to it show up here.
        /// </summary>
        public PowerUpsCollection(List<PowerUpItem> items)
        {
            this.items = items;
        }

        public void Add(PowerUp powerUp)
        {
            items.Add(new PowerUpItem(powerUp));
        }

        public List<PowerUp> GetPowerUps()
        {
            return items.Select(item => item.powerUp).ToList();
        }

        public List<PowerUpItem> GetItems()
        {
            return items;
        }

        /// <summary>
        /// A new list is made, so adding to the clone leaves this collection unchanged.
        /// </summary>
        public PowerUpsCollection Clone()
        {
            return new PowerUpsCollection(new List<PowerUpItem>(items));
        }
    }
}
