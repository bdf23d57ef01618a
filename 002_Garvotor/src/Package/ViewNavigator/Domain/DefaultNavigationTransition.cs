/*
 * Slides one view out and another in horizontally over a shared duration. In moves the incoming
 * view from the right edge to the centre while the outgoing view leaves to the left; Out mirrors
 * this. Both tweens start together, and only the incoming view's tween reports completion.
 */
using System;
using Garvotor.Utilities.Rx;
using UniRx;
using UnityEngine;

namespace Package.ViewNavigator.Domain {
    public class DefaultNavigationTransition : ITransition {
        private readonly float _animationDuration;
        private readonly Vector3 _leftOutsidePosition;
        private readonly Vector3 _rightOutsidePosition;
        private readonly Vector3 _centralPosition;

        /// <summary>
        /// With width 800, the off-screen positions are x = -800 and x = 800, and the centre is the
        /// local origin.
        /// </summary>
        public DefaultNavigationTransition(float width, float animationDuration) {
            _animationDuration = animationDuration;
            _leftOutsidePosition = new Vector3(-width, 0, 0);
            _rightOutsidePosition = new Vector3(width, 0, 0);
            _centralPosition = Vector3.zero;
        }

        /// <summary>
        /// The incoming view is placed off-screen and raised to the last sibling before onStart
        /// runs. It then draws on top and never appears at its old position.
        /// </summary>
        public void In(GameObject from, GameObject to, Action onStart, Action onComplete) {
            to.transform.localPosition = _rightOutsidePosition;
            to.transform.SetAsLastSibling();
            onStart();
            Move(from, _centralPosition, _leftOutsidePosition, () => { });
            Move(to, _rightOutsidePosition, _centralPosition, onComplete);
        }

        public void Out(GameObject from, GameObject to, Action onStart, Action onComplete) {
            Debug.Log("Starting transition");
            to.transform.localPosition = _leftOutsidePosition;
            to.transform.SetAsLastSibling();
            onStart();
            Move(from, _centralPosition, _rightOutsidePosition, () => { });
            Move(to, _leftOutsidePosition, _centralPosition, onComplete);
        }

        /// <summary>
        /// Tween errors are dropped by the empty handler. onComplete runs only when the tween
        /// completes.
        /// </summary>
        private void Move(GameObject gameObject, Vector3 from, Vector3 to, Action onComplete) {
            RxTween.Make(from, to, _animationDuration, a => 1 * a).Subscribe(a => {
                gameObject.transform.localPosition = a;
            }, exception => { }, onComplete);
        }
    }
}
