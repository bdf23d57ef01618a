/*
 * Dock badge counter that reduces a wrapped count stream to zero or one, so the dock shows whether
 * there is something new but not how much.
 */
using System;
using UniRx;

namespace Garvotor.Sylania.Dock.Presentation {
    public class BinaryDockBadgeCounter : DockBadgeCounter {
        private readonly IObservable<int> onChange;

        public BinaryDockBadgeCounter(IObservable<int> onChange) {
            this.onChange = onChange;
        }

        public virtual IObservable<int> OnChange()
        {
            return onChange.Select(LimitBadge);
        }

        private static int LimitBadge(int badges) {
            // For example, 3 becomes 1, 1 stays 1, and 0 or -2 become 0.
            return badges >= 1 ? 1 : 0;
        }
    }
}
