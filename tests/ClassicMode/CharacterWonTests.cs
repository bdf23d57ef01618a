/*
 * Drives the prefab that announces a character won on the classic board. Every service the prefab
 * needs is registered in DependencyProvider before the prefab is created. Each test gets its own
 * prefs folder and builds the modal through WonCharacterModal. It then shows the modal with a
 * CharacterWonBundle whose Subject records the player's video choice, presses a button and runs
 * the frame loop for two seconds. RewardServer and the shared InventoryService then show whether a
 * watched video reached the reward gateway and put its crowns in the inventory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Garvotor.Collections;
using Garvotor.Sylania.Ads.Core.Services;
using Garvotor.Sylania.ClassicMode.Core.Domain;
using Garvotor.Sylania.ClassicMode.Shared;
using Garvotor.Sylania.ClassicMode.UnityDelivery.Modals;
using Garvotor.Sylania.Inventory.Core.Actions;
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.Shared.Core.Domain;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Sylania.Shared.Infrastructure.Provider;
using Garvotor.Sylania.Shared.UnityDelivery;
using Garvotor.Sylania.VideoReward.Core.Actions;
using Garvotor.Sylania.VideoReward.Core.Domain;
using Garvotor.Sylania.VideoReward.Core.Presentation;
using Garvotor.UnityTranslationClient;
using Tests.Accounts;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.ClassicMode
{
    public class CharacterWonTests : IDisposable
    {
        /// <summary>
        /// A new Guid for each test class instance gives each test its own folder, so prefs written
        /// by one test are not read by the next.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Handed to AddCrowns and AddCurrency in WonCharacterModal, so crowns the modal grants
        /// land here, where the assertions read them.
        /// </summary>
        private readonly InventoryService inventory = new InventoryService(null);
        private readonly RewardServer server = new RewardServer();

        public CharacterWonTests()
        {
            // Points PlayerPrefs.FolderVariable at this test's folder before anything is built;
            // Dispose unsets it and deletes the folder.
            Environment.SetEnvironmentVariable(PlayerPrefs.FolderVariable, folder);
            // FrameLoop is used statically and is shared between tests, so it is reset before each
            // one.
            FrameLoop.Reset();
            TranslatorProvider.InitTranslator("en");
        }

        [Fact]
        public void AWonCharacterWithAVideoReadyOffersDoubleCrownsAndWatchingItAddsTheServersCrowns()
        {
            // Video(true) offers a video only for the "classic-duplicate-reward" placement, and
            // rewards as soon as it is shown.
            var modal = WonCharacterModal(new Video(true));
            var choices = new List<VideoRewardChoice>();
            var choice = new Subject<VideoRewardChoice>();
            choice.Subscribe(choices.Add);

            modal.Show(new CharacterWonBundle(Category.Arts, choice));
            Assert.Equal("TINA", Find<TMPro.TextMeshProUGUI>(modal, "characterName").text);
            Assert.True(Find<Transform>(modal, "duplicateCrownsBox").gameObject.activeSelf);
            Find<Button>(modal, "watchVideoButton").OnPointerClick(null);
            // Advances the frame loop by two seconds so work the modal schedules on frames has run
            // before the checks.
            FrameLoop.RunSeconds(2);

            // The server is asked once, with the board-video referral. Its reward map of "crown"
            // to 2 is what leaves the inventory at 2 crowns.
            Assert.Equal(new[] { RewardReferral.ClassicModeBoardVideo }, server.Referrals);
            Assert.Equal(2, inventory.Get(Currency.Crowns));
            Assert.Equal(new[] { VideoRewardChoice.Viewed }, choices);
        }

        [Fact]
        public void AWonCharacterShowsItsTitleAndItsCrownsAndTheirProceedButtonGoesOn()
        {
            // With Video(false), IsAvailable is false for every placement, so the duplicate-crowns
            // offer stays hidden and crownsBox is shown instead.
            var modal = WonCharacterModal(new Video(false));
            var choices = new List<VideoRewardChoice>();
            var choice = new Subject<VideoRewardChoice>();
            choice.Subscribe(choices.Add);

            modal.Show(new CharacterWonBundle(Category.Science, choice));
            Assert.Equal("You won the TID_trivia_cat_06 character!", Find<TMPro.TextMeshProUGUI>(modal, "screenTitle").text);
            var crowns = Find<Transform>(modal, "crownsBox");
            Assert.True(crowns.gameObject.activeSelf);
            Assert.False(Find<Transform>(modal, "duplicateCrownsBox").gameObject.activeSelf);
            crowns.GetComponentInChildren<Button>().OnPointerClick(null);
            FrameLoop.RunSeconds(2);

            // Leaving through the crowns box's button with no video on offer still reports a
            // choice: NotOffered.
            Assert.Equal(new[] { VideoRewardChoice.NotOffered }, choices);
        }

        /// <summary>The modal as the board shows it, its presenter made from what ClassicModeModule provides.</summary>
        private CharacterWonModal WonCharacterModal(RewardedVideoService video)
        {
            var metrics = new Metrics("key", new LoggedPlayer(42, "ana"));
            // The modal takes no arguments, so these registrations are how it gets the video
            // service, feature checker, reward action and sound player. They must be in place
            // before Instantiate.
            DependencyProvider.Set(video);
            DependencyProvider.Set<ClassicModeFeatureChecker>(new VideoRewardOn());
            // AddReward is built over the recording RewardServer and over actions on this test's
            // inventory. The Subject<Exception> passed last has no subscriber here.
            DependencyProvider.Set(new AddReward(server, new AddCrowns(inventory), new AddCurrency(inventory, metrics), metrics,
                new Subject<Exception>()));
            DependencyProvider.Set(new SoundPlayer(1, new SoundEffectsEmmiter()));
            return UnityEngine.Object.Instantiate(Resources.Load<CharacterWonModal>("Prefabs/WinningACharacter"));
        }

        private static T Find<T>(Component view, string name) where T : Component
        {
            // With includeInactive set to true, hidden objects are found too, which is how
            // duplicateCrownsBox can be checked while inactive. First throws if no child has the
            // name.
            return view.GetComponentsInChildren<T>(true).First(component => component.name == name);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable(PlayerPrefs.FolderVariable, null);
            if (Directory.Exists(folder))
            {
                Directory.Delete(folder, true);
            }
        }

        private class RewardServer : RewardGateway
        {
            /// <summary>
            /// Every referral the gateway was asked for, in call order.
            /// </summary>
            public readonly List<RewardReferral> Referrals = new List<RewardReferral>();

            public UniRx.IObservable<Reward> AddReward(RewardReferral referral)
            {
                Referrals.Add(referral);
                // Observable.Return emits at once, and every call grants the same map of "crown"
                // to 2, whatever the referral.
                return Observable.Return(new Reward(new Dictionary<string, int> { { "crown", 2 } }.ToMap()));
            }
        }

        private class Video : RewardedVideoService
        {
            private readonly bool ready;

            public Video(bool ready)
            {
                this.ready = ready;
            }

            public void Request(string placementId) { }
            /// <summary>
            /// Availability needs both the constructor flag and this exact placement id.
            /// </summary>
            public bool IsAvailable(string placementId) { return ready && placementId == "classic-duplicate-reward"; }
            /// <summary>
            /// Calls onRewarded at once and never onCancel, as if the player always watched to the
            /// end.
            /// </summary>
            public void Show(string placementId, Action onRewarded, Action onCancel) { onRewarded(); }
        }

        /// <summary>
        /// Turns on only the win-character video reward; every other feature check answers false.
        /// </summary>
        private class VideoRewardOn : ClassicModeFeatureChecker
        {
            public bool IsImageQuestionsEnabled() { return false; }
            public bool IsNewQuestionScreenEnabled() { return false; }
            public bool IsQuestionReportEnabled() { return false; }
            public bool IsAnotherChanceAbTestingEnabled() { return false; }
            public bool IsUnlimitedAnotherChanceEnabled() { return false; }
            public bool IsWinCharacterVideoRewardEnabled() { return true; }
            public bool AreGameSummariesRetrievedWithoutQuestions() { return false; }
            public bool IsRouletteCustomizationEnabled() { return false; }
        }
    }
}
