// Stands in for UnityEngine.Assertions: a failed assertion throws AssertionException.
using System;
using System.Collections.Generic;

namespace UnityEngine.Assertions
{
    public static partial class Assert
    {
        public static bool raiseExceptions = true;

        /// <summary>
        /// Unity's Assert methods are Conditional on UNITY_ASSERTIONS and are dropped from builds
        /// without that symbol; these always run.
        /// </summary>
        public static void IsTrue(bool condition)
        {
            IsTrue(condition, null);
        }

        public static void IsTrue(bool condition, string message)
        {
            if (!condition)
            {
                Fail("Value was False", message);
            }
        }

        public static void IsFalse(bool condition)
        {
            IsFalse(condition, null);
        }

        public static void IsFalse(bool condition, string message)
        {
            if (condition)
            {
                Fail("Value was True", message);
            }
        }

        public static void IsNull(object value)
        {
            IsNull(value, null);
        }

        public static void IsNull(object value, string message)
        {
            if (!IsNullValue(value))
            {
                Fail("Value was not Null", message);
            }
        }

        public static void IsNotNull(object value)
        {
            IsNotNull(value, null);
        }

        public static void IsNotNull(object value, string message)
        {
            if (IsNullValue(value))
            {
                Fail("Value was Null", message);
            }
        }

        public static void AreEqual<T>(T expected, T actual)
        {
            AreEqual(expected, actual, null);
        }

        public static void AreEqual<T>(T expected, T actual, string message)
        {
            if (!EqualityComparer<T>.Default.Equals(expected, actual))
            {
                Fail("Values are not equal. Expected: " + expected + " == " + actual, message);
            }
        }

        public static void AreNotEqual<T>(T expected, T actual)
        {
            AreNotEqual(expected, actual, null);
        }

        public static void AreNotEqual<T>(T expected, T actual, string message)
        {
            if (EqualityComparer<T>.Default.Equals(expected, actual))
            {
                Fail("Values are equal. Expected: " + expected + " != " + actual, message);
            }
        }

        private static bool IsNullValue(object value)
        {
            var unityObject = value as Object;
            return value == null || unityObject != null && !unityObject;
        }

        private static void Fail(string what, string message)
        {
            var text = "Assertion failure. " + what + (message == null ? string.Empty : Environment.NewLine + message);
            if (raiseExceptions)
            {
                throw new AssertionException(text, message);
            }
            Debug.LogAssertion(text);
        }
    }

    public partial class AssertionException : Exception
    {
        /// <summary>
        /// userMessage is dropped here and survives only inside the text Fail built; Unity's
        /// exception stores it and shows it in Message.
        /// </summary>
        public AssertionException(string message, string userMessage) : base(message)
        {
        }
    }
}
