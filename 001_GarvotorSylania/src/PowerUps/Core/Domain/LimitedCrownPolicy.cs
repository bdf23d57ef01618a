/*
 * Tracks a three-step crown-limit status and keeps it in Unity PlayerPrefs, so it persists between
 * sessions. Create restores the saved status and falls back to Allowed. Each If method runs its
 * callback only in one status and returns this, so a chain fires at most one of the three. Update
 * advances Allowed to LimitReached to Blocked while the limit keeps being reported as reached, and
 * drops back to Allowed as soon as it is not.
 */
using Garvotor.Sylania.Shared.Core;
using UnityEngine;

namespace Garvotor.Sylania.PowerUps.Core.Domain
{
    public class LimitedCrownPolicy : CrownLimitPolicy
    {
        private const string Key = "limitedCrownPolicy.status";

        private Status currentState;

        protected LimitedCrownPolicy() { }

        public LimitedCrownPolicy(Status initialState)
        {
            currentState = initialState;
        }

        public static LimitedCrownPolicy Create()
        {
            // When the key is missing, the stored text defaults to the name of Allowed, and ToEnum
            // is also given Allowed as its fallback.
            var currentState =
                PlayerPrefs.GetString(Key, Status.Allowed.ToString())
                    .ToEnum(Status.Allowed);
            return new LimitedCrownPolicy(currentState);
        }

        public CrownLimitPolicy IfCanWinCrowns(System.Action doSomething)
        {
            if (currentState == Status.Allowed)
            {
                doSomething();
            }
            return this;
        }

        public CrownLimitPolicy IfLimitHasBeenReached(System.Action doSomething)
        {
            if (currentState == Status.LimitReached)
            {
                doSomething();
            }
            return this;
        }

        public CrownLimitPolicy IfLimitIsActive(System.Action doSomething)
        {
            if (currentState == Status.Blocked)
            {
                doSomething();
            }
            return this;
        }

        public Status GetStatus()
        {
            return currentState;
        }

        /// <summary>
        /// Example: starting from Allowed, Update(true) gives LimitReached and a second
        /// Update(true) gives Blocked. A further Update(true) leaves it Blocked, and any
        /// Update(false) returns it to Allowed.
        /// </summary>
        public void Update(bool limitReached)
        {
            var previousState = currentState;

            if (limitReached && currentState == Status.Allowed)
            {
                currentState = Status.LimitReached;
            }
            else if (limitReached && currentState == Status.LimitReached)
            {
                currentState = Status.Blocked;
            }
            else if (!limitReached)
            {
                currentState = Status.Allowed;
            }

            // The write happens only on an actual change, so repeated updates with the same
            // outcome leave PlayerPrefs untouched.
            if (previousState != currentState)
            {
                PlayerPrefs.SetString(Key, currentState.ToString());
            }
        }
    }
}
