/*
 * Opens and closes a popup object through this object's animator, turning completion of the
 * animation into an observable. Setup must supply the popup before Open or Close.
 */
using UnityEngine;
using UniRx;
using UniRx.Triggers;

namespace Garvotor.Sylania.Shared.UnityDelivery.Modals
{
	public class PopupDisplayHandler : MonoBehaviour
	{
        private GameObject popupObject;

		public PopupDisplayHandler()
		{
		}

        public void Setup(GameObject popup)
        {
            popupObject = popup;
        }
        
        public IObservable<Unit> Open(string triggerName = "")
        {
            Animator animator = gameObject.GetComponent<Animator>();
            Show();

            if(triggerName.Length > 0)
            {
                animator.SetTrigger(triggerName);
            }

            // Completes at the first state exit reported by the animator's observable trigger
            // behaviour.
            return animator.GetBehaviour<ObservableStateMachineTrigger>()
                    .OnStateExitAsObservable()
                    .First()
                    .AsUnitObservable();
        }

        public IObservable<Unit> Close(string triggerName = "close")
        {
            Animator animator = gameObject.GetComponent<Animator>();
            var trigger = animator.GetBehaviour<ObservableStateMachineTrigger>();

            animator.SetTrigger(triggerName);

            if (trigger == null)
            {
                // Without the trigger behaviour the popup is hidden as soon as the result is
                // subscribed.
                return Observable.ReturnUnit().Do(_ => Hide());
            }
            
            // The popup is deactivated only when the returned observable is subscribed and the
            // state machine exits.
            return trigger.OnStateMachineExitAsObservable()
                    .First()
                    .AsUnitObservable()
                    .Do(_ => Hide());
        }

        private void Show()
        {
            popupObject.SetActive(true);
        }

        private void Hide()
        {
            popupObject.SetActive(false);
        }
	}
}
