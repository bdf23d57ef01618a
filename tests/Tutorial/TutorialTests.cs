/*
 * Wires a TutorialService, a TutorialPresenter and the tutorial screen prefab, and publishes
 * ShowUnlockedLevelEvent twice. The continue button is tapped between the two publishes. The
 * overlay's active state shows whether the step is visible. The publish results and the recording
 * metrics show that the step is offered once and shown once. PlayerPrefs are redirected to a
 * per-test temporary folder, so a shown step is stored there and removed when the test is
 * disposed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Garvotor.Sylania.ClassicMode.Core.Actions;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Sylania.Tutorial;
using Garvotor.Sylania.Tutorial.Domain;
using Garvotor.Sylania.Tutorial.Presentation;
using Garvotor.Sylania.Tutorial.Presentation.Events;
using Garvotor.Sylania.Tutorial.UnityDelivery.Views;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Tutorial
{
    /// <summary>
    /// The tutorial as the start joins it: an event published by a screen shows its step over the screen until the
    /// player taps to continue, and a step once shown is not offered again.
    /// </summary>
    public class TutorialTests : IDisposable
    {
        /// <summary>
        /// The GUID makes the folder unique to this test instance, so steps stored by other runs
        /// cannot mark the step as already shown.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N"));

        public TutorialTests()
        {
            // Set in the constructor, before any storage is created, so every tutorial write in
            // the test lands in the fresh folder.
            Environment.SetEnvironmentVariable(PlayerPrefs.FolderVariable, folder);
            FrameLoop.Reset();
        }

        [Fact]
        public void AStepShowsUntilTheTapAndIsNotOfferedAgain()
        {
            var metrics = new ShownSteps();
            var service = new TutorialService(new UnityTutorialRepository(), new UnityTutorialStorage(), metrics);
            service.ToggleTutorial(true);
            var view = UnityEngine.Object.Instantiate(Resources.Load<UnityTutorialView>("Prefabs/TutorialScreen"));
            var publisher = new ShowTutorialEventPublisher();
            new TutorialPresenter(view, new Guess(null, null, null, null), service, publisher, metrics);
            var overlay = view.transform.Find("overlay").gameObject;
            var results = new List<bool>();
            Assert.False(overlay.activeSelf);

            // The first publish gives no result while the step is on screen; its true arrives only
            // when the continue tap closes it.
            publisher.DoPublish(new ShowUnlockedLevelEvent()).Subscribe(results.Add);
            Assert.True(overlay.activeSelf);
            Assert.Empty(results);
            view.transform.Find("overlay/continueButton").GetComponent<Button>().onClick.Invoke();
            Assert.False(overlay.activeSelf);
            // The step was already shown, so this publish answers false at once without opening
            // the overlay; results therefore read true, false.
            publisher.DoPublish(new ShowUnlockedLevelEvent()).Subscribe(results.Add);

            Assert.Equal(new List<bool> { true, false }, results);
            // Metrics record a single PROGRESS_CHARACTER, showing the second publish never reached
            // ShowTutorialStep.
            Assert.Equal(new List<TutorialStep> { TutorialStep.PROGRESS_CHARACTER }, metrics.Shown);
        }

        public void Dispose()
        {
            // Clears the variable before deleting, then removes the folder and everything in it;
            // the existence check covers a test that never wrote anything.
            Environment.SetEnvironmentVariable(PlayerPrefs.FolderVariable, null);
            if (Directory.Exists(folder))
            {
                Directory.Delete(folder, true);
            }
        }

        private class ShownSteps : Metrics
        {
            public readonly List<TutorialStep> Shown = new List<TutorialStep>();

            public override void ShowTutorialStep(TutorialStep key)
            {
                Shown.Add(key);
            }

            public override void TutorialCompleted()
            {
            }
        }
    }
}
