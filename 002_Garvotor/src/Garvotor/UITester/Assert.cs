/*
 * Test assertions that run a caller-supplied error action and then throw FailedAssertion when a
 * check fails. Every public check passes a display name and string forms of the expected and
 * actual values to Assertion. Overloads without an action pass a no-op, and the approximate checks
 * default to a tolerance of 0.01. Object values are rendered by LogObject, so the failure message
 * shows hash code, runtime type and ToString.
 */
using System;
using UnityEngine;

namespace Garvotor.UITester {

	public static class Assert
    {
        /// <summary>
        /// The error action runs before the throw, so it still sees the failing state; if the
        /// action itself throws, that exception replaces the FailedAssertion.
        /// </summary>
        public static void Assertion(bool value, string name, string expected, string actual, Action actionOnError)
        {
            if (!value)
            {
                actionOnError();
                throw new FailedAssertion(name, expected, actual);
            }
        }

        #region IsTrue
        public static void IsTrue(bool value)
        {
            IsTrue(value, () => { });
        }

        public static void IsTrue(bool value, Action actionOnError)
        {
            // Expected and actual are bool.ToString texts, so a failure reports expected True but
            // got False.
            Assertion(value, "IsTrue", true.ToString(), value.ToString(), actionOnError);
        }

        public static void IsFalse(bool value)
        {
            IsFalse(value, () => { });
        }

        public static void IsFalse(bool value, Action actionOnError)
        {
            Assertion(!value, "IsFalse", false.ToString(), value.ToString(), actionOnError);
        }
        #endregion

        #region AreApproximatelyEqual
        public static void AreApproximatelyEqual(float expected, float actual)
        {
            AreApproximatelyEqual(expected, actual, 0.01f, () => { });
        }

        public static void AreApproximatelyEqual(float expected, float actual, Action actionOnError)
        {
            AreApproximatelyEqual(expected, actual, 0.01f, actionOnError);
        }

        public static void AreApproximatelyEqual(float expected, float actual, float tolerance)
        {
            AreApproximatelyEqual(expected, actual, tolerance, () => { });
        }

        public static void AreApproximatelyEqual(float expected, float actual, float tolerance, Action actionOnError)
        {
            if (tolerance <= 0)
            {
                throw new Exception("Tolerance cannot be less than 0");
            }

            // Passes when the difference lies within plus or minus tolerance, bounds included:
            // with 0.01, expected 1.0 and actual 1.005 give diff -0.005 and pass, while actual
            // 1.02 gives -0.02 and fails.
            var diff = expected - actual;
            var match = -tolerance <= diff && diff <= tolerance;
            // The tolerance is put into the reported name, for example AreApproximatelyEqual
            // (tolerance=0.01).
            var assertionName = "AreApproximatelyEqual (tolerance=" + tolerance + ")";
            Assertion(match, assertionName, expected.ToString(), actual.ToString(), actionOnError);
        }

        public static void AreNotApproximatelyEqual(float expected, float actual)
        {
            AreNotApproximatelyEqual(expected, actual, 0.01f, () => { });
        }

        public static void AreNotApproximatelyEqual(float expected, float actual, Action actionOnError)
        {
            AreNotApproximatelyEqual(expected, actual, 0.01f, actionOnError);
        }

        public static void AreNotApproximatelyEqual(float expected, float actual, float tolerance)
        {
            AreNotApproximatelyEqual(expected, actual, tolerance, () => { });
        }

        public static void AreNotApproximatelyEqual(float expected, float actual, float tolerance, Action actionOnError)
        {
            if (tolerance <= 0)
            {
                throw new Exception("Tolerance cannot be less than 0");
            }

            var diff = expected - actual;
            // Uses the same inclusive band as AreApproximatelyEqual, negated, so a difference
            // exactly equal to tolerance counts as equal and fails this check.
            var match = -tolerance <= diff && diff <= tolerance;
            var assertionName = "AreNotApproximatelyEqual (tolerance=" + tolerance + ")";
            Assertion(!match, assertionName, expected.ToString(), actual.ToString(), actionOnError);
        }
        #endregion

        #region AreEqual
        public static void AreEqual<T>(T expected, T actual)
        {
            AreEqual(expected, actual, () => { });
        }

        public static void AreEqual<T>(T expected, T actual, Action actionOnError)
        {
            // Uses the Equals of expected's runtime type, so value types compare by value and
            // reference types by whatever Equals they define.
            var value = expected.Equals(actual);
            Assertion(value, "AreEqual", LogObject(expected), LogObject(actual), actionOnError);
        }

        public static void AreNotEqual<T>(T expected, T actual)
        {
            AreNotEqual(expected, actual, () => { });
        }

        public static void AreNotEqual<T>(T expected, T actual, Action actionOnError)
        {
            var value = !expected.Equals(actual);
            Assertion(value, "AreNotEqual", LogObject(expected), LogObject(actual), actionOnError);
        }
        #endregion

        #region IsNull
        public static void IsNull(object obj)
        {
            IsNull(obj, () => { });
        }

        public static void IsNull<T>(T obj)
        {
            IsNull(obj, () => { });
        }

        public static void IsNull(object obj, Action actionOnError)
        {
            // With static type object, == is a reference comparison, so a destroyed Unity object
            // that is not a C# null fails here, unlike with Unity's overloaded ==.
            var value = obj == null;
            Assertion(value, "IsNull", "null", LogObject(obj), actionOnError);
        }

        public static void IsNull<T>(T obj, Action actionOnError)
        {
            // Boxing to object means a non-nullable value type never passes IsNull, while a
            // Nullable with no value boxes to null and passes.
            IsNull((object)obj, actionOnError);
        }

        public static void IsNotNull(object obj)
        {
            IsNotNull(obj, () => { });
        }

        public static void IsNotNull<T>(T obj)
        {
            IsNotNull(obj, () => { });
        }

        public static void IsNotNull(object obj, Action actionOnError)
        {
            var value = obj != null;
            Assertion(value, "IsNotNull", "not null", LogObject(obj), actionOnError);
        }

        public static void IsNotNull<T>(T obj, Action actionOnError)
        {
            IsNotNull((object)obj, actionOnError);
        }
        #endregion

        #region AreReferencesEqual
        public static void AreReferencesEqual(object expected, object actual)
        {
            AreReferencesEqual(expected, actual, () => { });
        }

        public static void AreReferencesEqual(object expected, object actual, Action actionOnError)
        {
            // With static type object, == compares references, so two separately boxed equal
            // values fail.
            var value = expected == actual;
            Assertion(value, "AreReferencesEqual", LogObject(expected), LogObject(actual), actionOnError);
        }
        #endregion

        #region Log
        private static string LogObject(System.Object o)
        {
            if (o == null)
            {
                return "null";
            }
            else
            {
                // These are indented lines placed after the label in the failure message; the hash
                // code helps tell apart instances whose ToString texts match.
                var hash = o.GetHashCode().ToString();
                var type = o.GetType().ToString();
                var str = o.ToString();
                return "\n    Code=" + hash + "\n    Type=" + type + "\n    ToString=" + str;
            }
        }
        #endregion
    }

}
