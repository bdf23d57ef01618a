/*
 * Shows the teams screen and reacts to social module events while the screen is shown. Present
 * subscribes to contributor rewards, each of which shows a reward item and is then claimed. It
 * also subscribes to created matches, each of which opens the creator invitation. Hide disposes
 * those subscriptions. The constructor installs OnItemRequest as the item request starter's
 * callback, which allows a request only while lives are below their limit.
 */
using System;
using Garvotor.Sylania.Dock.Presentation;
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.ItemRequest.Core.Actions;
using Garvotor.Sylania.ItemRequest.Presentation.Popups;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.Shared.Presentation;
using Garvotor.Sylania.Social.Core;
using Garvotor.Sylania.Social.Infrastructure;
using Garvotor.Sylania.Social.UnityDelivery.Views;
using Garvotor.Sylania.Social.Core.Messages;
using Garvotor.Sylania.Invitations.Presentation;
using Garvotor.Sylania.Invitations.Core.Domain;
using Garvotor.Utilities.Rx;
using UniRx;
using UsersRanking;

namespace Garvotor.Sylania.Social.Presentation
{
    public class TeamsPresenter : Hideable
    {
        private readonly Func<bool> isTeamUserLevelEnabled;

        private readonly LazyInit<TeamsView> view;
        private readonly DockWidgetPresenter dockWidgetPresenter;
        private readonly RewardItemFactory rewardItemFactory;
        private readonly ISocialModule socialModuleAdapter;
        private readonly ClaimContributorRewardAction claimContributorRewardAction;
        private readonly CreatorInvitationPresenter creatorInvitationPresenter;

        /// <summary>
        /// Both functions read the inventory at call time, so each check sees the current lives and
        /// limit.
        /// </summary>
        private readonly Func<int> getLives;
        private readonly Func<int> getLivesLimit;
        private readonly Disposer subscriptions = Disposer.Create();

        protected TeamsPresenter()
        {
        }

        public TeamsPresenter(LazyInit<TeamsView> view, DockWidgetPresenter dockWidgetPresenter,
            InventoryService inventoryService,
            ItemRequestStarter itemRequestStarter,
            RewardItemFactory rewardItemFactory, ISocialModule socialModuleAdapter,
            ClaimContributorRewardAction claimContributorRewardAction,
            CreatorInvitationPresenter creatorInvitationPresenter)
        {
            this.view = view;
            this.dockWidgetPresenter = dockWidgetPresenter;
            this.rewardItemFactory = rewardItemFactory;
            this.socialModuleAdapter = socialModuleAdapter;
            this.claimContributorRewardAction = claimContributorRewardAction;
            this.creatorInvitationPresenter = creatorInvitationPresenter;

            getLives = () => inventoryService.Get(Currency.Lives);
            getLivesLimit = inventoryService.GetLivesLimit;
            // Hands OnItemRequest to the starter as its callback.
            itemRequestStarter.OnItemRequest = OnItemRequest;
        }

        public virtual void Present()
        {
            dockWidgetPresenter.Present(DockLocation.Teams);
            GetView().Show();
            // Each contributor reward is shown before it is claimed.
            var contributionSubscription = socialModuleAdapter.OnRewardAsContributor()
                .Do(ShowRewardAsContributor)
                .Do(ClaimRewardAsContributor)
                .Subscribe();
            // Each created match opens the creator invitation for its target with the clan
            // referral.
            var matchInvitationSubscription =
                socialModuleAdapter.OnMatchCreated()
                    .Subscribe(matchCreated => creatorInvitationPresenter.Present(matchCreated.Target, InvitationReferral.Clan));

            subscriptions.Add(contributionSubscription);
            subscriptions.Add(matchInvitationSubscription);
        }

        public void PresentItemRequest()
        {
            Present();
            GetView().ShowItemRequestTab();
        }

        /// <summary>
        /// Answers at once with a single value: true when lives can still be requested, otherwise
        /// false after showing the full-lives toast.
        /// </summary>
        private IObservable<bool> OnItemRequest()
        {
            if (CanRequestItem())
            {
                return Observable.Return(true);
            }

            GetView().ShowFullLivesToast();
            return Observable.Return(false);
        }

        private void ShowRewardAsContributor(ItemToClaim contribution)
        {
            // Spawns a reward item at the tapped position, with 1 as the second argument.
            rewardItemFactory.Create(contribution.TapPosition, 1);
        }
        
        private void ClaimRewardAsContributor(ItemToClaim contribution)
        {
            // Claims the reward by its ids, request and item.
            claimContributorRewardAction.Execute(contribution.Ids, contribution.ItemRequestId, contribution.ItemId).Subscribe();
        }
        
        private bool CanRequestItem()
        {
            // Lives must be strictly below the limit: 4 of 5 allows a request, 5 of 5 does not.
            var canRequest = getLives() < getLivesLimit();
            return canRequest;
        }

        public virtual void Hide()
        {
            // Hides the view only if it was already created, then disposes the reward and match
            // subscriptions.
            if(view.IsInstantiated())
                GetView().Hide();
            
            subscriptions.Dispose();
        }

        private TeamsView GetView()
        {
            return view.Get();
        }

        public Type GetViewType()
        {
            return typeof(TeamsView);
        }
    }
}
