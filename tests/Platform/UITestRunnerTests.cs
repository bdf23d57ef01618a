/*
 * Runs two UITest fixture methods through a PlayModeRunner, stepping FrameLoop by hand until the
 * runner reports completion. It checks that one test passes and that the failing one is written to
 * the IErrorLog exactly once. An AssemblyResolve handler is installed for the test's duration.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Garvotor.UITester;
using UnityEngine;
using Xunit;
using Assert = Xunit.Assert;

namespace Tests.Platform
{
    public class UITestRunnerTests
    {
        [Fact]
        public void RunnerPassesATestWhoseConditionsHoldAndLogsOneWhoseAssertionFails()
        {
            FrameLoop.Reset();
            // The player names the assembly of the project's scripts Assembly-CSharp; here the fixture's is it.
            ResolveEventHandler scripts = (sender, args) =>
                new AssemblyName(args.Name).Name == "Assembly-CSharp" ? typeof(LoginFixture).Assembly : null;
            // The handler is process-wide, so it is removed in finally.
            AppDomain.CurrentDomain.AssemblyResolve += scripts;
            try
            {
                var log = new List<string>();
                var passing = Run(nameof(LoginFixture.ButtonAppearsAfterLoading), log);
                var failing = Run(nameof(LoginFixture.TitleIsWrong), log);

                Assert.Equal(RunState.Passed, passing.State);
                Assert.Equal(RunState.Failed, failing.State);
                // Only the failing test writes to the log; the passing one writes nothing.
                Assert.Single(log);
                // A log line is the fixture's full type name, the method name, then a message
                // starting with the failed assertion's type name.
                Assert.StartsWith("Tests.Platform.LoginFixture TitleIsWrong Garvotor.UITester.FailedAssertion", log[0]);
            }
            finally
            {
                AppDomain.CurrentDomain.AssemblyResolve -= scripts;
            }
        }

        /// <summary>
        /// Uses a fresh runner object per test, and the last callback sets done. The loop stops
        /// after 600 frames, so a runner that never finishes returns the test in whatever state it
        /// reached.
        /// </summary>
        private static UITest Run(string method, List<string> log)
        {
            var test = UITest.Create(typeof(LoginFixture).GetMethod(method));
            var runner = new GameObject("Runner").AddComponent<PlayModeRunner>();
            var done = false;
            runner.RunTests(test, new ListLog(log), () => { }, () => done = true);
            for (var frame = 0; !done && frame < 600; frame++)
            {
                FrameLoop.RunFrame();
            }
            return test;
        }

        private class ListLog : IErrorLog
        {
            private readonly List<string> log;

            public ListLog(List<string> log)
            {
                this.log = log;
            }

            public void Log(string fixture, string test, string message)
            {
                log.Add(fixture + " " + test + " " + message);
            }
        }
    }

    public class LoginFixture
    {
        [UITest(5f)]
        public IEnumerable ButtonAppearsAfterLoading()
        {
            var screen = new GameObject("Login");
            // The button is added half a second in, and WaitFor then waits until the path
            // Login/PlayButton exists.
            yield return new WaitForSeconds(0.5f);
            new GameObject("PlayButton").transform.SetParent(screen.transform);
            yield return WaitFor.GameObjectAppeared("Login/PlayButton");
        }

        [UITest(5f)]
        public IEnumerable TitleIsWrong()
        {
            yield return null;
            // Fails after one frame because the two values differ.
            Garvotor.UITester.Assert.AreEqual("Welcome", "Hello");
        }
    }
}
