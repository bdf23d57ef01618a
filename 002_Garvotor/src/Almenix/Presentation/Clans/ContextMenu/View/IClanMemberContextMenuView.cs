/*
 * AddItem pairs an item id and a label with the Action to run on click; Clear takes no arguments.
 */
using System;

namespace Almenix.Presentation.Clans.ContextMenu.View
{
   public interface IClanMemberContextMenuView
   {
      void AddItem(string itemId, string label, Action onItemClicked);
      void Clear();
   }
}
