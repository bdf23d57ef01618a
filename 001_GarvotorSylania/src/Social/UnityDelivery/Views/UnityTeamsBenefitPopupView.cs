/*
 * Popup that starts hidden and appears one frame after Show is called. Its accept button closes it
 * through the display handler and then destroys it.
 */
using Garvotor.Sylania.Shared.UnityDelivery.Modals;
using Garvotor.Platform.SocialModule.FirstTimePopupModule;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.Social.UnityDelivery.Views
{
	public class UnityTeamsBenefitPopupView : MonoBehaviour, FirstTimePopupView
	{
		[SerializeField] private Button acceptButton;
		[SerializeField] private PopupDisplayHandler popupDisplayHandler;

		private void Awake()
		{
			popupDisplayHandler.Setup(gameObject);
			acceptButton.OnClickAsObservable().Subscribe(_ => Hide());
			gameObject.SetActive(false);
		}
		
		public void Show()
		{
			// Activation waits for the next frame, so the popup is not yet visible when Show
			// returns.
			Observable.NextFrame()
				.Do(_ => gameObject.SetActive(true))
				.Subscribe();
		}

		private void Hide()
		{
			popupDisplayHandler.Close("close")
				.Do(_ => Destroy(gameObject))
				.Subscribe();
		}
	}
}
