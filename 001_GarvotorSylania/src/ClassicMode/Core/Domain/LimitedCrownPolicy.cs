/*
 * Tracks a three-state crown limit (Allowed, LimitReached, Blocked) saved in PlayerPrefs. Create
 * restores the saved state, and Update moves between states. The If methods run a callback only in
 * their matching state and return this, so they can be chained.
 */
using System;
using UnityEngine;
using Garvotor.Sylania.Shared.Core;

namespace Garvotor.Sylania.ClassicMode.Core.Domain
{
    public class LimitedCrownPolicy : CrownLimitPolicy
    {
        private const string Key = "limitedCrownPolicy.status";
        private Status currentState;

        protected LimitedCrownPolicy()
        {
        }

        public LimitedCrownPolicy(Status initialState)
        {
            currentState = initialState;
        }

        public static LimitedCrownPolicy Create()
        {
            // With no saved value, the default string Allowed is used. Allowed is also the
            // fallback passed to ToEnum.
            var status = PlayerPrefs.GetString(Key, Status.Allowed.ToString()).ToEnum(Status.Allowed);
            return new LimitedCrownPolicy(status);
        }

        public CrownLimitPolicy IfCanWinCrowns(Action doSomething)
        {
            if (currentState == Status.Allowed)
            {
                doSomething.Invoke();
            }

            // The three If methods test mutually exclusive states, so at most one callback runs in
            // a full chain.
            return this;
        }

        public CrownLimitPolicy IfLimitHasBeenReached(Action doSomething)
        {
            if (currentState == Status.LimitReached)
            {
                doSomething.Invoke();
            }

            return this;
        }

        public CrownLimitPolicy IfLimitIsActive(Action doSomething)
        {
            // This method fires on Blocked, not on LimitReached.
            if (currentState == Status.Blocked)
            {
                doSomething.Invoke();
            }

            return this;
        }

        public Status GetStatus()
        {
            return currentState;
        }

        /// <summary>
        /// Reporting the limit twice in a row goes Allowed → LimitReached → Blocked. Once Blocked,
        /// further true reports keep it Blocked. Any false report returns straight to Allowed.
        /// </summary>
        public void Update(bool limitReached)
        {
            var nextStatus = currentState;
            if (limitReached && currentState == Status.Allowed)
            {
                nextStatus = Status.LimitReached;
            }
            else if (limitReached && currentState == Status.LimitReached)
            {
                nextStatus = Status.Blocked;
            }
            else if (!limitReached)
            {
                nextStatus = Status.Allowed;
            }

            // PlayerPrefs is written only when the state actually changes.
            if (currentState != nextStatus)
            {
                currentState = nextStatus;
                PlayerPrefs.SetString(Key, nextStatus.ToString());
            }
        }
    }
}
