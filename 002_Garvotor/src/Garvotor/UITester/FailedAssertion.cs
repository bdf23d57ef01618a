/*
 * Exception carrying a three-line failure report; for example IsTrue(false) gives the line IsTrue
 * assertion failed, then expected: True and but got: False.
 */
using System;

namespace Garvotor.UITester {
	public class FailedAssertion : Exception
    {
        public FailedAssertion(string assertionName, string expected, string actual)
            : base(FormatMessage(assertionName, expected, actual))
        {
        }

        static string FormatMessage(string assertionName, string expected, string actual)
        {
            return "\n" + assertionName + " assertion failed\n" +
            "  expected: " + expected + "\n" +
            "  but got:  " + actual + "\n";
        }
    }
}
