using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Infrastructure;

namespace Garvotor.Sylania.AnotherChance.Core.Actions
{
    /// <summary>
    /// Records an another chance won by watching a video: one more use by video and
    /// one more another chance used in the turn, and the metric.
    /// </summary>
    public class ConfirmAnotherChanceByVideoUsed
    {
        private readonly AnotherChanceUsesRepository usesByGoldRepository;
        private readonly AnotherChanceUsesRepository usesByVideoRepository;
        private readonly Metrics metrics;

        protected ConfirmAnotherChanceByVideoUsed()
        {
        }

        public ConfirmAnotherChanceByVideoUsed(AnotherChanceUsesRepository usesByGoldRepository,
            AnotherChanceUsesRepository usesByVideoRepository, Metrics metrics)
        {
            this.usesByGoldRepository = usesByGoldRepository;
            this.usesByVideoRepository = usesByVideoRepository;
            this.metrics = metrics;
        }

        public virtual void Execute(Metrics.Placement placement)
        {
            metrics.MonetizationAnotherChanceReward(placement);
            usesByVideoRepository.Use();
            usesByGoldRepository.Use();
        }
    }
}
