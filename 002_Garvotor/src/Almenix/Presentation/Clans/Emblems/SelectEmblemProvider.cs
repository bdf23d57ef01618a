/*
 * Builds the emblem picker. It loads the prefab from the Resources path given by the clan prefab
 * provider, instantiates it, and passes in the preselected emblem and the selection callback
 * before returning it.
 */
using System;
using Almenix.Core.Domain.Clans;
using Almenix.Infrastructure.Factories;
using Almenix.Presentation.Clans;
using UnityEngine;
using ViewNavigator.Infrastructure.Behaviours;

namespace Almenix.Presentation.Clans.Emblems
{
    public static class SelectEmblemProvider
    {
        public static UnityView ProvideView(Emblem selected, Action<Emblem> onSelect)
        {
            string resourceId = ClanProvider.ProvideClanPrefabProvider().ProvideSelectEmblemPopupPrefabPath();
            GameObject prefabView = Resources.Load<GameObject>(resourceId);
            GameObject instantiate = UnityEngine.Object.Instantiate(prefabView);
            SelectEmblemController controller = instantiate.GetComponent<SelectEmblemController>();
            // Set before the controller's load step, which reads the selection when it turns
            // toggles on.
            controller.SetSelectedEmblem(selected);
            controller.OnSelect(onSelect);
            return controller;
        }
    }
}
