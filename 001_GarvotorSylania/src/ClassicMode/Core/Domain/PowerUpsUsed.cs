/*
 * Collects the power-ups used so far. Add appends to a PowerUpsCollection, Get and GetItems expose
 * it, and Pop hands back a clone and starts over with an empty collection.
 */
using System.Collections.Generic;
using Garvotor.Sylania.PowerUps;

namespace Garvotor.Sylania.ClassicMode.Core.Domain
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
        /// Returns the live collection, so changes made through it affect this object.
        /// </summary>
        public virtual PowerUpsCollection GetItems()
        {
            return collection;
        }
        
        public virtual PowerUpsCollection Pop()
        {
            // The clone is returned and a fresh collection replaces the old one, so later Adds do
            // not reach the returned value.
            PowerUpsCollection toReturn = collection.Clone();
            collection = new PowerUpsCollection();
            return toReturn;
        }
    }
}
