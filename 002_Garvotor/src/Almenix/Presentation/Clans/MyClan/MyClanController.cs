/*
 * Drives the player's own clan screen as a Unity view that hosts two child widgets, match requests
 * in the header and the members list. Each lifecycle callback reaches the two widgets first and
 * the presenter last. The presenter feeds the screen through UpdateView, ShowMessage and the
 * navigation methods. Clicks on the info button go to the presenter. Initialize must run before
 * the view loads, because every lifecycle method uses the presenter and the widgets it stores.
 */
using System;
using MatchRequests.Presentation;
using Almenix.Core.Configurations;
using Almenix.Presentation.Clans.InfoClan;
using Almenix.Presentation.Clans.Members;
using Almenix.Presentation.Clans.SearchClans;
using Almenix.Presentation.Services;
using Commons.Extensions;
using Functional.Maybe;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using ViewNavigator.Infrastructure.Behaviours;
using Object = UnityEngine.Object;

namespace Almenix.Presentation.Clans.MyClan
{
    public class MyClanController : UnityView, MyClanView
    {
        public Text ClanName;
        public Image ClanEmblem;
        public Text ClanMembersAmount;
        public Text OnlineMembersCount;
        public Text PrimaryScore;
        public Text SecondaryScore;
        public GameObject OnlineMembersContainer;
        public Transform HeaderRightContainer;
        public Button ClanInfo;
        public Transform MembersContainer;

        private MyClanPresenter presenter;
        public MatchRequestView matchRequestView;
        public MembersView membersView;

        /// <summary>
        /// Parents each widget under its container in this screen before keeping a reference to it.
        /// </summary>
        public void Initialize(MyClanPresenter presenter, MatchRequestView matchRequestView, MembersView membersView)
        {
            this.presenter = presenter;
            matchRequestView.SetContainer(HeaderRightContainer);
            this.matchRequestView = matchRequestView;
            membersView.SetContainer(MembersContainer);
            this.membersView = membersView;
            // The online counter stays hidden until UpdateView receives a model that actually
            // carries an online count.
            OnlineMembersContainer.SetActive(false);
        }

        protected override void DidLoad()
        {
            matchRequestView.DidLoad();
            membersView.DidLoad();
            presenter.DidLoad();
        }

        protected override void DidAppear()
        {
            matchRequestView.DidAppear();
            membersView.DidAppear();
            presenter.DidAppear();
            // Subscribed after the presenter's DidAppear, so a button press reaches a presenter
            // that has already appeared.
            RegisterLifeCycleSubscriptions(
                ObserveMoreInfoButton()
            );
        }

        protected override void WillDisappear()
        {
            matchRequestView.WillDisappear();
            membersView.WillDisappear();
            presenter.WillDisappear();
        }

        protected override void DidUnload()
        {
            matchRequestView.DidUnload();
            membersView.DidUnload();
            presenter.DidUnload();
            // The game object is destroyed only after both widgets and the presenter have
            // unloaded.
            Destroy(gameObject);
        }

        public void UpdateView(ClanViewModel viewModel)
        {
            ClanName.text = viewModel.Name;
            ClanEmblem.sprite = EmblemSpriteService.GetSprite(viewModel.Emblem.ResourceId);
            // Members are shown against a fixed cap of 50; a clan with 12 members shows "12/50".
            ClanMembersAmount.text = string.Format("{0}/{1}", viewModel.MembersAmount, 50);
            PrimaryScore.text = viewModel.PrimaryScore.ToString();
            SecondaryScore.text = viewModel.SecondaryScore.ToString();
            // OnlineCount is a Maybe; when it is empty the container keeps its current state,
            // hidden from Initialize or shown by an earlier update.
            viewModel.OnlineCount.Do(onlineCount =>
            {
                OnlineMembersContainer.SetActive(true);
                OnlineMembersCount.text = onlineCount.ToString();
            });
        }

        public void ShowMessage(string message)
        {
            // The toast stays for 4 seconds and is parented to the shared popup container rather
            // than to this screen.
            Toast.Create(message, TimeSpan.FromSeconds(4),
                    Almenix.Core.Configurations.Configuration.PopupContainer).Show();
        }

        [Obsolete]
        public void MakeMeRootWith(ClanViewModel clanViewModel)
        {
            // The screen is refreshed with the model before it becomes root, so the root screen
            // never shows stale data.
            UpdateView(clanViewModel);
            MakeMeRoot();
        }

        public void SetAsRoot()
        {
            MakeMeRoot();
        }

        public void NavigateToSearchClan()
        {
            UnityView searchClanView = SearchClanProvider.ProvideView();
            RestartNavigation(searchClanView, null);
        }

        public void ShowMoreInfo(ClanViewModel model)
        {
            // The callback ignores its argument and builds the update screen from the model
            // captured here. It closes the info overlay before pushing the edit screen.
            Action<ClanViewModel> onEditClan = clan =>
            {
                var updateClanView = UpdateClanProvider.ProvideUpdateClanView(model);
                DismissOverlay(null);
                PushView(updateClanView, null);
            };
            var moreInfoClanView = MoreInfoClanProvider.ProvideView(model, onEditClan);
            PushOverlayView(moreInfoClanView, null);
        }

        private IDisposable ObserveMoreInfoButton()
        {
            // Each click only notifies the presenter; the presenter decides whether to show more
            // info.
            return ClanInfo.OnClickAsObservable().Subscribe(_ =>
            {
                presenter.MoreInfoPressed();
            });
        }
    }
}
