/*
 * Switches views instantly: it raises the target to the last sibling, then calls onStart and
 * onComplete back to back, with no animation and no change to position or alpha.
 */
using System;
using UnityEngine;

namespace Package.ViewNavigator.Domain {
    public class EmptyTransition:ITransition {
        public void In(GameObject from, GameObject to, Action onStart, Action onComplete) {
            to.transform.SetAsLastSibling();
            onStart();
            onComplete();
        }

        public void Out(GameObject from, GameObject to, Action onStart, Action onComplete) {
            to.transform.SetAsLastSibling();
            onStart();
            onComplete();
        }
    }
}
