/*
 * Runs the progress actions against a local HTTP server whose queued replies are used in order,
 * and checks both the requests sent and what the actions return. AdvanceStage posts to the server,
 * and the widget service then builds a point sequence on the new stage.
 * RetrieveUserProgressWithCache falls back to the last good progress when a later request fails,
 * and reports the failure on the errors subject. Each test instance points PlayerPrefs at its own
 * temporary folder, which Dispose deletes. Run subscribes to an action and then drives FrameLoop
 * until the request settles.
 */
using System;
using System.IO;
using System.Linq;
using Garvotor.Sylania.Authentication.Core.Infrastructure;
using Garvotor.Sylania.Progress.Core.Actions;
using Garvotor.Sylania.Progress.Core.Domain;
using Garvotor.Sylania.Progress.Infrastructure;
using Garvotor.Sylania.Progress.Presentation.Widget;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Infrastructure;
using Tests.Shell;
using UniRx;
using UnityEngine;
using Xunit;

namespace Tests.Progress
{
    /// <summary>
    /// The player's progress as the program reads it from the game's API: advancing a stage, the stages with their
    /// rewards, and the last progress kept for when the server cannot be reached.
    /// </summary>
    public class ProgressTests : IDisposable
    {
        /// <summary>
        /// Reply for stage 2 with the player at level 7 and 0 points. In the stage, level 7 starts
        /// at 0 points and level 8 at 5. The "stages" array gives stage 2 one reward of 100 gold.
        /// </summary>
        private const string Stage2 = "{\"level\":7,\"points\":0,\"stage\":{\"number\":2,\"levels\":[{\"level\":7,\"points\":0}," +
                                      "{\"level\":8,\"points\":5}]},\"stages\":[{\"number\":2,\"rewards\":[{\"type\":\"gold\",\"quantity\":100}]}]}";

        /// <summary>
        /// A new GUID for each instance, so progress kept by one test is never read by another.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N"));
        private readonly LocalHttpServer server = new LocalHttpServer();
        private readonly Subject<Exception> errors = new Subject<Exception>();
        private readonly ProgressPresenterService widgetService = new ProgressPresenterService(new LocalProgressRepository());
        private readonly HttpProgressGateway gateway;

        public ProgressTests()
        {
            // Set before the gateway is built, so everything that follows reads and writes
            // PlayerPrefs in this instance's folder.
            Environment.SetEnvironmentVariable(PlayerPrefs.FolderVariable, folder);
            FrameLoop.Reset();
            // The resolver pins the base URL to the server's /users/7, so every asserted path
            // begins with /users/7.
            gateway = new HttpProgressGateway(new Tests.Shell.FixedUrlResolver(server.BaseUrl + "/users/7"),
                new UnityHttpGateway(new UnitySessionStore()), null);
        }

        [Fact]
        public void AdvancingAStageMakesTheNewStageTheWidgetsStartAndKeepsItsRewards()
        {
            // The only queued reply; the POST sent by AdvanceStage consumes it.
            server.Reply(200, Stage2);

            var advanced = Run(new AdvanceStage(gateway, widgetService, errors).Execute());

            Assert.Equal("POST /users/7/v1/progress/stage", server.Requests[0].Method + " " + server.Requests[0].Path);
            Assert.Equal(2, advanced.GetStage().Value.StageNumber);
            // Level 8 with 5 points on the advanced stage. The sequence runs one step per point
            // from the stage's start, 0 through 5, and the last step is marked as a level change.
            var steps = widgetService.GetProgressSequence(new UserProgress(8, 5, advanced.GetStage())).Build();
            Assert.Equal(new[] { 0, 1, 2, 3, 4, 5 }, steps.Select(step => step.Progress.GetPoints()));
            Assert.True(steps.Last().LevelChanged);
            // Asserts stage 2 and its single reward quantity of 100, both from the "stages" array
            // of Stage2.
            var stage = new RetrieveStages(gateway, errors).Execute().Single();
            Assert.Equal(2, stage.number);
            Assert.Equal(100, stage.rewards.Single().quantity);
        }

        [Fact]
        public void WhenTheServerFailsTheLastProgressIsShownAndTheErrorReported()
        {
            // Receives whatever the action pushes to the errors subject; it stays null if no error
            // is reported.
            Exception reported = null;
            errors.Subscribe(error => reported = error);
            var retrieve = new RetrieveUserProgressWithCache(gateway, widgetService, errors);
            // Queued in order: the first call gets 200 and fills the kept progress, and the second
            // call gets 500.
            server.Reply(200, Stage2);
            server.Reply(500, "");

            Run(retrieve.Execute());
            // Level 7 comes from the first response, because the failed second call falls back to
            // it.
            var progress = Run(retrieve.Execute());

            // Requests[1] is the second, failing GET, which shows the fallback did not skip the
            // request.
            Assert.Equal("GET /users/7/v1/progress", server.Requests[1].Method + " " + server.Requests[1].Path);
            Assert.Equal(7, progress.GetLevel());
            Assert.NotNull(reported);
        }

        /// <summary>
        /// Returns the last value emitted before the loop settles, or default(T) if the request
        /// emitted nothing within 10 seconds.
        /// </summary>
        private static T Run<T>(UniRx.IObservable<T> request)
        {
            var result = default(T);
            request.Subscribe(value => result = value);
            FrameLoop.RunUntilSettled(TimeSpan.FromSeconds(10));
            return result;
        }

        public void Dispose()
        {
            server.Dispose();
            // Clears the variable before the folder is deleted, so no later PlayerPrefs access
            // resolves to a path that is gone.
            Environment.SetEnvironmentVariable(PlayerPrefs.FolderVariable, null);
            if (Directory.Exists(folder))
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
