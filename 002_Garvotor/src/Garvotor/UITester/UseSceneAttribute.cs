/*
 * Names the scene a test class needs. UITestFixture reads it and stores an empty scene when it is
 * absent.
 */
using System;

namespace Garvotor.UITester {
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class UseSceneAttribute : Attribute
    {
        public UseSceneAttribute(string scene) {
            this.Scene = scene;
        }

        public string Scene {
            get;
            private set;
        }
    }
}
