/*
 * Overlay for choosing a clan emblem. On load it asks the emblem service for the emblems and adds
 * one toggle per emblem to the grid, turning on the one set through SetSelectedEmblem. Selecting a
 * toggle records the emblem, reports it through the OnSelect callback and dismisses the overlay. A
 * background click also dismisses it.
 */
using System;
using Almenix.Core.Domain.Clans;
using Almenix.Infrastructure.Factories;
using Almenix.Presentation.Services;
using Functional.Maybe;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;
using ViewNavigator.Infrastructure.Behaviours;

namespace Almenix.Presentation.Clans.Emblems
{
    public class SelectEmblemController : UnityView
    {
        public GridLayoutGroup Grid;
        public Image Back;
        private Emblem _emblem;
        private Action<Emblem> _onSelect;

        public void SetSelectedEmblem(Emblem emblem)
        {
            _emblem = emblem;
        }

        public void OnSelect(Action<Emblem> onSelect)
        {
            _onSelect = onSelect;
        }

        protected override void DidLoad()
        {
            // Each emblem the service emits adds one grid item as it arrives.
            ClanProvider.ProvideEmblemService().GetAll().Subscribe(AddEmblem);
        }

        protected override void DidAppear()
        {
            RegisterLifeCycleSubscriptions(CloseOnBackgroundClick());
        }

        protected override void DidUnload()
        {
            // Destroys this controller component when the view unloads.
            Destroy(this);
        }

        private void AddEmblem(Emblem emblem)
        {
            // The item prefab is loaded from Resources again for every emblem.
            var prefab = Resources.Load<GameObject>(ClanProvider.ProvideClanPrefabProvider().ProvideEmblemItemPrefabPath());
            var item = Instantiate(prefab);

            var controller = item.GetComponent<EmblemItemController>();
            
            // The item object is named after the emblem id.
            controller.gameObject.name = emblem.Id;
            // _emblem has to be set before load, since its id decides which toggle starts on.
            controller.Button.isOn = _emblem.Id.Equals(emblem.Id);
            controller.SetSprite(EmblemSpriteService.GetSprite(emblem.ResourceId));

            controller.transform.SetParent(Grid.transform);
            
            // Stretch and ScaleOne run after parenting, so they apply relative to the grid; the
            // local position is then reset to the cell origin.
            item.Stretch();
            item.ScaleOne();
            controller.transform.localPosition = Vector3.zero;

            RegisterLifeCycleSubscriptions(OnClickEmblem(controller, emblem));
        }
        
        private IDisposable OnClickEmblem(EmblemItemController controller, Emblem emblem)
        {
            // Reacts to the toggle receiving UI selection, then records and reports the emblem
            // before closing the overlay.
            return controller.Button.OnSelectAsObservable().Subscribe(_ =>
            {
                _emblem = emblem;
                _onSelect(emblem);
                DismissOverlay();
            });
        }

        private IDisposable CloseOnBackgroundClick()
        {
            return Back.OnPointerClickAsObservable().Subscribe(_ => DismissOverlay());
        }
    }
}
