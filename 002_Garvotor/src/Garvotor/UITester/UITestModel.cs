/*
 * A ScriptableObject holding the discovered test fixtures. Update rescans Assembly-CSharp for
 * exported classes that have a public parameterless constructor and at least one test method. Each
 * one found is merged into the stored fixture with the same full name, so saved settings survive,
 * and fixtures whose class is gone are dropped. ClearRuns resets every test to Idle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Garvotor.UITester {

    public class UITestModel : ScriptableObject {
        [SerializeField]
        private List<UITestFixture> testFixtures = new List<UITestFixture>();

        public IEnumerable<UITestFixture> Fixtures {
            get {
                return testFixtures;
            }
        }

        public void Update() {
            var ass = AppDomain.CurrentDomain.GetAssemblies().Where(asm => asm.GetName().Name == "Assembly-CSharp");
            // If Assembly-CSharp is not loaded, the stored list is left unchanged.
            if (ass.Count() == 0) {
                return;
            }

            var asm = ass.First();
            var fixtures = asm.GetExportedTypes()
                .Where(t => t.IsClass)
                .Where(HasEmptyConstructor)
                .Where(t => t.GetMethods().Where(IsATestMethod).Count() > 0)
                .Select(UITestFixture.Create);

            var prevFixturesByName = Fixtures.ToDictionary(f => f.FullName, f => f);

            // Merge changes the existing fixture and returns it, so that same object stays in the
            // list.
            testFixtures = fixtures.Select(f => prevFixturesByName.ContainsKey(f.FullName) ? prevFixturesByName[f.FullName].Merge(f) : f).ToList();
        }

        public void ClearRuns() {
            foreach (var fixture in testFixtures) {
                foreach (var test in fixture.Tests) {
                    test.State = RunState.Idle;
                }
            }
        }

        private static bool HasEmptyConstructor(Type type) {
            return type.GetConstructor(new Type[0]) != null;
        }

        private static bool IsATestMethod(MethodInfo method) {
            var hasAttr = method.GetCustomAttributes(typeof(UITestAttribute), false).Count() > 0;
            return (method.GetParameters().Length == 0 && hasAttr);
        }
    }
}
