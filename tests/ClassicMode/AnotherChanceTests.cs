using System;
using System.IO;
using Garvotor.Sylania.AnotherChance.Core.Actions;
using Garvotor.Sylania.AnotherChance.Core.Domain;
using Garvotor.Sylania.AnotherChance.Infrastructure;
using Garvotor.Sylania.AnotherChance.Presentation.Service;
using Garvotor.Sylania.AnotherChance.Shared;
using UnityEngine;
using Xunit;

namespace Tests.ClassicMode
{
    public class AnotherChanceTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N"));
        private readonly UnityAnotherChanceUsesByGoldRepository usesByGold;
        private readonly UnityAnotherChanceUsesByVideoRepository usesByVideo;

        public AnotherChanceTests()
        {
            Environment.SetEnvironmentVariable(PlayerPrefs.FolderVariable, folder);
            FrameLoop.Reset();
            // The repositories are created after the folder variable is set, so they work against
            // this test's folder.
            usesByGold = new UnityAnotherChanceUsesByGoldRepository();
            usesByVideo = new UnityAnotherChanceUsesByVideoRepository();
        }

        [Fact]
        public void TheFirstAnotherChanceOfATurnIsOfferedForAVideoThenForGoldUntilTheTurnIsReset()
        {
            var retrieveType = new RetrieveAnotherChanceType(usesByVideo, new Feature(true), new Video(true));

            Assert.Equal(AnotherChanceType.Video, retrieveType.Execute());
            // Cancelling the video offer is expected to use up the turn's video chance, just as
            // watching would.
            new CancelAnotherChanceByVideo(usesByGold, usesByVideo).Execute();
            Assert.Equal(AnotherChanceType.Cash, retrieveType.Execute());

            // The reset clears both the gold and the video uses, making the next offer a video one
            // again.
            new ResetAnotherChance(usesByGold, usesByVideo).Execute();
            Assert.Equal(AnotherChanceType.Video, retrieveType.Execute());
        }

        [Fact]
        public void WithTheVideoOfferSwitchedOffOrNoVideoReadyTheAnotherChanceIsForGold()
        {
            // The feature is switched off even though a video is ready.
            Assert.Equal(AnotherChanceType.Cash, new RetrieveAnotherChanceType(usesByVideo, new Feature(false), new Video(true)).Execute());
            // The feature is on but no video is ready.
            Assert.Equal(AnotherChanceType.Cash, new RetrieveAnotherChanceType(usesByVideo, new Feature(true), new Video(false)).Execute());
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable(PlayerPrefs.FolderVariable, null);
            if (Directory.Exists(folder))
            {
                Directory.Delete(folder, true);
            }
        }

        private class Feature : AnotherChanceFeatureCheckerGateway
        {
            private readonly bool enabled;

            public Feature(bool enabled)
            {
                this.enabled = enabled;
            }

            public bool IsEnabled()
            {
                return enabled;
            }
        }

        private class Video : AnotherChanceRewardedVideoGateway
        {
            private readonly bool available;

            public Video(bool available)
            {
                this.available = available;
            }

            public bool IsAvailable()
            {
                return available;
            }
        }
    }
}
