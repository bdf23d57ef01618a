/*
 * Keeps a roulette's slots in the order given and finds one by id or by name. The list passed in
 * is stored as it is, not copied, and GetSlots hands back that same list. Both lookups scan in
 * list order and return the first match.
 */
using System.Collections.Generic;
using System.Linq;

namespace Garvotor.Sylania.Shared.UnityDelivery.Widgets.Roulette.Model
{
    /// <summary>
    /// The slots of a roulette, in wheel order.
    /// </summary>
    public class RouletteSlotsConfiguration
    {
        private readonly List<RouletteSlot> slots;

        public RouletteSlotsConfiguration(List<RouletteSlot> slots)
        {
            this.slots = slots;
        }

        public List<RouletteSlot> GetSlots()
        {
            return slots;
        }

        /// <summary>
        /// Throws InvalidOperationException when no slot has the id; if two slots share an id, the
        /// earlier one in the list wins.
        /// </summary>
        public RouletteSlot GetById(int id)
        {
            return slots.First(slot => slot.GetId() == id);
        }

        /// <summary>
        /// Names are compared with string equality, which is ordinal and case-sensitive; a missing
        /// name throws, as in GetById.
        /// </summary>
        public RouletteSlot GetByName(string name)
        {
            return slots.First(slot => slot.GetName() == name);
        }
    }
}
