/*
 * Drives a bottom bar that can be hidden, shown collapsed with a "+N" count of hidden items and an
 * expand button, or shown expanded with a collapse button. Its buttons only raise OnCollapse and
 * OnExpand; callers respond by calling ShowCollapsed, ShowExpanded or Hide. Visibility goes to the
 * Animator through two opposite bools, and the last requested visibility is kept in hidden so
 * OnEnable can apply it again.
 */
using System;
using Garvotor.Sylania.UnityDelivery.Widgets;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.Shared.UnityDelivery.CollapsableLayout
{
    public class CollapsableBottomBar : MonoBehaviour
    {
        [SerializeField] private Animator collapseAnimation;
        [SerializeField] private Button collapseButton;
        [SerializeField] private Button expandButton;
        [SerializeField] private ScaleTweener countChangeAnimation;
        [SerializeField] private TextMeshProUGUI collapsedCountText;

        /// <summary>
        /// The last visibility requested, including requests made while the object was inactive.
        /// </summary>
        private bool hidden;

        public event Action OnCollapse;
        public event Action OnExpand;

        private void Start()
        {
            // Each button click raises its event directly.
            collapseButton.onClick.AddListener(() => OnCollapse());
            expandButton.onClick.AddListener(() => OnExpand());
        }

        private void OnEnable()
        {
            // An Animator loses its parameters while inactive, so the stored visibility is pushed
            // to it again each time the object is enabled.
            RefreshHiddenAnimationState();
        }

        public void Hide()
        {
            SetHidden(true);
        }

        public void ShowCollapsed(int hiddenItems)
        {
            SetHidden(false);

            // Collapsed shows only the expand button, and expanded shows only the collapse button.
            collapseButton.gameObject.SetActive(false);
            expandButton.gameObject.SetActive(true);
            SetCount(hiddenItems);
        }

        private void SetCount(int hiddenItems)
        {
            // Example: 3 hidden items give "+3"; if the text already reads "+3", neither the text
            // nor the scale animation is touched.
            string newCount = "+" + hiddenItems;

            if (newCount == collapsedCountText.text)
            {
                return;
            }
            
            collapsedCountText.text = newCount;
            countChangeAnimation.Play().Subscribe();
        }

        public void ShowExpanded()
        {
            SetHidden(false);

            collapseButton.gameObject.SetActive(true);
            expandButton.gameObject.SetActive(false);
        }

        private void SetHidden(bool hide)
        {
            // Calls made while inactive store the requested state only; OnEnable applies it later.
            hidden = hide;
            if (gameObject.activeInHierarchy == false)
            {
                return;
            }
            
            // BlockOff and BlockOn are always set to opposite values.
            collapseAnimation.SetBool("BlockOff", hide);
            collapseAnimation.SetBool("BlockOn", !hide);
            hidden = hide;
        }
        
        private void RefreshHiddenAnimationState()
        {
            SetHidden(hidden);
        }
    }
}
