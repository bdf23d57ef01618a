/*
 * Spins the transform about its local Z axis, using each FloatTweener value as the Z Euler angle
 * in degrees.
 */
using Garvotor.Utilities.Rx;
using UniRx;
using UnityEngine;

namespace Garvotor.Sylania.UnityDelivery.Widgets
{
    public class RotationTweener : FloatTweener
    {
        public override IObservable<Unit> Play()
        {
            return Tween().Do(Rotate).Select(_ => Unit.Default);
        }

        private void Rotate(float z)
        {
            // X and Y are read back from eulerAngles on every value, so only Z is driven.
            var rotation = transform.localRotation.eulerAngles;
            float x = rotation.x;
            float y = rotation.y;
            // X and Y are read and written in local space.
            transform.localRotation = Quaternion.Euler(x, y, z);
        }
    }
}
