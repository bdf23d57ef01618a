/*
 * An error log that appends each failure to a text file. The fixture and test name are underlined
 * and coloured red with VT100 codes for terminal display. Report reads the whole file back and
 * Clear empties it.
 */
using Garvotor.StringEx.VT100Console;
using System.IO;

namespace Garvotor.UITester {
    public class UITesterErrorLog : IErrorLog {

        private readonly string logFile;

        public UITesterErrorLog(string logFile) {
            this.logFile = logFile;
        }

        public void Log(string fixture, string test, string log) {
            var errorMessage = FormatErrorMessage(fixture, test, log);
            // AppendAllText creates the file if it does not exist yet.
            File.AppendAllText(logFile, errorMessage);
        }

        public string Report() {
            return File.ReadAllText(logFile);
        }

        public void Clear() {
            File.WriteAllText(logFile, string.Empty);
        }

        private static string FormatErrorMessage(string fixture, string test, string log) {
            var testName = fixture + "." + test;
            var testStr = testName
                .SetFormat(VT100Format.Underlined)
                .SetFgColor(VT100Color.Red);
            // For fixture LoginTests and test Submit, the heading reads LoginTests.Submit: and the
            // log follows on the next line.
            return testStr + ":\n" + log + "\n";
        }
    }
}
