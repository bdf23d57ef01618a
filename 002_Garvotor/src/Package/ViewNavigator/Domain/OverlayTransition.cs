/*
 * Slides an overlay vertically. In moves the incoming object from one height below centre up to
 * centre, and Out moves the outgoing object from centre back down. Both run an RxTween over the
 * configured duration and write each emitted value to localPosition.
 */
using System;
using Garvotor.Utilities.Rx;
using UniRx;
using UnityEngine;


namespace Package.ViewNavigator.Domain
{
    public class OverlayTransition : ITransition
    {
        private readonly Vector3 _rightOutsidePosition;
        private readonly Vector3 _leftOutsidePosition;
        private readonly float _animationDuration;
        private readonly Vector3 _centralPosition;

        public OverlayTransition(float height, float animationDuration)
        {
            _animationDuration = animationDuration;
            // With height 1920, In starts the object at local position (0, -1920, 0).
            _leftOutsidePosition = new Vector3(0, height);
            _rightOutsidePosition = new Vector3(0, -height);
            _centralPosition = Vector3.zero;
        }

        public void In(GameObject from, GameObject to, Action onStart, Action onComplete)
        {
            // The object is placed below and made the last sibling, which draws it above its
            // siblings, before onStart activates it. The from object is ignored.
            to.transform.localPosition = _rightOutsidePosition;
            to.transform.SetAsLastSibling();
            onStart();
            Move(to, _rightOutsidePosition,
                _centralPosition, onComplete);
        }

        public void Out(GameObject from, GameObject to, Action onStart, Action onComplete)
        {
            Debug.Log("Starting transition");
            onStart();
            // Out always starts from the centre rather than the object's current position, and
            // ignores the to object.
            Move(from, _centralPosition,
                _rightOutsidePosition,
                onComplete);
        }

        private void Move(GameObject gameObject, Vector3 from, Vector3 to, Action onComplete)
        {
            // The error handler is empty, so a failing tween never calls onComplete.
            RxTween.Make(from, to, _animationDuration, a => 1 * a)
                .Subscribe(position =>
                    {
                        gameObject.transform.localPosition =
                            position;
                    },
                    exception => { }, onComplete);
        }
    }
}
