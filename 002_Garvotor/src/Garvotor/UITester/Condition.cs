/*
 * Wraps a proceed predicate and a fail predicate in a Unity CustomYieldInstruction, so a test
 * coroutine can yield it and resume once either predicate holds. Subclasses build their predicates
 * from their own fields and call Configure in their constructor; the delegates run only later,
 * while the coroutine waits. Timeout and AbortIf attach a fail predicate and a failure message,
 * and the & and | operators build composite conditions. A failure seen while waiting is only
 * recorded, and CheckFailed turns it into a FailedAssertion.
 */
using System;
using UnityEngine;

namespace Garvotor.UITester
{
    public class Condition : CustomYieldInstruction
    {
        private Func<bool> proceedCondition;
        private Func<bool> failCondition;
        /// <summary>
        /// Holds the result of the latest fail check in keepWaiting; CheckFailed reads it.
        /// </summary>
        private bool failed;

        /// <summary>
        /// Leaves both predicates and the abort texts unset; a subclass must call Configure before
        /// the condition is waited on or queried.
        /// </summary>
        public Condition()
        {
        }

        public Condition(Func<bool> condition) : this(condition, () => false)
        {
        }

        /*
         * proceedCondition: how the class should declare success
         * failCondition: how should the framework know that waiting for this condition has no meaning
         */
        public Condition(Func<bool> proceedCondition, Func<bool> failCondition) : this(proceedCondition, failCondition, string.Empty, string.Empty, string.Empty) { }
        /// <summary>
        /// Used by the &amp; and | operators to carry the combined abort texts into the new
        /// condition.
        /// </summary>
        private Condition(Func<bool> proceedCondition, Func<bool> failCondition, string abortName, string expected, string actual)
        {
            Configure(proceedCondition, failCondition);
            this.AbortName = abortName;
            this.AbortExpected = expected;
            this.AbortActual = actual;
        }

        public string AbortName { get; private set; }
        public string AbortExpected { get; private set; }
        public string AbortActual { get; private set; }

        protected void Configure(Func<bool> proceedCondition)
        {
            Configure(proceedCondition, DoNotFail);
        }

        protected void Configure(Func<bool> proceedCondition, Func<bool> failCondition)
        {
            this.proceedCondition = proceedCondition;
            this.failCondition = failCondition;
        }

        /// <summary>
        /// Evaluates only the proceed predicate and ignores the fail predicate; subclasses chain
        /// through it, which re-runs upstream lookups.
        /// </summary>
        public bool CanProceed()
        {
            return proceedCondition();
        }

        // CheckFailed() must be called whenever a testing coroutine is about to end its work
        public void CheckFailed()
        {
            if (failed)
            {
                Assert.Assertion(false, AbortName, AbortExpected, AbortActual, () => { });
            }
        }

        #region Overrides of CustomYieldInstruction

        //Indicates if coroutine should be kept suspended.
        //once the proceed or the fail condition is met, the coroutine resumes
        public override bool keepWaiting
        {
            get
            {
                // Fail is checked first and wins: when it is true the coroutine resumes without
                // evaluating proceed. The flag is overwritten on every check.
                failed = failCondition();
                return !failed && !proceedCondition();
            }
        }

        #endregion

        #region DSL
        public Condition Timeout(float time)
        {
            return AbortIf(WaitFor.Seconds(time), "Timeout", "to wait less than " + time + "s.", "time ran out.");
        }

        /// <summary>
        /// Replaces any existing fail predicate instead of combining with it, so a second Timeout
        /// or AbortIf on the same condition discards the first; cond is used only for its proceed
        /// predicate.
        /// </summary>
        public Condition AbortIf(Condition cond, string name, string expected, string actual)
        {
            this.failCondition = cond.proceedCondition;
            this.AbortName = name;
            this.AbortExpected = expected;
            this.AbortActual = actual;
            return this;
        }

        private bool DoNotFail() { return false; }
        #endregion

        #region DSL Operations
        public static Condition operator &(Condition c1, Condition c2)
        {
            // Both operands' proceed predicates run on each check, because & does not
            // short-circuit. The lambdas read each operand's current predicates while the abort
            // texts are copied now, so a later AbortIf on an operand changes when the composite
            // fails but not its message.
            return new Condition(
                () => c1.proceedCondition() & c2.proceedCondition(),
                () => c1.failCondition() || c2.failCondition(),
                MixName(c1.AbortName, c2.AbortName, "&"),
                MixMessages(c1.AbortExpected, c2.AbortExpected),
                MixMessages(c1.AbortActual, c2.AbortActual));
        }

        public static Condition operator |(Condition c1, Condition c2)
        {
            return new Condition(
                () => c1.proceedCondition() | c2.proceedCondition(),
                () => c1.failCondition() || c2.failCondition(),
                MixName(c1.AbortName, c2.AbortName, "|"),
                MixMessages(c1.AbortExpected, c2.AbortExpected),
                MixMessages(c1.AbortActual, c2.AbortActual));
        }

        /// <summary>
        /// Example: Timeout and Timeout with &amp; give (Timeout &amp; Timeout); an empty or null
        /// side is dropped, so unnamed subclasses add no empty slots.
        /// </summary>
        private static string MixName(string name1, string name2, string op)
        {
            var isEmpty1 = string.IsNullOrEmpty(name1);
            var isEmpty2 = string.IsNullOrEmpty(name2);
            if (isEmpty1 && isEmpty2)
            {
                return string.Empty;
            }
            else if (isEmpty1)
            {
                return name2;
            }
            else if (isEmpty2)
            {
                return name1;
            }
            else
            {
                return "(" + name1 + " " + op + " " + name2 + ")";
            }
        }

        /// <summary>
        /// Joins both messages with a comma and newline, keeping only the non-empty one when the
        /// other is empty or null.
        /// </summary>
        private static string MixMessages(string message1, string message2)
        {
            var isEmpty1 = string.IsNullOrEmpty(message1);
            var isEmpty2 = string.IsNullOrEmpty(message2);
            if (isEmpty1 && isEmpty2)
            {
                return string.Empty;
            }
            else if (isEmpty1)
            {
                return message2;
            }
            else if (isEmpty2)
            {
                return message1;
            }
            else
            {
                return message1 + ",\n" + message2;
            }
        }
        #endregion
    }
}
