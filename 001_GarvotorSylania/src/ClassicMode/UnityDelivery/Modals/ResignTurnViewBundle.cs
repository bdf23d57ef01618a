/*
 * Holds the confirm and cancel callbacks for the resign turn modal. Apply passes them to Prepare,
 * confirm first, then cancel.
 */
using System;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using Garvotor.Sylania.ClassicMode.UnityDelivery.Modals;

namespace Garvotor.Sylania.ClassicMode.UnityDelivery.Modals
{
    public class ResignTurnViewBundle : ViewBundle<ResignTurnModal>
    {
        private readonly Action resignTurn;
        private readonly Action cancelResignTurn;

        public ResignTurnViewBundle(Action resignTurn, Action cancelResignTurn)
        {
            this.resignTurn = resignTurn;
            this.cancelResignTurn = cancelResignTurn;
        }

        public void Apply(ResignTurnModal view)
        {
            view.Prepare(resignTurn, cancelResignTurn);
        }
    }
}
