/*
 * Shows search results as newly instantiated FriendWidget rows, split into a friends container and
 * an other-users container. Show destroys earlier rows and hides both containers. Each
 * ShowUsersWithHeader call then appends rows under its header until the combined count reaches
 * MaxFriends. A container is active only while it holds rows, and a play tap on a row raises
 * OnPlay with that row's profile.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvotor.Sylania.Friends.Presentation;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Utilities.Rx;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Garvotor.Sylania.Friends.UnityDelivery
{
    public class UnitySearchResultsWidget : MonoBehaviour, SearchResultsWidget
    {
        /// <summary>
        /// The limit covers both headers together: whichever results arrive first can take all 50
        /// places and leave none for the other header.
        /// </summary>
        private const int MaxFriends = 50;
        [SerializeField] private FriendWidget friendWidgetPrefab;
        [SerializeField] private Transform friendContainer;
        [SerializeField] private Transform otherContainer;

        /// <summary>
        /// Owns every instantiated row; ClearResults destroys them all and empties the list.
        /// </summary>
        private readonly List<SearchResult> searchResults = new List<SearchResult>();

        private readonly Disposer subscriptions = new Disposer();

        public event Action<UserProfile> OnPlay;

        public void Show()
        {
            ClearResults();
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            // Hide leaves the rows in place; they are destroyed by the next Show.
            subscriptions.Dispose();
            gameObject.SetActive(false);
        }

        public void ShowUsersWithHeader(List<UserProfile> users, Header header)
        {
            foreach (UserProfile user in users)
            {
                AddFriend(user, header);
            }
        }
        
        private void AddFriend(UserProfile friend, Header header)
        {
            if(searchResults.Count >= MaxFriends) return;
            FriendWidget widget = Instantiate(friendWidgetPrefab);
            SetParent(widget.transform, header);
            widget.Bind(friend);
            // The lambda captures this row's profile, so each row raises OnPlay with its own user.
            widget.OnPlay += () => OnPlay(friend);
            searchResults.Add(new SearchResult() {header = header, widget = widget});
            RefreshVisibleContainers(); 
        }

        private void RefreshVisibleContainers()
        {
            friendContainer.gameObject.SetActive(IsThereAnyWidgetWithMode(Header.Friends));
            otherContainer.gameObject.SetActive(IsThereAnyWidgetWithMode(Header.Other));
        }

        private bool IsThereAnyWidgetWithMode(Header header)
        {
            // SearchResult is a class and every stored entry is non-null, so a non-null result
            // means a row with that header exists.
            return searchResults.FirstOrDefault(result => result.header == header) != null;
        }

        private void SetParent(Transform widget, Header mode)
        {
            Transform container;
            switch (mode)
            {
                case Header.Friends:
                    container = friendContainer;
                    break;
                case Header.Other:
                    container = otherContainer;
                    break;
                default:
                    // Any Header value other than Friends or Other throws.
                    throw new IndexOutOfRangeException();
            }
            // Passing false keeps the prefab's local layout values under the container instead of
            // its world position.
            widget.SetParent(container, false);
            container.gameObject.SetActive(true);
        }
        
        private void ClearResults()
        {
            subscriptions.Dispose();
            searchResults.ForEach(result => Destroy(result.widget.gameObject));
            searchResults.Clear();
            friendContainer.gameObject.SetActive(false);            
            otherContainer.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Pairs a row with the header it was placed under, which RefreshVisibleContainers uses to
    /// decide which containers stay visible.
    /// </summary>
    public class SearchResult
    {
        public Header header;
        public FriendWidget widget;
    }
}
