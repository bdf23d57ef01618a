/*
 * Records through the repository that the piggy bank rules have been shown;
 * PiggyBankRulesWereShown reads the same repository type back through WhereShown.
 */
using Garvotor.Sylania.PiggyBank.Core.Domain.Repository;

namespace Garvotor.Sylania.PiggyBank.Core.Domain.Action
{
    internal class PiggyBankRulesMarkShown
    {
        private readonly PiggyBankRulesRepository repository;

        protected PiggyBankRulesMarkShown() { }

        internal PiggyBankRulesMarkShown(PiggyBankRulesRepository repository)
        {
            this.repository = repository;
        }

        internal virtual void Execute()
        {
            repository.MarkAsShown();
        }
    }
}
