/*
 * Asks the Appboy binding for a news feed refresh, but only in an Android or iOS player; on any
 * other platform Execute does nothing.
 */
using Appboy;
using UnityEngine;

namespace Garvotor.Sylania.NewsFeed.Core.Actions
{
    public class RefreshNewsFeed
    {
        public virtual void Execute()
        {
            if (AppRunningOnIosOrAndroid())
            {
                AppboyBinding.RequestFeedRefresh();
            }
        }

        private static bool AppRunningOnIosOrAndroid()
        {
            // The editor and desktop players return false here, so the binding is never called
            // there.
            return
                Application.platform == RuntimePlatform.Android ||
                Application.platform == RuntimePlatform.IPhonePlayer;
        }
    }
}
