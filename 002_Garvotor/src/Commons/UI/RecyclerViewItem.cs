/*
 * Recycled list item with an index, a RectTransform and an initialize step.
 */
using System;
using UniRx;
using UnityEngine;

namespace Commons.UI
{
    public interface RecyclerViewItem
    {
        int Index { get; }
        RectTransform RectTransform { get; }
        void Initialize();
    }
}
