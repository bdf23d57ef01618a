/*
 * List layout that can collapse. Callers instantiate items from a MonoBehaviour prefab, read how
 * many items show when collapsed, and set the scroll height. The bottom bar is shown collapsed
 * with a hidden-item count, or expanded.
 */
using System;
using UnityEngine;

namespace Garvotor.Sylania.Shared.Presentation.CollapsableLayout
{
    public enum ShowState
    {
        Collapsed,
        Expanded
    }

    public interface CollapsableLayoutView
    {
        event Action OnBottomBarCollapse;
        event Action OnBottomBarExpand;
        void Show();
        void Hide();
        T InstantiateNewItem<T>(T prefab) where T : MonoBehaviour;
        int ItemCount();
        void Clear();
        int CollapsedShowCount();
        void SetScrollHeight(float height);
        void ShowBottomBarCollapsed(int hiddenItems);
        void ShowBottomBarExpanded();
        void HideBottomBar();
    }
}
