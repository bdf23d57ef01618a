/*
 * Loads the view settings asset from a Resources folder at Settings/ViewSettings; Resources.Load
 * returns null when no such asset exists.
 */
using UnityEngine;

namespace ViewNavigator.Infrastructure.Services
{
    public static class ViewSettingsLoaderService
    {
        public const string ViewSettingResourcesPath = "Settings/ViewSettings";
        public static ScripteableViewsSettings Load()
        {
            return Resources.Load<ScripteableViewsSettings>(ViewSettingResourcesPath);
        }
    }
}
