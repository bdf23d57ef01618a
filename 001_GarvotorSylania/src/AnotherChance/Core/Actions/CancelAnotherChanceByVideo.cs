using Garvotor.Sylania.Shared.Core;

namespace Garvotor.Sylania.AnotherChance.Core.Actions
{
    /// <summary>
    /// The video was left before its end: the offer by video counts as spent, so the next offer
    /// is for gold.
    /// </summary>
    public class CancelAnotherChanceByVideo
    {
        private readonly AnotherChanceUsesRepository usesByVideoRepository;

        protected CancelAnotherChanceByVideo()
        {
        }

        public CancelAnotherChanceByVideo(AnotherChanceUsesRepository usesByGoldRepository,
            AnotherChanceUsesRepository usesByVideoRepository)
        {
            this.usesByVideoRepository = usesByVideoRepository;
        }

        public virtual void Execute()
        {
            usesByVideoRepository.Use();
        }
    }
}
