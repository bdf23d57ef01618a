/*
 * A serializable description of one test class: its short and full names, the scene taken from
 * UseSceneAttribute, editor flags, and its UITest list. Create builds it by reflection. Merge lets
 * a freshly scanned fixture supply the scene and test list while existing UITest objects with
 * matching names are kept, so their enabled flag, timeout and state carry over. State rolls the
 * tests' states up into one value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Garvotor.UITester {

    [Serializable]
    public class UITestFixture {

        [SerializeField]
        private string scene;
        [SerializeField]
        private bool enabled;
        [SerializeField]
        private bool unfold;
        [SerializeField]
        private string fixtureName;
        [SerializeField]
        private string fixtureFullName;
        [SerializeField]
        private List<UITest> tests;

        public UITestFixture() {
        }
        public string Name {
            get {
                return fixtureName;
            }
        }

        public string FullName {
            get {
                return fixtureFullName;
            }
        }

        public string Scene {
            get {
                return scene;
            }
            private set {
                scene = value;
            }
        }

        public bool Enabled {
            get {
                return enabled;
            }
            set {
                enabled = value;
            }
        }

        public bool Unfold {
            get {
                return unfold;
            }
            set {
                unfold = value;
            }
        }

        /// <summary>
        /// A failure takes precedence, then a running test. All idle gives Idle and all passed
        /// gives Passed. Any other mix, such as some passed and some idle, counts as Running. An
        /// empty list is Idle, because All is true on an empty sequence.
        /// </summary>
        public RunState State {
            get {
                if (Tests.Any(t => t.State == RunState.Failed)) {
                    return RunState.Failed;
                }

                if (Tests.Any(t => t.State == RunState.Running)) {
                    return RunState.Running;
                }

                if (Tests.All(t => t.State == RunState.Idle)) {
                    return RunState.Idle;
                }

                if (Tests.All(t => t.State == RunState.Passed)) {
                    return RunState.Passed;
                }

                return RunState.Running;
            }
        }

        public IEnumerable<UITest> Tests {
            get {
                return tests;
            }
        }

        public Type FixtureType {
            get {
                // The stored full name is not assembly-qualified, so every loaded assembly is
                // searched for it.
                return AppDomain.CurrentDomain.GetAssemblies()
                    .Select(a => a.GetType(fixtureFullName))
                    .FirstOrDefault(t => t != null);
            }
        }

        /// <summary>
        /// A new fixture starts enabled and unfolded. Its tests are the public parameterless
        /// methods that carry UITestAttribute, in the order GetMethods returns them.
        /// </summary>
        public static UITestFixture Create(Type type) {
            return new UITestFixture {
                scene = GetTestScene(type),
                enabled = true,
                unfold = true,
                fixtureName = type.Name,
                fixtureFullName = type.FullName,
                tests = GetTestMethods<UITestAttribute>(type).Select(UITest.Create).ToList()
            };
        }

        /// <summary>
        /// Tests are matched by method name. Names missing from other are dropped, and new names
        /// are taken from other. A kept test keeps its old timeout even if its attribute changed.
        /// This fixture's enabled and unfold flags and its names stay as they were.
        /// </summary>
        public UITestFixture Merge(UITestFixture other) {
            var prevTestsByName = tests.ToDictionary(t => t.Name, t => t);
            scene = other.scene;
            tests = other.tests.Select(t => prevTestsByName.ContainsKey(t.Name) ? prevTestsByName[t.Name] : t).ToList();
            return this;
        }

        private static string GetTestScene(Type type) {
            // The inherit flag is true, so a scene set on a base class also applies to derived
            // fixtures.
            var att = (UseSceneAttribute)type.GetCustomAttributes(typeof(UseSceneAttribute), true).FirstOrDefault();
            return (att == null) ? string.Empty : att.Scene;
        }

        /// <summary>
        /// GetMethods returns public methods, including inherited ones. The attribute must be
        /// declared on the method itself, because inherit is false.
        /// </summary>
        private static IEnumerable<MethodInfo> GetTestMethods<T>(Type type) where T : Attribute {
            return type.GetMethods()
                .Where(m => m.GetCustomAttributes(typeof(T), false).Count() > 0)
                .Where(m => m.GetParameters().Count() == 0);
        }
    }
}
