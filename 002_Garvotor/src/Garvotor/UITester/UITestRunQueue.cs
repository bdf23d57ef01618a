/*
 * Keeps the ordered list of tests waiting to run as a ScriptableObject. Each TestRun stores the
 * test name, the fixture's short name and the scene as plain strings, so the queue can be
 * serialized. Each Enqueue method replaces the whole queue. A caller reads GetCurrent, runs that
 * test, then calls CompleteCurrent.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Garvotor.UITester {
    [System.Serializable]
    public class TestRun {
        [SerializeField]
        private string test;
        [SerializeField]
        private string fixture;
        [SerializeField]
        private string scene = string.Empty;

        public TestRun(string test, string fixture, string scene) {
            this.test = test;
            this.fixture = fixture;
            this.scene = scene;
        }

        public string Name {
            get {
                return test;
            }
        }

        public string Fixture {
            get {
                return fixture;
            }
        }

        public string Scene {
            get {
                return scene;
            }
        }
    }

    public class UITestRunQueue : ScriptableObject {

        [SerializeField]
        private List<TestRun> queue;

        public bool IsEmpty {
            get {
                return this.queue.Count == 0;
            }
        }

        public void EnqueueAll(IEnumerable<UITestFixture> fixtures) {
            // Enabled flags on fixtures and tests are ignored here.
            queue = fixtures.SelectMany(f => f.Tests.Select(t => new TestRun(t.Name, f.Name, f.Scene))).ToList();
        }

        public void Enqueue(IEnumerable<UITestFixture> fixtures) {
            // Only enabled tests of enabled fixtures are queued, fixture by fixture, in list
            // order.
            queue = fixtures.Where(f => f.Enabled).SelectMany(f => f.Tests.Where(t => t.Enabled).Select(t => new TestRun(t.Name, f.Name, f.Scene))).ToList();
        }

        public void Enqueue(UITestFixture fixture, UITest test) {
            queue = new List<TestRun> { new TestRun(test.Name, fixture.Name, fixture.Scene) };
        }

        public void Clear() {
            queue = new List<TestRun>();
        }

        public TestRun GetCurrent() {
            // Returns null when the queue is empty.
            return queue.FirstOrDefault();
        }

        public void CompleteCurrent() {
            // RemoveAt throws on an empty list, so call this only after GetCurrent has returned a
            // run.
            queue.RemoveAt(0);
        }
    }
}
