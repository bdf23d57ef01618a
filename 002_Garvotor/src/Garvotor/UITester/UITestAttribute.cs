/*
 * Marks a method as a UI test and sets how many seconds it may run before the runner fails it, 30
 * by default.
 */
using System;

namespace Garvotor.UITester {

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
    public sealed class UITestAttribute : Attribute {

        public UITestAttribute() : this(30f) {
        }

        public UITestAttribute(float timeout) {
            this.Timeout = timeout;
        }

        public float Timeout {
            get;
            private set;
        }
    }
}
