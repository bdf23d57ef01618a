/*
 * Builds a RecyclerScrollPresenter for a row component type, so callers can take this factory as a
 * dependency instead of calling the constructor.
 */
using System;
using UnityEngine;

namespace Garvotor.Sylania.Shared.UnityDelivery.Widgets.Scroll
{
    public class RecyclerScrollPresenterFactory
    {
        public RecyclerScrollPresenter<T> Create<T>(RecyclerViewScrollSylania view, Action<T, int, bool> onVisibilityChanged)
            where T : Component, RecyclerViewItemSylania
        {
            return new RecyclerScrollPresenter<T>(view, onVisibilityChanged);
        }
    }
}
