/*
 * Recycled chat list cell with an index and a RectTransform. It is initialized as an eval tile or
 * not, is given an instantiateOutSide callback, and reports its model height.
 */
using UnityEngine;
using System;

namespace Quadevel.Presentation.Views.Recyclers.Chat
{
    public interface IRecyclerChatItem
    {
        int Index { get; }
        RectTransform RectTransform { get; }
        void Initialize(bool isEvalTile, Action<RectTransform> instantiateOutSide);
        float GetModelHeight();
    }
}
