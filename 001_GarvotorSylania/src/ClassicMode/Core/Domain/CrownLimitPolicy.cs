/*
 * Fluent crown-limit checks. Each If method takes an action and returns the policy, so the checks
 * chain. GetStatus reads the state, and Update takes whether the limit is reached.
 */
using System;

namespace Garvotor.Sylania.ClassicMode.Core.Domain
{
    public interface CrownLimitPolicy
    {
        CrownLimitPolicy IfCanWinCrowns(Action doSomething);

        CrownLimitPolicy IfLimitHasBeenReached(Action doSomething);

        CrownLimitPolicy IfLimitIsActive(Action doSomething);

        Status GetStatus();

        void Update(bool limitReached);
    }
}
