using System;
using System.IO;
using Garvotor.Sylania.Ads.UnityDelivery;
using Garvotor.Sylania.Authentication.UnityDelivery.Views;
using Garvotor.Sylania.Shared.UnityDelivery;
using UnityEngine;
using Xunit;

namespace Tests.Shell
{
    /// <summary>
    /// The start as the main scene runs it: a canvas with its banner detector, and the Context script. A player
    /// never logged in on this device ends on the landing screen.
    /// </summary>
    public class StartTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N"));

        public StartTests()
        {
            Environment.SetEnvironmentVariable(PlayerPrefs.FolderVariable, folder);
            FrameLoop.Reset();
        }

        [Fact]
        public void ANewPlayerReachesTheLandingScreen()
        {
            var canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas), typeof(BannerShowerDetector))
                .GetComponent<Canvas>();
            var scene = new GameObject("Context");
            scene.SetActive(false);
            scene.AddComponent<Context>().canvas = canvas;
            scene.SetActive(true);

            FrameLoop.RunSeconds(10);

            Assert.Contains(canvas.GetComponentsInChildren<LandingView>(true), view => view.gameObject.activeInHierarchy);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable(PlayerPrefs.FolderVariable, null);
        }
    }
}
