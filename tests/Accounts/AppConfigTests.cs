/*
 * Runs AppConfigService.Refresh with different fetchers and checks what IsEnabled and GetConfig
 * answer afterwards. The fetchers are the Firebase fetcher with no settings file set by the test,
 * a fetcher that always fails over a disk copy the test seeds, and the Firebase fetcher reading a
 * JSON file named by FirebaseRemoteConfig.FileVariable. Each test gets its own prefs folder and a
 * reset FrameLoop, and asynchronous fetches are given three frames to finish.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Garvotor.Sylania.AppConfiguration.Model;
using Garvotor.Sylania.AppConfiguration.Repository;
using Garvotor.Sylania.AppConfiguration.Service;
using Firebase.RemoteConfig;
using UniRx;
using UnityEngine;
using Xunit;

namespace Tests.Accounts
{
    public class AppConfigTests : IDisposable
    {
        /// <summary>
        /// A fresh folder name for each test instance; xUnit builds a new instance per test, so
        /// saved prefs never carry from one test to the next.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N"));

        public AppConfigTests()
        {
            Environment.SetEnvironmentVariable(PlayerPrefs.FolderVariable, folder);
            FrameLoop.Reset();
        }

        [Fact]
        public void RemoteConfigurationAnswersWithTheLocalFileValuesAndIsKeptOnDisk()
        {
            var disk = new AppConfigInDiskRepository();
            var service = new AppConfigService(new AppConfigFetcherFromFirebase(), disk, new AppConfigInMemoryRepository());

            var refreshed = false;
            service.Refresh().Subscribe(_ => refreshed = true);
            // Three frames let the fetch deliver before anything is asserted.
            FrameLoop.RunFrames(3);

            Assert.True(refreshed);
            Assert.True(service.IsEnabled("teams_enabled"));
            Assert.False(service.IsEnabled("vip_subscriptions_enabled"));
            // The bundled value is 2; the 0 is only the default for a missing key.
            Assert.Equal(2, service.GetConfig("lucky_spin_available_spins", 0));
            Assert.Contains("mediators", service.GetConfig("ads_configuration_android"));
            Assert.True(disk.IsConfigured());
        }

        [Fact]
        public void AFailedFetchFallsBackToTheConfigurationLastSavedOnDisk()
        {
            var disk = new AppConfigInDiskRepository();
            // Seeds the disk with all bundled values and then turns teams_enabled off. The bundled
            // file has it on, as the first test shows, so a false answer proves that the disk copy
            // answered.
            disk.Save(AppConfigInFileRepository.GetAll());
            disk.Update(new AppConfig("teams_enabled", "false"));
            var service = new AppConfigService(new FailingFetcher(), disk, new AppConfigInMemoryRepository());

            // No frames are run, so the fallback must be in place by the time Subscribe returns.
            service.Refresh().Subscribe();

            Assert.False(service.IsEnabled("teams_enabled"));
            Assert.True(service.IsEnabled("missions_enabled"));
        }

        [Fact]
        public void TheRemoteSettingsTurnOnTheSwitchesTheyHoldUntilAFetchFailsAndTheBundledValuesAnswer()
        {
            var settings = Path.Combine(Path.GetTempPath(), "remote-" + Guid.NewGuid().ToString("N") + ".json");
            // The spin count is written as the string "3", and the test expects it back as the
            // number 3.
            File.WriteAllText(settings, "{\"lucky_roulette_reward\": true, \"lucky_spin_available_spins\": \"3\"}");
            Environment.SetEnvironmentVariable(FirebaseRemoteConfig.FileVariable, settings);
            var service = new AppConfigService(new AppConfigFetcherFromFirebase(), new AppConfigInDiskRepository(), new AppConfigInMemoryRepository());

            service.Refresh().Subscribe();
            FrameLoop.RunFrames(3);
            // Captured while the file exists: the remote switch is on, teams_enabled keeps its
            // bundled true, and vip_subscriptions_enabled, absent from the file, stays false.
            var remote = new[] { service.IsEnabled("lucky_roulette_reward"), service.IsEnabled("teams_enabled"), service.IsEnabled("vip_subscriptions_enabled") };
            var spins = service.GetConfig("lucky_spin_available_spins", 0);
            // Once the file is gone, the next refresh is expected to answer with the bundled
            // values again: roulette off and 2 spins.
            File.Delete(settings);
            service.Refresh().Subscribe();
            FrameLoop.RunFrames(3);

            Assert.Equal(new[] { true, true, false }, remote);
            Assert.Equal(3, spins);
            Assert.False(service.IsEnabled("lucky_roulette_reward"));
            Assert.Equal(2, service.GetConfig("lucky_spin_available_spins", 0));
        }

        public void Dispose()
        {
            // The next fetch without settings brings nothing, so no remote value stays for later tests.
            Environment.SetEnvironmentVariable(FirebaseRemoteConfig.FileVariable, null);
            new AppConfigFetcherFromFirebase().FetchConfiguration().Subscribe();
            FrameLoop.RunFrames(3);
            // Clearing the variable and deleting the folder undo the constructor, so the next test
            // starts with no prefs.
            Environment.SetEnvironmentVariable(PlayerPrefs.FolderVariable, null);
            if (Directory.Exists(folder))
            {
                Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// Fails every fetch at subscription with "no connection", leaving the service only its
        /// disk and memory copies.
        /// </summary>
        private class FailingFetcher : AppConfigFetcher
        {
            public global::UniRx.IObservable<List<AppConfig>> FetchConfiguration()
            {
                return Observable.Throw<List<AppConfig>>(new Exception("no connection"));
            }
        }
    }
}
