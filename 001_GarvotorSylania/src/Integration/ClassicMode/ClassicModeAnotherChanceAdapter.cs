using Garvotor.Sylania.ClassicMode.Shared;
using Garvotor.Sylania.Integration.AnotherChance;
using Garvotor.Sylania.Inventory.Core.Actions;
using Garvotor.Sylania.Shared.Infrastructure;
using UniRx;

namespace Garvotor.Sylania.Integration.ClassicMode
{
    /// <summary>
    /// The classic game's another chance: offered as in the classic game, paid at the classic
    /// game, and sending to the classic game's shop popup.
    /// </summary>
    public class ClassicModeAnotherChanceAdapter : ClassicModeAnotherChanceGateway
    {
        private readonly AnotherChanceAdapter anotherChanceAdapter;

        public ClassicModeAnotherChanceAdapter(AnotherChanceAdapter anotherChanceAdapter)
        {
            this.anotherChanceAdapter = anotherChanceAdapter;
        }

        public IObservable<bool> Present()
        {
            return anotherChanceAdapter.Present(Metrics.Placement.ClassicGame, ShopLocation.ClassicMode,
                SubstractedAt.ClassicMode);
        }

        public void Prepare()
        {
            anotherChanceAdapter.Prepare();
        }

        public void ResetPrice()
        {
            anotherChanceAdapter.ResetPrice();
        }
    }
}
