/*
 * An error log that sends each failure to the Unity console as an error, headed by fixture and
 * test name.
 */
using UnityEngine;

namespace Garvotor.UITester {
    public class UnityErrorLog : IErrorLog {

        public UnityErrorLog() {
        }

        public void Log(string fixture, string test, string log) {
            Debug.LogError(fixture + "." + test + ":\n" + log);
        }
    }
}
