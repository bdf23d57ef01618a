/*
 * Maps a power-up to the inventory currency that counts it; PowerUpService uses the result to read
 * stock, check passes and spend.
 */
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.Shared.Core;

namespace Garvotor.Sylania.PowerUps.Payment
{
    /// <summary>
    /// The inventory currency that counts a power-up's stock and passes.
    /// </summary>
    public static class CurrencyMapper
    {
        public static Currency Map(PowerUp powerUp)
        {
            switch (powerUp)
            {
                case PowerUp.Bomb:
                    return Currency.Bombs;
                case PowerUp.DoubleGuess:
                    return Currency.DoubleGuesses;
                case PowerUp.Skip:
                    return Currency.Skips;
                // Every power-up not named above counts as ExtraTimes.
                default:
                    return Currency.ExtraTimes;
            }
        }
    }
}
