/*
 * Widget view contract: SetContainer supplies a parent Transform, plus four argument-less hooks
 * named for load, appear, disappear and unload.
 */
using UnityEngine;

namespace Commons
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
