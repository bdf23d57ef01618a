/*
 * Builds the clan "more info" overlay. ProvidePresenter makes a presenter for an existing view,
 * using leave-clan, invite-user, feature-toggle and text dependencies from ClanProvider.
 * ProvideView instead loads the overlay prefab from Resources, instantiates it and initializes its
 * controller with the clan model, a clipboard, the texts and the caller's edit callback.
 */
using Almenix.Presentation.Clans.MyClan;
using Almenix.Infrastructure.Factories;
using Almenix.Utils;
using UnityEngine;
using ViewNavigator.Infrastructure.Behaviours;
using Object = UnityEngine.Object;

namespace Almenix.Presentation.Clans.InfoClan
{
    public static class MoreInfoClanProvider
    {
        public static MoreInfoClanPresenter ProvidePresenter(MoreInfoClanView view)
        {
            return new MoreInfoClanPresenter(view, ClanProvider.ProvideLeaveClan(),
                ClanProvider.ProvideInviteUserSubject(), ClanProvider.ProvideFeatureToggle(),
                ClanProvider.ProvideI18nTexts());
        }

        public static UnityView ProvideView(ClanViewModel clanViewModel, System.Action<ClanViewModel> onEditClan)
        {
            var unityViewPrefabPath = ClanProvider.ProvideClanPrefabProvider().ProvideMoreInfoClanPrefabPath();
            var unityViewPrefab = Resources.Load<GameObject>(unityViewPrefabPath);
            // The prefab must carry a MoreInfoClanController; otherwise GetComponent yields null
            // and the Initialize call below throws.
            var controller = Object.Instantiate(unityViewPrefab).
                                    GetComponent<MoreInfoClanController>();
            // onEditClan is handed on unchanged, so the controller that opened this overlay
            // decides what editing does.
            controller.Initialize(clanViewModel, new NativeClipboard(), ClanProvider.ProvideI18nTexts(), onEditClan);
            return controller;
        }
    }
}
