/*
 * What the item request list screen offers its presenter: which requests are instantiated and how
 * many, adding, updating, removing and sorting their buttons, and showing or hiding the empty-list
 * screen.
 */
using System.Collections.Generic;
using ItemRequests.Presentation.Buttons;
using ItemRequests.Presentation.Model;

namespace SocialModule.Presentation.ItemRequests.Lists
{
    public interface ItemRequestListView
    {
        List<string> GetInstantiatedItemRequestIds();
        int GetItemsCount();
        void HideEmptyScreen();
        void ShowEmptyScreen();
        void RemoveItemRequest(string itemRequestId);
        void SortInstantiatedItems();
        bool IsInstantiated(string itemRequestId);
        void AddItemRequestButton(ItemRequestButtonController buttonController);
        void UpdateItemRequest(ItemRequestView view);
    }
}
