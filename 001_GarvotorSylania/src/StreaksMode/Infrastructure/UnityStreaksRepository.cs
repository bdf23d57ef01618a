/*
 * Remembers in PlayerPrefs whether the streak-mode rules modal has been shown.
 */
using Garvotor.Sylania.StreaksMode.Core;
using UnityEngine;

namespace Garvotor.Sylania.StreaksMode.Infrastructure
{
    public class UnityStreaksRepository : StreaksRulesRepository
    {
        /// <summary>
        /// Shown is stored as 0 and NotShown as 1. The key defaults to NotShown, so ShouldShowModal
        /// returns true before RulesModalShown is ever called, and again after Reset deletes the
        /// key.
        /// </summary>
        private const int Shown = 0;
        private const int NotShown = 1;
        private const string RulesModalShownKey = "streak_mode_rules_modal_shown";

        public bool ShouldShowModal()
        {
            return PlayerPrefs.GetInt(RulesModalShownKey, NotShown) == NotShown;
        }

        public void RulesModalShown()
        {
            PlayerPrefs.SetInt(RulesModalShownKey, Shown);
        }

        public void Reset()
        {
            PlayerPrefs.DeleteKey(RulesModalShownKey);
        }
    }
}
