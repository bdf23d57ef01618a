/*
 * Finds a view prefab by name. It loads the settings asset on every call and returns the
 * MonoBehaviour of the first entry whose name matches, or null when none matches.
 */
using System.Linq;
using UnityEngine;

namespace ViewNavigator.Infrastructure.Services
{
    public static class ViewSettingsProvider
    {
        public static MonoBehaviour GetViewPrefab(string viewName)
        {
            var scriptableSettings = ViewSettingsLoaderService.Load();
            var viewSetting = scriptableSettings.Settings.FirstOrDefault(setting => setting.ViewName == viewName);

            return viewSetting != null ? viewSetting.ViewMonoBehaviour : null;
        }
    }
}
