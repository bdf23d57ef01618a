/*
 * Maps each power-up to its price; the constructor keeps the given dictionary, so later changes to
 * it show through here.
 */
using System.Collections.Generic;
using Garvotor.Sylania.Shared.Core;

namespace Garvotor.Sylania.AppSettings.Core.Domain
{
    /// <summary>
    /// The price of each power-up.
    /// </summary>
    public class PowerUpsConfig
    {
        public readonly Dictionary<PowerUp, int> items;

        public PowerUpsConfig(Dictionary<PowerUp, int> items)
        {
            this.items = items;
        }
    }
}
