/*
 * Tells whether the piggy bank rules were shown by returning the repository's WhereShown answer.
 * It is the counterpart of PiggyBankRulesMarkShown, which calls MarkAsShown on the same repository
 * type.
 */
using Garvotor.Sylania.PiggyBank.Core.Domain.Repository;

namespace Garvotor.Sylania.PiggyBank.Core.Domain.Action
{
    internal class PiggyBankRulesWereShown
    {
        private readonly PiggyBankRulesRepository repository;

        protected PiggyBankRulesWereShown() { }

        internal PiggyBankRulesWereShown(PiggyBankRulesRepository repository)
        {
            this.repository = repository;
        }

        internal virtual bool Execute()
        {
            return repository.WhereShown();
        }
    }
}
