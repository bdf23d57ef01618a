/*
 * Unity view for the real-time match request widget: forwards challenge button clicks and
 * lifecycle pauses to RealTimeMatchRequestWidgetPresenter and applies its show, hide and text
 * updates to the UI fields. OnCreate does nothing. The owner must call Init with the clan id and
 * member count, which creates the presenter, subscribes the button and then initialises the
 * presenter.
 */
using System;
using Almenix.Presentation.Navigations;
using UnityEngine.UI;
using UnityEngine;
using UniRx;

namespace Almenix.Presentation.MatchRequests
{
    public class RealTimeMatchRequestWidgetController : WidgetLifeCycle, RealTimeMatchRequestWidgetView
    {
        public Button ChallengeBattleButton;
        public GameObject OnlineMembersContainer;
        public Text OnlineMembers;
        public Text TotalMembers;
        public Text RequestConnectionStatus;

        private CompositeDisposable disposables;

        private RealTimeMatchRequestWidgetPresenter presenter;

        public override void OnCreate(Bundle bundle)
        {
        }

        /// <summary>
        /// Init must run before OnPause, OnResume or OnDestroy, since presenter and disposables are
        /// only assigned here.
        /// </summary>
        public void Init(string clanId, int totalMember)
        {
            presenter = MatchRequestsPresenterProvider.ProvidePresenter(this, clanId, totalMember);
            RegisterSubscription();
            presenter.Init(clanId);
        }

        public override void OnPause()
        {
            presenter.OnPause();
        }

        /// <summary>
        /// Online member watching starts through this call, not Init, so online counts update only
        /// once the widget is resumed.
        /// </summary>
        public override void OnResume(string referral)
        {
            presenter.OnResume();
        }

        private void RegisterSubscription()
        {
            disposables = new CompositeDisposable
            {
                ChallengeBattleButton.OnClickAsObservable().Subscribe(_ => presenter.OnCreateMatchRequestButtonPressed()),
            };
        }

        /// <summary>
        /// Re-enables the Button component as well as activating it, undoing
        /// DisableCreateMatchRequestButton.
        /// </summary>
        public void ShowCreateMatchRequestButton()
        {
            ChallengeBattleButton.enabled = true;
            ChallengeBattleButton.gameObject.SetActive(true);
        }

        public void UpdateOnlineMembers(int membersOnline)
        {
            OnlineMembers.text = membersOnline.ToString();
        }

        public void UpdateTotalMembers(int members)
        {
            TotalMembers.text = members.ToString();
        }

        public void HideChallengeButton()
        {
            ChallengeBattleButton.gameObject.SetActive(false);
        }

        /// <summary>
        /// Turns off the Button component so clicks stop while the button stays visible.
        /// </summary>
        public void DisableCreateMatchRequestButton()
        {
            ChallengeBattleButton.enabled = false;
        }

        /// <summary>
        /// Activates the status label before setting its text.
        /// </summary>
        public void ShowRequestConnectionStatusMessage(String message)
        {
            RequestConnectionStatus.gameObject.SetActive(true);
            RequestConnectionStatus.GetComponent<Text>().text = message;
        }

        public void HideConnectionStatusMessage()
        {
            RequestConnectionStatus.gameObject.SetActive(false);
        }

        public void HideOnlineMembers()
        {
            OnlineMembersContainer.SetActive(false);
        }

        public void ShowOnlineMembers()
        {
            OnlineMembersContainer.SetActive(true);
        }

        /// <summary>
        /// Disposes the button subscription, then lets the presenter drop its own subscriptions.
        /// </summary>
        private void OnDestroy()
        {
            if (!disposables.IsDisposed)
            {
                disposables.Dispose();
            }
            presenter.OnDestroy();
        }
    }
}
