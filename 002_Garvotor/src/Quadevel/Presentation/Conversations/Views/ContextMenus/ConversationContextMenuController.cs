/*
 * Unity view for a conversation's context menu: it shows or hides the menu holder and builds one
 * button per item id, reusing buttons across calls. A presenter created in Awake receives enable,
 * disable and destroy events and every button press, which hides the menu. Callers get each
 * button's click stream from ObserveContextMenuItem and remove items by id.
 */
using System.Collections.Generic;
using Quadevel.Presentation.Services;
using Functional.Maybe;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Quadevel.Presentation.Conversations.Views.ContextMenus
{
    public class ConversationContextMenuController : MonoBehaviour, ConversationContextMenuView
    {
        public RectTransform ButtonsHolder;
        public GameObject ContextMenuItem;
        public GameObject ContextMenuHolder;

        private ConversationContextMenuPresenter presenter;

        /// <summary>
        /// Buttons keyed by item id; a button's label is set only when it is first created.
        /// </summary>
        private readonly Dictionary<string, Button> items = new Dictionary<string, Button>();

        private void Awake()
        {
            // Created in Awake because OnEnable, which Unity runs after Awake, already calls into
            // the presenter.
            presenter = ConversationContextMenuPresenterProvider.Provide(this);
        }

        private void SetPivotBottom()
        {
            GetComponent<RectTransform>().pivot = Vector2.one;
        }

        private void SetPivotCenter()
        {
            GetComponent<RectTransform>().pivot = new Vector2(1f, 0.5f);
        }

        public bool IsActive()
        {
            return ContextMenuHolder.activeSelf;
        }

        public void Hide()
        {
            ContextMenuHolder.SetActive(false);
        }

        /// <summary>
        /// Center sets the pivot to (1, 0.5); any other value sets it to (1, 1).
        /// </summary>
        public void Show(Pivot pivot)
        {
            if (Pivot.Center.Equals(pivot))
            {
                SetPivotCenter();
            }
            else
            {
                SetPivotBottom();
            }

            ContextMenuHolder.SetActive(true);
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
            items.Clear();
        }

        public IObservable<Unit> ObserveContextMenuItem(string id, string label)
        {
            // An existing id reuses its button and ignores the new label; an unknown id creates
            // and registers a new button.
            return items.ContainsKey(id) ? GetButton(id).OnClickAsObservable() : InstantiateButton(id, label).OnClickAsObservable();
        }

        private Button GetButton(string id)
        {
            var button = items[id];
            // Clearing the runtime listeners means the presenter handler is attached once again
            // rather than piling up, but earlier subscribers to this button's clicks stop
            // receiving them.
            button.onClick.RemoveAllListeners();
            button.OnClickAsObservable().Subscribe(_ => presenter.OnButtonPressed());
            return button;
        }

        private Button InstantiateButton(string id, string label)
        {
            var buttonGameObject = Instantiate(ContextMenuItem);
            buttonGameObject.transform.SetParent(ButtonsHolder);

            var buttonRectTransform = buttonGameObject.GetComponent<RectTransform>();
            buttonRectTransform.localPosition = Vector3.zero;
            buttonRectTransform.localScale = Vector3.one;

            var buttonText = buttonGameObject.GetComponentInChildren<Text>();
            buttonText.text = label;

            // Expects a child named Icon that holds an Image; the icon is shown at native size
            // when a sprite exists for the id and hidden otherwise.
            var icon = buttonRectTransform.Find("Icon").GetComponent<Image>();
            IconSpriteService
                .GetSprite(id)
                .Do(sprite =>
                {
                    icon.gameObject.SetActive(true);
                    icon.sprite = sprite;
                    icon.SetNativeSize();
                })
                .DoWhenAbsent(() =>
                {
                    icon.gameObject.SetActive(false);
                });
            
            var button = buttonGameObject.GetComponent<Button>();
            button.OnClickAsObservable().Subscribe(_ => presenter.OnButtonPressed());
            // Add throws on a duplicate id, which ObserveContextMenuItem avoids by checking first.
            items.Add(id, button);
            return button;
        }

        /// <summary>
        /// Unknown ids are ignored; otherwise the button's object is destroyed and its entry
        /// removed.
        /// </summary>
        public void RemoveContextMenuItem(string id)
        {
            if (!items.ContainsKey(id))
            {
                return;
            }

            var button = items[id];
            Destroy(button.gameObject);
            items.Remove(id);
        }
    }
}
