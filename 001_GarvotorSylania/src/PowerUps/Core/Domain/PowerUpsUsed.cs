/*
 * Accumulates the power-ups spent so far. Pop hands back a clone of the collection and starts a
 * fresh empty one, so later Add calls never reach the items it returned.
 */
using System.Collections.Generic;
using Garvotor.Sylania.Shared.Core;

namespace Garvotor.Sylania.PowerUps.Core.Domain
{
    public class PowerUpsUsed
    {
        private PowerUpsCollection collection;
            
        public PowerUpsUsed()
        {
            collection = new PowerUpsCollection();
        }

        public virtual void Add(PowerUp powerUp)
        {
            collection.Add(powerUp);
        }

        public virtual List<PowerUp> Get()
        {
            return collection.GetPowerUps();
        }

        /// <summary>
        /// Returns the live collection, which the next Pop replaces.
        /// </summary>
        public virtual PowerUpsCollection GetItems()
        {
            return collection;
        }

        public virtual PowerUpsCollection Pop()
        {
            var items = collection.Clone();
            collection = new PowerUpsCollection();
            return items;
        }
    }
}
