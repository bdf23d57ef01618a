/*
 * Holds the server's inventory snapshot as values set once by the constructor and read-only
 * afterwards. Gold and tickets are plain counts, the four power-ups are items, and lives carry
 * their limit and infinite flag. The snapshot also holds the refill timing, the locked features
 * and the active passes.
 */
using Functional.Maybe;

namespace Garvotor.Sylania.Inventory.Core.Actions.Messages
{
    /// <summary>
    /// The player's inventory as the server sends it: balances, lives with their refill timing,
    /// locked features and consumable passes.
    /// </summary>
    public class Inventory
    {
        public Inventory(int gold, PowerUpInventoryItem bombs, PowerUpInventoryItem skips,
            PowerUpInventoryItem doubleGuesses, PowerUpInventoryItem extraTimes, LivesInventoryCurrency lives,
            int secondsBetweenLifeRefills, Maybe<int> secondsUntilLifeRefill, Features features, Passes passes,
            int tickets)
        {
            Gold = gold;
            Bombs = bombs;
            Skips = skips;
            DoubleGuesses = doubleGuesses;
            ExtraTimes = extraTimes;
            Lives = lives;
            SecondsBetweenLifeRefills = secondsBetweenLifeRefills;
            // May be empty, unlike SecondsBetweenLifeRefills, which always holds a number; readers
            // have to handle the empty case.
            SecondsUntilLifeRefill = secondsUntilLifeRefill;
            // May wrap a null consumables map, which Features.IsLocked treats as nothing locked.
            Features = features;
            Passes = passes;
            Tickets = tickets;
        }

        public int Gold { get; private set; }
        public PowerUpInventoryItem Bombs { get; private set; }
        public PowerUpInventoryItem Skips { get; private set; }
        public PowerUpInventoryItem DoubleGuesses { get; private set; }
        public PowerUpInventoryItem ExtraTimes { get; private set; }
        public LivesInventoryCurrency Lives { get; private set; }
        public int SecondsBetweenLifeRefills { get; private set; }
        public Maybe<int> SecondsUntilLifeRefill { get; private set; }
        public Features Features { get; private set; }
        public Passes Passes { get; private set; }
        public int Tickets { get; private set; }
    }
}
