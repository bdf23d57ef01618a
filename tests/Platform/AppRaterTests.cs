/*
 * Checks that the app rater asks the Android plugin for its dialog only after the crown count
 * reaches its threshold, by reading the plugin call from Unity's log. Each test gets its own
 * temporary PlayerPrefs folder, set through an environment variable in the constructor and removed
 * in Dispose.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Garvotor.Collections;
using Garvotor.Sylania.AppConfiguration.Repository;
using Garvotor.Sylania.AppConfiguration.Service;
using Garvotor.Sylania.AppRater;
using Garvotor.Sylania.Shared.Core.Service;
using Garvotor.Translation;
using Tests.Accounts;
using UnityEngine;
using Xunit;

namespace Tests.Platform
{
    /// <summary>
    /// The app rater as Context makes it for home: the Android rater's Java plugin is asked for its dialog, in the
    /// player's language, once the player holds the crowns the app configuration asks for (one by default).
    /// </summary>
    public class AppRaterTests : IDisposable
    {
        /// <summary>
        /// A new GUID per instance keeps tests from reading each other's stored prefs.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N"));

        public AppRaterTests()
        {
            Environment.SetEnvironmentVariable(PlayerPrefs.FolderVariable, folder);
            // Starts each test from a fresh FrameLoop.
            FrameLoop.Reset();
        }

        [Fact]
        public void APlayerIsAskedToRateTheAppOnceTheyHoldACrown()
        {
            var config = new AppConfigService(new AppConfigFetcherFromFirebase(), new AppConfigInDiskRepository(), new AppConfigInMemoryRepository());
            var translator = new MapTranslator(Map.Of(Entry.Create("TID_app_rater_title", "Enjoying the game?")));
            // The rater reads crowns through the lambda at each ShowIfApplies call, so changing it
            // between calls changes what the rater sees.
            var crowns = 0;
            var bridge = new List<string>();
            // The plugin call shows up as a log message; only messages naming showAppRateDialog
            // are checked below.
            Application.logMessageReceived += (message, trace, type) => bridge.Add(message);
            var rater = new SylaniaAppRater(AppRaterFactory.Create(translator), new LoggedPlayer(3, "eve"),
                new FeatureChecker(config, null), config, () => crowns);

            // With zero crowns no dialog call is expected; after crowns becomes 1, exactly one.
            rater.ShowIfApplies();
            crowns = 1;
            rater.ShowIfApplies();

            // Only the title key has a translation in the map, so the other texts reach the plugin
            // as their own keys.
            Assert.Equal(new[]
            {
                "[Android] com.garvotor.apprater.AppRater.showAppRateDialog(\"Enjoying the game?\", \"TID_app_rater_message\", " +
                "\"TID_app_rater_rate_now\", \"TID_app_rater_rate_later\", \"TID_app_rater_not_now\")"
            }, bridge.Where(message => message.Contains("showAppRateDialog")));
        }

        public void Dispose()
        {
            // Clears the variable before deleting the folder, undoing the constructor.
            Environment.SetEnvironmentVariable(PlayerPrefs.FolderVariable, null);
            if (Directory.Exists(folder))
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
