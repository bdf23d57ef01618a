/*
 * Unity component behind the FriendsView contract: it relays search-field edits as OnFilter and
 * clear-button clicks as OnSearchClear, toggles its own game object for Show and Hide, and hands a
 * presenter the serialized scroll view and widgets. It deactivates itself in Awake, so it starts
 * hidden until Show is called.
 */
using System;
using Garvotor.Sylania.Authentication.Presentation;
using Garvotor.Sylania.Authentication.UnityDelivery.Views;
using Garvotor.Sylania.Friends.Presentation;
using Garvotor.Sylania.Shared.UnityDelivery.Widgets.Scroll;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.Friends.UnityDelivery
{
    public class UnityFriendsView : MonoBehaviour, FriendsView
    {
        [SerializeField]
        TMP_InputField inputField;
        
        [SerializeField]
        Button clearButton;

        [SerializeField]
        RecyclerViewScrollSylania friendsScrollSylaniaView;

        [SerializeField]
        UnitySearchResultsWidget searchResultsWidget;

        [SerializeField]
        UnityLinkAccountWidget linkAccountWidget;

        [SerializeField]
        Image charactersImage;
        
        public event Action<string> OnFilter;
        public event Action OnSearchClear;

        void Awake() => Hide();

        /// <summary>
        /// Unity runs Start only once the object is first active, so these listeners are attached
        /// after the first Show, not at load.
        /// </summary>
        void Start()
        {
            inputField.onValueChanged.AddListener(text => { OnFilter(text); });

            clearButton.onClick.AddListener(() => { OnSearchClear(); });
        }

        public void Show() => gameObject.SetActive(true);

        public void Hide() => gameObject.SetActive(false);

        public LinkAccountWidgetView GetLinkWidget() => linkAccountWidget;

        public SearchResultsWidget GetSearchResultsWidget() => searchResultsWidget;

        public RecyclerViewScrollSylania GetFriendsScrollView() => friendsScrollSylaniaView;

        public void ToggleCharactersImage(bool isActive) => charactersImage.gameObject.SetActive(isActive);

        /// <summary>
        /// Assigning text raises onValueChanged, so clearing here also sends OnFilter an empty
        /// string.
        /// </summary>
        public void ClearInput() => inputField.text = string.Empty;
    }
}
