/*
 * Unity view for a member's context menu. Configure builds a fresh presenter, which fills the
 * menu. Each AddItem clones the item prefab under ButtonsHolder, sets its label and optional icon,
 * and subscribes its button. A click runs the item's action and then Clear, which deactivates the
 * menu and destroys its items. Deactivation fires OnDisable, which lets the presenter drop its
 * auto-hide countdown.
 */
using System;
using System.Collections.Generic;
using Almenix.Core.Domain.Clans;
using Almenix.Presentation.Clans.ContextMenu.Presenter;
using Almenix.Presentation.Clans.MyClan;
using Almenix.Presentation.Services;
using Functional.Maybe;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;

namespace Almenix.Presentation.Clans.ContextMenu.View
{
    public class ClanMemberContextMenuController : MonoBehaviour, IClanMemberContextMenuView
    {
        public GameObject CustomMemberContextMenuItem;
        public RectTransform ButtonsHolder;
        
        private MemberContextMenuPresenter presenter;
        private readonly CompositeDisposable disposables = new CompositeDisposable();

        public void Configure(MemberViewModel memberViewModel, List<MemberContextMenuItem> memberMenuItems)
        {
            // A new presenter is created on every Configure, so each opening of the menu gets its
            // own countdown.
            presenter = MemberContextMenuProvider.ProvidePresenter(view: this);
            presenter.OnConfigure(memberViewModel, memberMenuItems);
        }

        public void AddItem(string itemId, string label, Action onItemClicked)
        {
            var item = InstantiateItem();
            ConfigureLabel(item, label);
            ConfigureIcon(item, itemId);
            ConfigureButton(item, onItemClicked);
        }

        public void Clear()
        {
            // Deactivating first triggers OnDisable, and so the presenter's cleanup, before the
            // items are destroyed.
            gameObject.SetActive(false);
            DestroyItems();
        }

        private GameObject InstantiateItem()
        {
            var item = Instantiate(CustomMemberContextMenuItem);
            // SetParent keeps the world position by default, so local position and scale are reset
            // afterwards to place the item at the holder's origin at scale one.
            item.transform.SetParent(ButtonsHolder);
            var rectTransform = item.GetComponent<RectTransform>();
            rectTransform.localPosition = Vector3.zero;
            rectTransform.localScale = Vector3.one;
            return item;
        }

        private static void ConfigureLabel(GameObject item, string label)
        {
            var labelView = item.GetComponentInChildren<Text>();
            labelView.text = label;
        }

        private static void ConfigureIcon(GameObject item, string itemId)
        {
            var itemRectTransform = item.GetComponent<RectTransform>();
            // The item prefab needs a child named "Icon" that carries an Image.
            var icon = itemRectTransform.Find("Icon").GetComponent<Image>();

            // The icon is shown and sized to its sprite only when IconSpriteService returns a
            // sprite for the item id; otherwise it is hidden.
            IconSpriteService.GetSprite(itemId).Do(sprite =>
            {
                icon.gameObject.SetActive(true);
                icon.sprite = sprite;
                icon.SetNativeSize();
            }).DoWhenAbsent(() => { icon.gameObject.SetActive(false); });
        }

        private void ConfigureButton(GameObject item, Action onItemClicked)
        {
            var button = item.GetComponent<Button>();
            disposables.Add(
                button.OnClickAsObservable().Subscribe(
                    _ =>
                    {
                        onItemClicked();
                        // The action runs before Clear, so the menu closes after every click.
                        Clear();
                    }));
        }

        private void DestroyItems()
        {
            // Clearing drops the button subscriptions of the items about to be destroyed and keeps
            // the composite usable for new items.
            if (!disposables.IsDisposed)
            {
                disposables.Clear();
            }

            foreach (Transform t in ButtonsHolder.transform)
            {
                // Unity destroys objects at the end of the frame, so destroying children while
                // iterating the holder does not disturb the loop.
                Destroy(t.gameObject);
            }
        }

        private void OnDisable()
        {
            presenter.OnDisable();
        }
    }
}
