/*
 * Unity side of the collapsible section: it instantiates item prefabs under its container, sets
 * the scroll area's preferred height and switches the bottom bar between an expand button with a
 * hidden-item count and a collapse button, raising events when either is clicked.
 */
using System;
using Garvotor.Sylania.Shared.Presentation.CollapsableLayout;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.Shared.UnityDelivery.CollapsableLayout
{
    /// <summary>
    /// A section of the games screen: its items under a container, and a bottom bar to expand or
    /// collapse them.
    /// </summary>
    public class UnityCollapsableLayoutView : MonoBehaviour, CollapsableLayoutView
    {
        [SerializeField] private Transform itemsContainer;
        [SerializeField] private LayoutElement scroll;
        [SerializeField] private GameObject bottomBar;
        [SerializeField] private Button expandButton;
        [SerializeField] private Button collapseButton;
        [SerializeField] private Text hiddenItemsText;
        /// <summary>
        /// The inspector can override this default of 3; the presenter reads it through
        /// CollapsedShowCount.
        /// </summary>
        [SerializeField] private int collapsedShowCount = 3;

        /// <summary>
        /// Starting with empty delegates lets a click raise the events with no subscriber.
        /// </summary>
        public event Action OnBottomBarCollapse = delegate { };
        public event Action OnBottomBarExpand = delegate { };

        private void Awake()
        {
            // The lambdas read the events when clicked, so handlers added after Awake are still
            // called.
            expandButton.onClick.AddListener(() => OnBottomBarExpand());
            collapseButton.onClick.AddListener(() => OnBottomBarCollapse());
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public T InstantiateNewItem<T>(T prefab) where T : MonoBehaviour
        {
            return Instantiate(prefab, itemsContainer);
        }

        public int ItemCount()
        {
            return itemsContainer.childCount;
        }

        public void Clear()
        {
            // Destroy takes effect at the end of the frame, so ItemCount still counts these
            // children until then.
            foreach (Transform item in itemsContainer)
            {
                Destroy(item.gameObject);
            }
        }

        public int CollapsedShowCount()
        {
            return collapsedShowCount;
        }

        public void SetScrollHeight(float height)
        {
            scroll.preferredHeight = height;
        }

        public void ShowBottomBarCollapsed(int hiddenItems)
        {
            bottomBar.SetActive(true);
            expandButton.gameObject.SetActive(true);
            collapseButton.gameObject.SetActive(false);
            // For example 2 hidden items show "+2".
            hiddenItemsText.text = "+" + hiddenItems;
        }

        public void ShowBottomBarExpanded()
        {
            // The hidden-item text is left as last set.
            bottomBar.SetActive(true);
            expandButton.gameObject.SetActive(false);
            collapseButton.gameObject.SetActive(true);
        }

        public void HideBottomBar()
        {
            bottomBar.SetActive(false);
        }
    }
}
