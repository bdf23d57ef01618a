/*
 * Hands gold and milestone values to their PlayerPrefs repositories unchanged. The Get methods
 * return an empty Maybe when nothing valid is stored, and the button presenter uses that to skip
 * gold and milestone comparisons. The methods are virtual, and the protected constructor leaves
 * both repositories unset for subclasses.
 */
using Garvotor.Sylania.PiggyBank.Core.Domain.Repository;
using Functional.Maybe;

namespace Garvotor.Sylania.PiggyBank.Core.Domain
{
    internal class PiggyBankService
    {
        private readonly PiggyBankGoldRepository goldRepository;
        private readonly PiggyBankMilestoneRepository milestoneRepository;

        protected PiggyBankService()
        {
        }

        internal PiggyBankService(PiggyBankGoldRepository goldRepository, PiggyBankMilestoneRepository milestoneRepository)
        {
            this.goldRepository = goldRepository;
            this.milestoneRepository = milestoneRepository;
        }

        internal virtual void SaveGold(int gold)
        {
            goldRepository.Save(gold);
        }

        internal virtual void SaveMilestone(int milestone)
        {
            milestoneRepository.Save(milestone);
        }

        internal virtual Maybe<int> GetGold()
        {
            return goldRepository.Get();
        }

        internal virtual Maybe<int> GetMilestone()
        {
            return milestoneRepository.Get();
        }
    }
}
