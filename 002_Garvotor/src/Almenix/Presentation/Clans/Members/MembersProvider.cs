/*
 * Builds the members widget. It instantiates the prefab at the given Resources path and creates a
 * presenter with the clan event stream, the connection status stream, the feature toggle and the
 * local-clan action. It then injects the presenter back into the controller.
 */
using Almenix.Infrastructure.Factories;
using Almenix.Presentation.Clans.MyClan;
using System.Collections.Generic;
using UnityEngine;

namespace Almenix.Presentation.Clans.Members
{
    public class MembersProvider
    {
        public static MembersView ProvideWidgetView(List<MemberViewModel> model, string prefabPath)
        {
            // The controller is created first because the presenter takes it as its view;
            // Initialize then gives the controller its presenter.
            var controller = ProvideUnityView(prefabPath);
            var presenter = ProvidePresenter(controller, model);
            controller.Initialize(presenter);
            return controller;
        }

        private static MembersPresenter ProvidePresenter(MembersView view, List<MemberViewModel> model)
        {
            return new MembersPresenter(view,
                model,
                ClanProvider.ProvideClanObservable(),
                ConnectionProvider.ProvideMembersConnectionStatusObservable(),
                ClanProvider.ProvideFeatureToggle(),
                ClanProvider.ProvideGetLocalClan())
            ;
        }

        private static MembersController ProvideUnityView(string prefabPath)
        {
            var prefabWrapper = Resources.Load<GameObject>(prefabPath);
            var instance = UnityEngine.Object.Instantiate(prefabWrapper);
            // Returns null when the prefab has no MembersController.
            var controller = instance.GetComponent<MembersController>();
            return controller;
        }
    }
}
