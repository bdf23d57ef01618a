/*
 * Keeps a user's ordered list of roulettes, requiring exactly one active entry at construction.
 * MarkAsActive moves the active flag, Add appends inactive entries at the next order, and
 * RemoveIfNotActive skips the active entry and renumbers the rest. Lookup by position in
 * GetNextRoulette expects each Order to equal its list index, which Add and removal both maintain.
 */
using System.Collections.Generic;
using System.Linq;
using Almenix.Core.Exceptions;
using Functional.Maybe;

namespace roulette.Assets.Package.Scripts.Garvotor.Sylania.Roulettes.Core.Domain
{
    public class RoulettesCollection
    {
        private List<Roulette> roulettes;

        public RoulettesCollection(List<Roulette> roulettes)
        {
            ValidateActive(roulettes);
            this.roulettes = roulettes;
        }


        public List<Roulette> GetRoulettes()
        {
            return roulettes;
        }

        public Roulette GetActiveRoulette()
        {
            return roulettes.First(roulette => roulette.IsActive);
        }

        /// <summary>
        /// Deactivating first matters when the target is already active: it is turned off and then
        /// back on, ending active.
        /// </summary>
        public Roulette MarkAsActive(string rouletteId)
        {
            GetActiveRoulette().MarkInactive();
            return roulettes.First(roulette => roulette.Id == rouletteId).MarkActive();
        }

        public Roulette GetNextRoulette()
        {
            var activeRouletteOrder = GetActiveRoulette().Order;
            // Uses the active Order as a list index. Three roulettes with the active one at order
            // 2 give (2+1)%3 = 0, wrapping to the first; a single roulette returns itself.
            var nextRouletteOrder = (activeRouletteOrder + 1) % roulettes.Count;
            return roulettes[nextRouletteOrder];
        }

        public void Add(string rouletteId)
        {
            if (!Exist(rouletteId))
            {
                // With orders 0..2 present, the added entry gets 3; a duplicate id is ignored.
                var order = roulettes.Count;
                roulettes.Add(Roulette.CreateInactive(rouletteId, order));
            }
        }

        public bool Exist(string rouletteId)
        {
            return roulettes.FirstMaybe(roulette => roulette.Id == rouletteId)
                .SelectOrElse(roulette => true, () => false);
        }

        public void RemoveIfNotActive(string rouletteId)
        {
            if (IsActive(rouletteId))
                return;
            if (!Exist(rouletteId))
                return;
            // Filtering builds a new list, and renumbering rewrites Order on the same Roulette
            // objects: removing the middle of 0,1,2 leaves the others at 0,1.
            roulettes = NormalizeOrders(RemoveRouletteWith(rouletteId));
        }

        private void ValidateActive(List<Roulette> roulettes)
        {
            if (ThereIsNoActiveRoulette(roulettes))
                throw new InvalidArgumentException(); // there is no active or more than one active roulettes in the collection
        }

        private bool ThereIsNoActiveRoulette(List<Roulette> roulettes)
        {
            var occurrences = roulettes.Where(roulette => roulette.IsActive).ToList().Count;
            // True for zero active entries and for two or more.
            return !(occurrences == 1);
        }

        private bool IsActive(string rouletteId)
        {
            return roulettes.FirstMaybe(roulette => roulette.Id == rouletteId)
                .SelectOrElse(roulette => roulette.IsActive, () => false);
        }

        private List<Roulette> RemoveRouletteWith(string rouletteId)
        {
            return roulettes.Where(roulette => roulette.Id != rouletteId).ToList();
        }

        private List<Roulette> NormalizeOrders(List<Roulette> roulettes)
        {
            return roulettes.Select((roulette, i) => roulette.UpdateOrder(i)).ToList();
        }
    }
}
