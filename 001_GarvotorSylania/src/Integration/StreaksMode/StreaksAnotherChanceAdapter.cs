using Garvotor.Sylania.Integration.AnotherChance;
using Garvotor.Sylania.Inventory.Core.Actions;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Sylania.StreaksMode.Core;
using Garvotor.Sylania.StreaksMode.Shared;
using UniRx;

namespace Garvotor.Sylania.Integration.StreaksMode
{
    /// <summary>
    /// Another chance in a lost streak, offered through the shared another chance adapter with the
    /// streaks placement, shop location and payment place. Context also hands in the streaks game repository and the metrics;
    /// nothing here reads them.
    /// </summary>
    public class StreaksAnotherChanceAdapter : StreaksAnotherChanceGateway
    {
        private readonly AnotherChanceAdapter anotherChanceAdapter;

        public StreaksAnotherChanceAdapter(AnotherChanceAdapter anotherChanceAdapter,
            StreaksGameRepository gameRepository, Metrics metrics)
        {
            this.anotherChanceAdapter = anotherChanceAdapter;
        }

        public IObservable<bool> PresentAnotherChance(int currentStage, int currentStreak)
        {
            return anotherChanceAdapter.Present(Metrics.Placement.StreaksMode, ShopLocation.StreaksMode,
                SubstractedAt.StreaksMode);
        }

        public void Prepare()
        {
            anotherChanceAdapter.Prepare();
        }

        public void Reset()
        {
            anotherChanceAdapter.ResetPrice();
        }
    }
}
