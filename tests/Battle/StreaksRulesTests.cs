/*
 * Checks that the streaks rules open by themselves on a first visit and not on a later one. Each
 * test instance points PlayerPrefs.FolderVariable at its own new folder under the temp path.
 * Dispose clears the variable and deletes the folder.
 */
using System;
using System.IO;
using Garvotor.Sylania.StreaksMode.Infrastructure;
using Garvotor.Sylania.StreaksMode.Presentation;
using UnityEngine;
using Xunit;

namespace Tests.Battle
{
    /// <summary>
    /// The streaks rules open by themselves on the first visit only; the mark is kept on disk.
    /// </summary>
    public class StreaksRulesTests : IDisposable
    {
        /// <summary>
        /// The GUID in the name makes the folder unique to each test instance, so a mark written by
        /// an earlier run cannot make this run start as a returning visitor.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N"));

        public StreaksRulesTests()
        {
            Environment.SetEnvironmentVariable(PlayerPrefs.FolderVariable, folder);
        }

        [Fact]
        public void RulesShowOnTheFirstVisitOnly()
        {
            var firstVisit = new StreaksRulesPresenterService(new UnityStreaksRepository());
            Assert.True(firstVisit.ShouldShowRules());
            firstVisit.RulesModalShown();

            // A second service over a new repository sees the mark, so the mark is read back
            // through the repository and not held by the first service.
            Assert.False(new StreaksRulesPresenterService(new UnityStreaksRepository()).ShouldShowRules());
        }

        public void Dispose()
        {
            // Clearing the variable before deleting the folder means nothing later in the process
            // keeps pointing at a folder that is gone.
            Environment.SetEnvironmentVariable(PlayerPrefs.FolderVariable, null);
            if (Directory.Exists(folder))
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
