/*
 * Opens the join-benefit popup. It instantiates the prefab from Resources and parents it under the
 * social module's popup container, or under the root screen transform when there is none. It then
 * resets position and scale, stretches the popup over its parent and passes title, description,
 * button label and optional items to the popup, whose OnCreate returns the event stream.
 */
using System.Collections.Generic;

using SocialModule.Core;
using SocialModule.Core.Domain.Social;
using SocialModule.Presentation.UX;
using SocialModule.Presentation.UX.Popup;

using UniRx;

using UnityEngine;

using Functional.Maybe;

namespace SocialModule.Presentation
{
    public class DefaultBenefitPopup : Popup
    {
        private const string PopupPathResource = "SocialModule/Screens/JoinBenefitPopup";

        private string Title;
        private string Message;
        private Subject<PopupEvent> subject;

        public IObservable<PopupEvent> Show(string title, string description, string acceptButtonText,
            List<FTUEItem> items = null)
        {
            var popupContainer = SocialFactory.ProvidePopupContainer();

            var controllerGameObject = Object.Instantiate(Resources.Load(PopupPathResource)) as GameObject;
            var controller = controllerGameObject.GetComponent<JoinBenefitPopup>();
            popupContainer.ToMaybe()
                .Do(t => controller.transform.SetParent(t))
                .DoWhenAbsent(() => controller.transform.SetParent(Configurations.RootScreenTransform));

            // Scale is reset because SetParent keeps the world scale by default.
            controller.transform.localPosition = PopupController.GetInitialPosition();
            controller.transform.localScale = Vector3.one;

            controller.gameObject.SetActive(true);

            Stretch(controller.gameObject);

            var bundle = JoinBenefitPopup.GetBundle(title, description, acceptButtonText, items);
            return controller.OnCreate(bundle);
        }

        /// <summary>
        /// Anchors at the parent's corners with zero offsets make the rect fill its parent exactly;
        /// without a RectTransform nothing changes.
        /// </summary>
        public static void Stretch(GameObject gameObject)
        {
            var rect = gameObject.GetComponent<RectTransform>();
            if (rect == null)
                return;

            rect.anchorMin = new Vector2(0, 0);
            rect.anchorMax = new Vector2(1, 1);
            rect.offsetMax = Vector2.zero;
            rect.offsetMin = Vector2.zero;
            rect.pivot = new Vector2(0.5f, 0.5f);
        }
    }
}
