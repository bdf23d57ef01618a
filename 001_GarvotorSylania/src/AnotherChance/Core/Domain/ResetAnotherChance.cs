using Garvotor.Sylania.Shared.Core;

namespace Garvotor.Sylania.AnotherChance.Core.Domain
{
    /// <summary>
    /// Starts the counts of another chances used (by gold and by video) over, as a new turn or
    /// game begins.
    /// </summary>
    public class ResetAnotherChance
    {
        private readonly AnotherChanceUsesRepository usesByGoldRepository;
        private readonly AnotherChanceUsesRepository usesByVideoRepository;

        protected ResetAnotherChance()
        {
        }

        public ResetAnotherChance(AnotherChanceUsesRepository usesByGoldRepository,
            AnotherChanceUsesRepository usesByVideoRepository)
        {
            this.usesByGoldRepository = usesByGoldRepository;
            this.usesByVideoRepository = usesByVideoRepository;
        }

        public virtual void Execute()
        {
            usesByGoldRepository.Reset();
            usesByVideoRepository.Reset();
        }
    }
}
