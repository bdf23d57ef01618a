/*
 * Persists a debug flag in PlayerPrefs, stored as 1 or 0, that says whether the tutorial is shown.
 */
using UnityEngine;

namespace Garvotor.Sylania.Tutorial
{
    public class UnityTutorialStorage :TutorialStorage
    {
        private const string TutorialKey = "debug/showTutorial";

        public bool TutorialEnabled()
        {
            // GetInt returns 0 for a key that was never set, so the tutorial starts disabled.
            var value = PlayerPrefs.GetInt(TutorialKey);
            return value == 1;
        }

        public void ToggleTutorial(bool show)
        {
            var value = show ? 1 : 0;
            PlayerPrefs.SetInt(TutorialKey, value);
        }
    }
}
