/*
 * Keeps whether the bingo rules were shown in PlayerPrefs as a single int.
 */
using Garvotor.Sylania.Bingo.Core;
using Garvotor.Sylania.Bingo.Core.Repositories;
using UnityEngine;

namespace Garvotor.Sylania.Bingo.Infrastructure 
{
    public class BingoRulesInDiskRepository : BingoRulesRepository
    {
        /// <summary>
        /// 0 means shown and 1 means not shown; only 0 reads back as shown.
        /// </summary>
        private const int Shown = 0;
        private const int NotShown = 1;
        private const string RulesShownKey = "bingo_rules_shown";
        
        public void Save(BingoRules rules)
        {
            PlayerPrefs.SetInt(RulesShownKey, rules.WereShown() ? Shown : NotShown);
            // PlayerPrefs.Save writes the value to disk right away.
            PlayerPrefs.Save();
        }

        public BingoRules GetRules()
        {
            // A missing key defaults to NotShown, so a fresh install reports the rules as not yet
            // shown.
            var wereShown = PlayerPrefs.GetInt(RulesShownKey, NotShown) == Shown;
            return new BingoRules(wereShown);
        }
    }
}
