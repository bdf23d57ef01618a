/*
 * Holds one roulette's id, active flag and position within its collection.
 */
namespace roulette.Assets.Package.Scripts.Garvotor.Sylania.Roulettes.Core.Domain
{ 
    public class Roulette
    {
        public const string DefaultRouletteId = "DefaultRoulette";

        public Roulette(string id, bool isActive, int order)
        {
            IsActive = isActive;
            Id = id;
            Order = order;
        }

        public bool IsActive { get; private set; }
        public string Id { get; private set; }
        public int Order { get; private set; }

        public static Roulette CreateDefault()
        {
            // Id DefaultRouletteId, active, order 0: the shape GetActiveRoulette saves for a user
            // who has no collection.
            return new Roulette(DefaultRouletteId, true, 0);
        }

        public static Roulette CreateInactive(string id, int order)
        {
            return new Roulette(id, false, order);
        }

        public static Roulette Create(string id, bool isActive, int order)
        {
            return new Roulette(id, isActive, order);
        }

        /// <summary>
        /// Mutates this instance in place and returns it, so every list holding the same object
        /// sees the change; the collection relies on this when it switches or renumbers entries.
        /// </summary>
        public Roulette MarkActive()
        {
            IsActive = true;
            return this;
        }

        public Roulette MarkInactive()
        {
            IsActive = false;
            return this;
        }

        public Roulette UpdateOrder(int order)
        {
            Order = order;
            return this;
        }
    }
}
