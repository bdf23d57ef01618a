/*
 * Wraps the alert modal used when a mission times up. Show fetches the modal through LazyInit.Get
 * on each call and shows it with the callback to run on confirmation.
 */
using System;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.Shared.UnityDelivery.Modals;

namespace Garvotor.Sylania.Missions.UnityDelivery.Modals
{
    public class MissionTimedUpPopup
    {
        private readonly LazyInit<AlertModalWidget> popUp;

        protected MissionTimedUpPopup()
        {
        }

        public MissionTimedUpPopup(LazyInit<AlertModalWidget> popUp)
        {
            this.popUp = popUp;
        }

        public virtual void Show(Action OnOk)
        {
            popUp.Get().Show(OnOk);
        }
    }
}
