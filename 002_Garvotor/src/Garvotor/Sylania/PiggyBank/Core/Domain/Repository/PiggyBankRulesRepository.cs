/*
 * Remembers in PlayerPrefs whether the rules have been shown.
 */
using UnityEngine;

namespace Garvotor.Sylania.PiggyBank.Core.Domain.Repository
{
    internal class PiggyBankRulesRepository
    {
        private const int Shown = 0;
        private const int NotShown = 1;

        private const string RulesShownKey = "piggy_bank_rules_shown";

        public PiggyBankRulesRepository()
        {
        }
        
        /// <summary>
        /// A missing key reads as NotShown, so this is false until MarkAsShown has stored 0.
        /// </summary>
        internal bool WhereShown()
        {
            return PlayerPrefs.GetInt(RulesShownKey, NotShown) == Shown;
        }

        internal void MarkAsShown()
        {
            PlayerPrefs.SetInt(RulesShownKey, Shown);
            PlayerPrefs.Save();
        }
    }
}
