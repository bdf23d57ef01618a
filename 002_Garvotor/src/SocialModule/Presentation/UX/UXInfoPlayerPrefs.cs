using UnityEngine;

namespace SocialModule.Presentation.UX
{
    /// <summary>
    /// Keeps the view count of each screen in PlayerPrefs, one key per screen.
    /// </summary>
    public class UXInfoPlayerPrefs : UXInfo
    {
        private const string KeyPrefix = "SocialModule.UXInfo.";

        public void IncrementScreenViews(UxScreen screen)
        {
            var key = KeyPrefix + screen;
            PlayerPrefs.SetInt(key, PlayerPrefs.GetInt(key, 0) + 1);
            PlayerPrefs.Save();
        }
    }
}
