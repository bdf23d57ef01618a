/*
 * Context menu for a conversation, shown at a pivot. Items are observed by id and label and
 * removed by id.
 */
using UnityEngine;
using System;
using UniRx;

namespace Quadevel.Presentation.Conversations.Views.ContextMenus
{
    public interface ConversationContextMenuView
    {
        bool IsActive();
        void Hide();
        void Show(Pivot pivot);
        IObservable<Unit> ObserveContextMenuItem(string id, string label);
        void RemoveContextMenuItem(string id);
    }

    /// <summary>
    /// Anchor point passed to Show.
    /// </summary>
    public enum Pivot
    {
        Center,
        Bottom
    }
}
