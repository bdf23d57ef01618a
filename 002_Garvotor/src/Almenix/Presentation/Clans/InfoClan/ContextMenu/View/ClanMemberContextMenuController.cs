/*
 * Unity view for a clan member's context menu, which builds one button per item id. Buttons are
 * instantiated on first request and reused for later requests with the same id. Each press is
 * routed to the presenter, which hides the menu by deactivating the game object. Callers get an
 * observable of clicks for each item and can remove items by id.
 */
using System;
using System.Collections.Generic;
using Almenix.Presentation.Clans.InfoClan.ContextMenu.Presenter;
using Almenix.Presentation.Services;
using Functional.Maybe;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Almenix.Presentation.Clans.InfoClan.ContextMenu.View
{
    public class ClanMemberContextMenuController : MonoBehaviour, IClanMemberContextMenuView
    {
        public RectTransform ButtonsHolder;
        public GameObject CustomMemberContextMenuItem;
        private ClanMemberContextMenuPresenter presenter;
        private readonly Dictionary<string, Button> customItems = new Dictionary<string, Button>();

        private void Awake()
        {
            // Awake runs before the first OnEnable, so the presenter exists when OnEnable forwards
            // to it.
            presenter = ClanMemberContextMenuProvider.ProvideClanMemberContextMenuPresenter(this);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        private void OnEnable()
        {
            presenter.OnEnable();
        }
        
        private void OnDisable()
        {
            presenter.OnDisable();
        }
        
        private void OnDestroy()
        {
            presenter.OnDestroy();
            // Drops the id-to-button entries; the buttons are child objects and go with this
            // object's destruction.
            customItems.Clear();
        }

        public IObservable<Unit> ObserveContextMenuItem(string id, string label)
        {
            // The label is used only when the button is first created. On reuse the existing text
            // stays and the new label is ignored.
            return (customItems.ContainsKey(id) ? GetButton(id) : InstantiateButton(id, label))
                .OnClickAsObservable();
        }

        private Button GetButton(string id)
        {
            Button button = customItems[id];
            // UniRx click observables register through onClick listeners, so this drops every
            // earlier caller's subscription, including the presenter hook, before re-adding the
            // hook so a press still hides the menu.
            button.onClick.RemoveAllListeners();
            button.OnClickAsObservable().Subscribe(_ => presenter.OnButtonPressed());
            return button;
        }

        private Button InstantiateButton(string id, string label)
        {
            var buttonObject = Object.Instantiate(CustomMemberContextMenuItem);
            // The transform is reset after parenting so the new button sits at the holder's origin
            // at unit scale.
            buttonObject.transform.SetParent(ButtonsHolder);
            RectTransform component = buttonObject.GetComponent<RectTransform>();
            component.localPosition = Vector3.zero;
            component.localScale = Vector3.one;
            var buttontext = buttonObject.GetComponentInChildren<Text>(true);
            buttontext.text = label;
            // The prefab must have a direct child named "Icon" with an Image, or this lookup
            // fails.
            Image icon = component.Find("Icon").GetComponent<Image>();
            // The icon is shown at the sprite's native size only when IconSpriteService has a
            // sprite for this id; otherwise it is hidden.
            IconSpriteService.GetSprite(id)
                .Do(sprite =>
                {
                    icon.gameObject.SetActive(true);
                    icon.sprite = sprite;
                    icon.SetNativeSize();
                })
                .DoWhenAbsent(() => icon.gameObject.SetActive(false));
            var button = buttonObject.GetComponent<Button>();
            button.OnClickAsObservable().Subscribe(_ => presenter.OnButtonPressed());
            // Dictionary.Add throws on a duplicate id, but this method is reached only after
            // ContainsKey has returned false.
            customItems.Add(id, button);
            return button;
        }

        /// <summary>
        /// An id that was never added, or was already removed, is ignored.
        /// </summary>
        public void RemoveContextMenuItem(string id)
        {
            if (!customItems.ContainsKey(id))
            {
                return;
            }

            var unwantedButton = customItems[id];
            Object.Destroy(unwantedButton.gameObject);
            customItems.Remove(id);
        }
    }
}
