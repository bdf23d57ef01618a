/*
 * Checks that ApiEnvironments keeps a chosen endpoint in playerprefs.json, inside the folder named
 * by PlayerPrefs.FolderVariable. The constructor points that variable and the version variable at
 * fresh values, and Dispose clears both and deletes the two temporary folders.
 */
using System;
using System.IO;
using Garvotor.Sylania.Shared.Infrastructure;
using UnityEngine;
using Xunit;

namespace Tests.Engine
{
    public class PlayerPrefsTests : IDisposable
    {
        /// <summary>
        /// A GUID in each folder name keeps each test instance's prefs files apart from other runs.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N"));
        private readonly string otherFolder = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N"));

        public PlayerPrefsTests()
        {
            Environment.SetEnvironmentVariable(PlayerPrefs.FolderVariable, folder);
            Environment.SetEnvironmentVariable(Application.VersionVariable, "2.4RC");
        }

        [Fact]
        public void ChosenApiEnvironmentIsKeptInTheFileOfTheFolderTheVariableNames()
        {
            new ApiEnvironments().UseCustom("http://127.0.0.1:8080/api");

            // Pointing the variable at an empty folder makes a new instance fall back to the
            // staging proxy endpoint. This shows the choice is read from the folder's file and not
            // held in memory.
            Environment.SetEnvironmentVariable(PlayerPrefs.FolderVariable, otherFolder);
            Assert.Equal(ApiEnvironments.StagingEterProxyEnvironment, new ApiEnvironments().EnvironmentEndpoint());

            Environment.SetEnvironmentVariable(PlayerPrefs.FolderVariable, folder);
            Assert.Equal("http://127.0.0.1:8080/api", new ApiEnvironments().EnvironmentEndpoint());
            // The stored key must appear in the file under the first folder.
            Assert.Contains("api_environment", File.ReadAllText(Path.Combine(folder, "playerprefs.json")));
        }

        public void Dispose()
        {
            // Both variables are cleared so later tests do not inherit these values.
            Environment.SetEnvironmentVariable(PlayerPrefs.FolderVariable, null);
            Environment.SetEnvironmentVariable(Application.VersionVariable, null);
            foreach (var path in new[] { folder, otherFolder })
            {
                if (Directory.Exists(path))
                {
                    Directory.Delete(path, true);
                }
            }
        }
    }
}
