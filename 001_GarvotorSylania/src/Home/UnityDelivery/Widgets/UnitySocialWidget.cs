/*
 * Drives the home screen's friends strip. Show makes the strip visible and sets whether the
 * Facebook button is shown. InstantiateUserItems rebuilds the row of friend items in one container
 * and returns them as interface items for the caller to fill. A listener added once in Awake
 * raises each share click as ShareApp. The link account widget is kept here only to be handed out.
 */
using System;
using System.Collections.Generic;
using Garvotor.Sylania.Authentication.Presentation;
using Garvotor.Sylania.Authentication.UnityDelivery.Views;
using Garvotor.Sylania.Home.Presentation;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.Home.UnityDelivery.Widgets
{
    /// <summary>
    /// The friends strip: a row of friend items made from one item prefab, the link account widget
    /// and the share button.
    /// </summary>
    public class UnitySocialWidget : MonoBehaviour, SocialWidget
    {
        [SerializeField] private UnitySocialWidgetItem itemPrefab;
        [SerializeField] private Transform itemsContainer;
        [SerializeField] private GameObject facebookButton;
        [SerializeField] private Button shareButton;
        [SerializeField] private UnityLinkAccountWidget linkAccountWidget;

        public event Action ShareApp = delegate { };

        private void Awake()
        {
            shareButton.onClick.AddListener(() => ShareApp());
        }

        public void Show(bool showFacebookButton)
        {
            gameObject.SetActive(true);
            facebookButton.SetActive(showFacebookButton);
        }

        public List<SocialWidgetItem> InstantiateUserItems(int count)
        {
            // Unity's Destroy takes effect at the end of the frame, so the old items stay under
            // the container during this loop; the returned list holds only the new items.
            foreach (Transform item in itemsContainer)
            {
                Destroy(item.gameObject);
            }

            var items = new List<SocialWidgetItem>();
            // A count of zero or less clears the container and returns an empty list.
            for (var index = 0; index < count; index++)
            {
                items.Add(Instantiate(itemPrefab, itemsContainer));
            }

            return items;
        }

        public LinkAccountWidgetView GetLinkAccountWidget()
        {
            return linkAccountWidget;
        }
    }
}
