/*
 * Wraps another crowns-counter presenter and hides its counter whenever the limit policy reports
 * Blocked, otherwise passing Present, Update and Synchronize straight through. The policy is asked
 * again on every call, so a status change takes effect on the next call without rebuilding this
 * wrapper. Hide always delegates.
 */
using System;
using Garvotor.Sylania.ClassicMode.Core.Domain;
using UniRx;

namespace Garvotor.Sylania.ClassicMode.Presentation.Widget.CrownsCounter
{
    public class LimitedCrownsCounterPresenter : CrownsCounterPresenter
    {
        private readonly CrownsCounterPresenter innerPresenter;
        private readonly CrownLimitPolicy policy;

        protected LimitedCrownsCounterPresenter()
        {
        }

        public LimitedCrownsCounterPresenter(CrownsCounterPresenter innerPresenter, CrownLimitPolicy policy)
        {
            this.innerPresenter = innerPresenter;
            this.policy = policy;
        }

        public IObservable<Unit> Present(bool forceUpdate = false)
        {
            return policy.GetStatus() == Status.Blocked ? innerPresenter.Hide() : innerPresenter.Present(forceUpdate);
        }

        public IObservable<Unit> Hide()
        {
            return innerPresenter.Hide();
        }

        public IObservable<Unit> Update()
        {
            return policy.GetStatus() == Status.Blocked ? innerPresenter.Hide() : innerPresenter.Update();
        }

        public IObservable<bool> Synchronize()
        {
            // When blocked, the counter is hidden and false is emitted, so the caller sees no
            // advanced progress and has nothing to update.
            return CrownsAreBlocked()
                ? innerPresenter.Hide().Select(_ => false)
                : innerPresenter.Synchronize();
        }

        private bool CrownsAreBlocked()
        {
            return policy.GetStatus() == Status.Blocked;
        }
    }
}
