/*
 * Holds the callback for the crown limit modal's confirm action and passes it to Prepare when the
 * bundle is applied.
 */
using System;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using Garvotor.Sylania.ClassicMode.UnityDelivery.Modals;

namespace Garvotor.Sylania.ClassicMode.UnityDelivery.Modals
{
    public class CrownLimitReachedModalViewBundle : ViewBundle<UnityCrownLimitReachedModal>
    {
        private readonly Action onOk;

        public CrownLimitReachedModalViewBundle(Action onOk)
        {
            this.onOk = onOk;
        }

        public void Apply(UnityCrownLimitReachedModal view)
        {
            view.Prepare(onOk);
        }
    }
}
