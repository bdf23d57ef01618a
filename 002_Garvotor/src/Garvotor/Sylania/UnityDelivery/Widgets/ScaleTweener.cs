/*
 * Sets the transform's local scale to each value of the VectorTweener stream.
 */
using UniRx;
using UnityEngine;

namespace Garvotor.Sylania.UnityDelivery.Widgets
{
    public class ScaleTweener : VectorTweener
    {
        public override IObservable<Unit> Play()
        {
            return Tween().Do(scale => transform.localScale = scale).Select(_ => Unit.Default);
        }
    }
}
