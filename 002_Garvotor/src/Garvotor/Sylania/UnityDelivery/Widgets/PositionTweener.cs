/*
 * Moves the transform's local position, relative to its parent, along the VectorTweener stream.
 */
using UniRx;
using UnityEngine;

namespace Garvotor.Sylania.UnityDelivery.Widgets
{
    public class PositionTweener : VectorTweener
    {
        public override IObservable<Unit> Play()
        {
            return Tween().Do(position => transform.localPosition = position).Select(_ => Unit.Default);
        }
    }
}
