/*
 * List view of conversations addressed by conversation id. It updates or removes entries, resets
 * scrolling, shows and hides per-conversation context menus, and removes menu items. It toggles
 * the empty screen and reports the item count and the instantiated ids. ObserveContextMenuItem
 * emits a conversation view model for the menu item with the given id and label.
 */
using System.Collections.Generic;
using Quadevel.Presentation.Conversations.Model;
using UniRx;

namespace Quadevel.Presentation.Conversations
{
	public interface ConversationListView
	{
		void UpdateViewModel(ConversationViewModel newModel);

		void RemoveConversation(string conversationId);

		void ResetScrollPosition();

		void HideAllContextMenus();
		void ShowContextMenu(string conversationId);

		void RemoveContextMenuItem(string conversationId, string contextMenuItemId);

        IObservable<ConversationViewModel> ObserveContextMenuItem(string conversationId, string id, string label);

        int GetItemsCount();

        bool EmptyScreenIsShown();

        void HideEmptyScreen();

        void ShowEmptyScreen();

        List<string> GetInstantiatedIds();

        void RefreshView();
    }
}
