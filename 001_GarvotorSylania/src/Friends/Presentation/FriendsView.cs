/*
 * Friends screen. OnFilter reports the search text, and OnSearchClear reports that it was cleared.
 * The view exposes its link-account widget, search results widget and recycler scroll view, and
 * toggles a characters image.
 */
using Garvotor.Sylania.Authentication.Presentation;
using Garvotor.Sylania.Shared.UnityDelivery.Widgets.Scroll;
using System;

namespace Garvotor.Sylania.Friends.Presentation
{
    public interface FriendsView
    {
        event Action<string> OnFilter;
        event Action OnSearchClear;

        void Show();

        void Hide();

        void ClearInput();

        LinkAccountWidgetView GetLinkWidget();

        SearchResultsWidget GetSearchResultsWidget();

        RecyclerViewScrollSylania GetFriendsScrollView();
        
        void ToggleCharactersImage(bool isActive);
    }
}
