/*
 * Assembles the own-clan screen. It instantiates the controller from its prefab and builds a
 * presenter around it, passing the clan observable, the members' connection status, the feature
 * toggles, the texts, the analytics subject, the local-clan lookup and the referral string. It
 * then creates the match-request widget for the clan id and the members widget for the member
 * list, and hands all three to Initialize. The controller is created first because the presenter
 * needs it as its view.
 */
using Almenix.Presentation.Clans.Members;
using Almenix.Infrastructure.Factories;
using UnityEngine;
using Object = UnityEngine.Object;
using MatchRequests.Presentation;


namespace Almenix.Presentation.Clans.MyClan
{
    public static class MyClanProvider
    {
        /// <summary>
        /// The referral string goes straight to the presenter; UpdateClanController passes
        /// "edit_clan" here.
        /// </summary>
        public static MyClanController ProvideView(ClanViewModel model, string referral)
        {
            MyClanController controller = ProvideUnityView();
            MyClanPresenter presenter = ProvidePresenter(controller, model, referral);
            // The match-request widget is scoped to this clan through its id.
            MatchRequestView matchRequestView = MatchRequests.Presentation.MatchRequestProvider.ProvideWidgetView(model.Id);
            MembersView membersView = ProvideMembersView(model);
            controller.Initialize(presenter, matchRequestView, membersView);
            return controller;
        }
        private static MyClanController ProvideUnityView()
        {
            var prefabPath = ClanProvider.ProvideClanPrefabProvider().ProvideMyClanPrefabPath();
            var unityViewPrefab = Resources.Load<GameObject>(prefabPath);
            // GetComponent returns null if the prefab lacks a MyClanController, and Initialize
            // would then fail in ProvideView.
            var controller = Object.Instantiate(unityViewPrefab).GetComponent<MyClanController>();
            return controller;
        }

        private static MyClanPresenter ProvidePresenter(MyClanView view, ClanViewModel viewModel, string referral)
        {
            return new MyClanPresenter(
                view,
                viewModel,
                ClanProvider.ProvideClanObservable(),
                ConnectionProvider.ProvideMembersConnectionStatusObservable(),
                ClanProvider.ProvideFeatureToggle(),
                ClanProvider.ProvideI18nTexts(),
                ClanProvider.ProvideClanAnalyticsEventSubject(),
                ClanProvider.ProvideGetLocalClan(),
                referral
            );
        }

        private static MembersView ProvideMembersView(ClanViewModel model)
        {
            var clanPrefabProvider = ClanProvider.ProvideClanPrefabProvider();
            // The members widget starts from the member list already in the model and uses the
            // default container prefab.
            MembersView membersView = Members.MembersProvider.ProvideWidgetView(
                            model.Members,
                            clanPrefabProvider.ProvideMyClanMembersContainerWidgetPrefabDefault()
                        );
           return membersView;
        }
    }
}
