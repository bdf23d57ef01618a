/*
 * Runs one UI test as a Unity coroutine while a timeout coroutine races against it. RunTests
 * starts both. Whichever finishes first stops the other: a pass or fail stops the timeout, and the
 * timeout stops the test. It then writes the result to the UITest's state and calls onComplete.
 * The test method is called by reflection on a fresh instance of its class, nested enumerables in
 * its output are flattened, and each yielded value is handed to Unity as the wait for that step.
 */
using Garvotor.StringEx.VT100Console;
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

namespace Garvotor.UITester {
    public class PlayModeRunner : MonoBehaviour {

        private Coroutine runTest;
        private Coroutine timeout;

        public PlayModeRunner() {
        }

        /// <summary>
        /// The GameObject is kept across scene loads so a test that loads a scene keeps running.
        /// The timeout coroutine starts first so this.timeout is set before the test coroutine's
        /// first step, which may already fail and stop it.
        /// </summary>
        public void RunTests(UITest test, IErrorLog errorLog, Action onStarted, Action onComplete) {
            DontDestroyOnLoad(this.gameObject);
            this.timeout = StartCoroutine(TimeoutCoroutine(test, errorLog, onComplete));
            this.runTest = StartCoroutine(RunTestCoroutine(test, errorLog, onStarted, onComplete));
        }

        private IEnumerator RunTestCoroutine(UITest test, IErrorLog errorLog, Action onStarted, Action onComplete) {
            PrepareTest(test, onStarted);

            Func<IEnumerable> testCoroutine = BuildTestCoroutine(test, BuildFixture(test));
            IEnumerator iter = null;
            try {
                // Calling the delegate can throw, for example when a method that is not an
                // iterator fails before returning, and that exception fails the test.
                iter = Flatten(testCoroutine()).GetEnumerator();
            } catch (Exception e) {
                FailTest(test, errorLog, onComplete, e);
                yield break;
            }

            object wait = null;
            while (true) {
                try {
                    // A Condition yielded in the previous step is checked only after Unity has
                    // finished waiting on it, and an exception from CheckFailed fails the test
                    // before the iterator advances.
                    CheckCondition(wait);
                    if (!iter.MoveNext()) {
                        break;
                    }
                    wait = iter.Current;
                } catch (Exception e) {
                    FailTest(test, errorLog, onComplete, e);
                    yield break;
                }

                // C# forbids yield return inside a try block that has a catch, so the value is
                // yielded after the try block.
                yield return wait;
            }

            PassTest(test, onComplete);
        }

        /// <summary>
        /// Any yielded IEnumerable is expanded recursively into its elements, so a test can yield a
        /// nested sequence of waits. For example, yielding a, then a sequence holding b and c,
        /// produces a, b, c.
        /// </summary>
        private IEnumerable Flatten(IEnumerable enumerable) {
            return enumerable
                .Cast<object>()
                .SelectMany(e => e is IEnumerable ? Flatten((IEnumerable)e).Cast<object>() : new object[] { e }.Cast<object>());
        }

        private void CheckCondition(object wait) {
            var condition = wait as Condition;
            if (condition != null) {
                condition.CheckFailed();
            }
        }

        private static void PrepareTest(UITest test, Action onStarted) {
            test.State = RunState.Running;
            onStarted();
        }

        /// <summary>
        /// A new instance of the test's declaring type is made for every run, through its public
        /// parameterless constructor.
        /// </summary>
        private static object BuildFixture(UITest test) {
            return test.TestMethod.DeclaringType.GetConstructor(new Type[0]).Invoke(new object[0]);
        }

        private static Func<IEnumerable> BuildTestCoroutine(UITest test, object fixture) {
            return (Func<IEnumerable>)Delegate.CreateDelegate(typeof(Func<IEnumerable>), fixture, test.TestMethod);
        }

        private void PassTest(UITest test, Action onComplete) {
            StopCoroutine(this.timeout);
            test.State = RunState.Passed;
            onComplete();
        }

        private void FailTest(UITest test, IErrorLog errorLog, Action onComplete, Exception e) {
            StopCoroutine(this.timeout);
            errorLog.Log(test.Fixture, test.Name, e.ToString());
            test.State = RunState.Failed;
            onComplete();
        }

        /// <summary>
        /// This fires after test.Timeout seconds of scaled game time unless PassTest or FailTest
        /// has stopped it first.
        /// </summary>
        private IEnumerator TimeoutCoroutine(UITest test, IErrorLog errorLog, Action onComplete) {
            yield return new WaitForSeconds(test.Timeout);
            StopCoroutine(runTest);

            errorLog.Log(test.Fixture, test.Name, "Test failed due to timeout");
            test.State = RunState.Failed;
            onComplete();
        }
    }
}
