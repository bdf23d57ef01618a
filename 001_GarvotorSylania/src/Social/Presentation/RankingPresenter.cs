/*
 * Shows the ranking screen. Present moves the dock to the ranking location and shows the view on
 * its players tab. It then fetches the user location under a loading indicator, passes the
 * location to the social module and refreshes the view once the fetch completes. Hide hides the
 * view and disposes the fetch if it is still pending.
 */
using System;
using Garvotor.Sylania.Dock.Presentation;
using Garvotor.Sylania.Loader.Presentation;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.PlayerSettings.Core.Actions;
using Garvotor.Sylania.Shared.Presentation;
using Garvotor.Sylania.Social.Core;
using Garvotor.Sylania.Social.UnityDelivery.Views;
using Garvotor.Utilities.Rx;
using UniRx;

namespace Garvotor.Sylania.Social.Presentation
{
    public class RankingPresenter : Hideable
    {
        private readonly RetrieveUserLocation retrieveUserLocation;
        private readonly LazyInit<RankingView> view;
        private readonly ISocialModule socialModule;
        private readonly DockWidgetPresenter dockPresenter;
        private readonly LoaderView loader;
        private readonly Disposer subscriptions;

        protected RankingPresenter(){}
        public RankingPresenter(LazyInit<RankingView> view, ISocialModule socialModule,
            RetrieveUserLocation retrieveUserLocation, DockWidgetPresenter dockPresenter, LoaderView loader)
        {
            this.view = view;
            this.socialModule = socialModule;
            this.retrieveUserLocation = retrieveUserLocation;
            this.dockPresenter = dockPresenter;
            this.loader = loader;
            this.subscriptions = Disposer.Create();
        }

        public virtual void Present()
        {
            dockPresenter.Present(DockLocation.Ranking);

            var view = GetView();
            view.Show();
            view.SelectPlayersTab();

            // Each location is passed on before the completion refresh runs. A null location is
            // dropped by the adapter, but the refresh still runs when the fetch completes.
            var subscription = retrieveUserLocation.Execute()
                .ShowLoading(loader)
                .Do(socialModule.SetUserLocation)
                .DoOnCompleted(view.RefreshContent)
                .Subscribe();

            subscriptions.Add(subscription);
        }

        public virtual void Hide()
        {
            // Hides the view only if it was already created, so Hide never builds the view just to
            // hide it.
            if(view.IsInstantiated())
                GetView().Hide();
            
            subscriptions.Dispose();
        }
        
        private RankingView GetView()
        {
            return view.Get();
        }

        public Type GetViewType()
        {
            return typeof(RankingView);
        }
    }
}
