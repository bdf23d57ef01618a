/*
 * Reports whether the repository's bingo rules were already shown, reading them afresh on each
 * call and saving nothing.
 */
using System;
using Garvotor.Sylania.Bingo.Core.Repositories;
using UnityEngine;

namespace Garvotor.Sylania.Bingo.Core.Actions
{
    public class RulesWereShown
    {
        private readonly BingoRulesRepository repository;

        /// <summary>
        /// Leaves the repository null; only the internal constructor sets it.
        /// </summary>
        public RulesWereShown()
        {
        }

        internal RulesWereShown(BingoRulesRepository repository)
        {
            this.repository = repository;
        }

        internal virtual Boolean Execute()
        {
            var rules = repository.GetRules();
            return rules.WereShown();
        }
    }
}
