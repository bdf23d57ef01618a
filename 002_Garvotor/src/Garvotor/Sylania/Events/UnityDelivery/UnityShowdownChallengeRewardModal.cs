/*
 * A pop-up that shows a crown count. Show opens it through the display handler, applies the
 * bundle, and returns the close subject. The subject emits each time a close-button click's Close
 * stream emits. Nothing shown here completes the subject, and one subject serves every show.
 */
using System;
using Garvotor.Sylania.Shared.Presentation;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using Garvotor.Sylania.Shared.UnityDelivery.Modals;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.Events.UnityDelivery
{
	public class UnityShowdownChallengeRewardModal : MonoBehaviour, Hideable, Showable<UnityShowdownChallengeRewardModal>
	{
		[SerializeField]
		private TextMeshProUGUI amountText;

		[SerializeField]
		private PopupDisplayHandler displayHandler;

		[SerializeField]
		private Button closeButton;

        private IObservable<Unit> feedbackAnimation;
		private Sylania.Shared.UnityDelivery.SoundPlayer soundPlayer;

		private readonly ISubject<Unit> closeSubject = new Subject<Unit>();

		private void Awake()
		{
			displayHandler.Setup(gameObject);
			closeButton.onClick.AddListener(() => OnCloseButtonClicked());
		}

		public IObservable<Unit> Show(ViewBundle<UnityShowdownChallengeRewardModal> viewBundle)
		{
			// Subscribes to Open and ignores its result, so opening runs without delaying the
			// returned stream.
			displayHandler.Open(string.Empty).Subscribe();
			viewBundle.Apply(this);
			return closeSubject;
		}

		public void Hide()
		{
			gameObject.SetActive(false);
		}

		private void OnCloseButtonClicked()
		{
			// The emission waits for Close, so callers get notified only after the close sequence
			// emits.
			displayHandler.Close("close")
				.Subscribe(_ => { closeSubject.OnNext(Unit.Default); });
		}

		public void SetCrownsAmount(int amount)
		{
			amountText.text = amount.ToString();
		}

		public Type GetViewType()
		{
			return typeof(UnityShowdownChallengeRewardModal);
		}
	}
}
