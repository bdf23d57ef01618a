/*
 * Marks the stored bingo rules as shown by loading them from the repository, applying MarkAsShown,
 * and saving the returned value back.
 */
using Garvotor.Sylania.Bingo.Core.Repositories;
using UnityEngine;

namespace Garvotor.Sylania.Bingo.Core.Actions
{
    public class RulesMarkAsShown
    {
        private readonly BingoRulesRepository repository;

        protected RulesMarkAsShown()
        {
            
        }

        internal RulesMarkAsShown(BingoRulesRepository repository)
        {
            this.repository = repository;
        }

        internal virtual void Execute()
        {
            var rules = repository.GetRules();
            // Save receives the value MarkAsShown returns, not the fetched rules.
            var result = rules.MarkAsShown();
            repository.Save(result);
        }
    }
}
