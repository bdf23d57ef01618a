/*
 * Forwards the rules-modal decisions and updates of streaks mode to StreaksRulesRepository.
 */
using Garvotor.Sylania.StreaksMode.Core;

namespace Garvotor.Sylania.StreaksMode.Presentation
{
    public class StreaksRulesPresenterService
    {
        private readonly StreaksRulesRepository streaksRulesRepository;

        /// <summary>
        /// Leaves the repository unset. ShouldShowRules and RulesModalShown are virtual, so a
        /// subclass can replace them.
        /// </summary>
        protected StreaksRulesPresenterService()
        {
        }
        
        public StreaksRulesPresenterService(StreaksRulesRepository streaksRulesRepository)
        {
            this.streaksRulesRepository = streaksRulesRepository;
        }

        public virtual bool ShouldShowRules()
        {
            return streaksRulesRepository.ShouldShowModal();
        }

        public virtual void RulesModalShown()
        {
            streaksRulesRepository.RulesModalShown();
        }

        public void Reset()
        {
            streaksRulesRepository.Reset();
        }
    }
}
