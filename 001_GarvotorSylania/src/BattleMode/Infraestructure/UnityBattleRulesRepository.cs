/*
 * Records in Unity PlayerPrefs whether the battle-mode rules modal has been shown, so it can be
 * shown once until Reset clears the flag.
 */
using Garvotor.Sylania.BattleMode.Core.Domain;
using UnityEngine;

namespace Garvotor.Sylania.BattleMode.Infraestructure
{
    public class UnityBattleRulesRepository : BattleRulesRepository
    {
        /// <summary>
        /// The values are inverted: 0 means shown and 1 means not shown, and a missing key counts
        /// as NotShown, so ShouldShow returns true until RulesShown runs and again after Reset.
        /// </summary>
        private const int Shown = 0;
        private const int NotShown = 1;
        private const string RulesModalShownKey = "battle_mode_rules_modal_shown";

        public bool ShouldShow()
        {
            return PlayerPrefs.GetInt(RulesModalShownKey, NotShown) == NotShown;
        }

        public void RulesShown()
        {
            PlayerPrefs.SetInt(RulesModalShownKey, Shown);
        }

        public void Reset()
        {
            PlayerPrefs.DeleteKey(RulesModalShownKey);
        }
    }
}
