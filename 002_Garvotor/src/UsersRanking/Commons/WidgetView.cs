/*
 * Declares a widget view placed in a container transform, with load, appear, disappear and unload
 * callbacks.
 */
using UnityEngine;

namespace UsersRanking.Commons
{
    public interface WidgetView
    {
        void SetContainer(Transform container);
        void DidLoad();
        void DidAppear();
        void WillDisappear();
        void DidUnload();
    }
}
