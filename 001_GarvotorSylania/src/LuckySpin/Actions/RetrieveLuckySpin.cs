/*
 * Fetches the lucky-spin configuration by delegating straight to the service, which also resets
 * the spin count. The protected constructor leaves the service null.
 */
using Garvotor.Sylania.LuckySpin.Core.Domain;
using UniRx;

namespace Garvotor.Sylania.LuckySpin.Actions
{
    public class RetrieveLuckySpin
    {
        private readonly LuckySpinService luckySpinService;

        protected RetrieveLuckySpin()
        {
        }

        public RetrieveLuckySpin(LuckySpinService luckySpinService)
        {
            this.luckySpinService = luckySpinService;
        }

        public virtual IObservable<LuckySpinConfiguration> Execute()
        {
            return luckySpinService.RetrieveConfiguration();
        }
    }
}
