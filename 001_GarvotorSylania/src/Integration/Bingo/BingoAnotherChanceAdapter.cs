/*
 * Lets bingo use the shared another chance adapter with its own settings. The offer carries the
 * bingo placement, opens the shop at the bingo location, and books spent gold at the bingo
 * location. Resetting the price and requesting the video pass straight through.
 */
using Garvotor.Sylania.Bingo.Shared;
using Garvotor.Sylania.Integration.AnotherChance;
using Garvotor.Sylania.Inventory.Core.Actions;
using Garvotor.Sylania.Shared.Infrastructure;
using UniRx;

namespace Garvotor.Sylania.Integration.Bingo
{
    /// <summary>
    /// The game's another-chance offer, made in the bingo mode.
    /// </summary>
    public class BingoAnotherChanceAdapter : BingoAnotherChanceGateway
    {
        private readonly AnotherChanceAdapter anotherChance;

        public BingoAnotherChanceAdapter(AnotherChanceAdapter anotherChance)
        {
            this.anotherChance = anotherChance;
        }

        public IObservable<bool> PresentAnotherChance()
        {
            return anotherChance.Present(Metrics.Placement.BingoMode, ShopLocation.BingoMode, SubstractedAt.BingoMode);
        }

        public void ResetPrice()
        {
            anotherChance.ResetPrice();
        }

        public void RequestVideo()
        {
            anotherChance.Prepare();
        }
    }
}
