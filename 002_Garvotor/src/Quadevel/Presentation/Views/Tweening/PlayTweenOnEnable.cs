/*
 * Plays the Tweener on the same object forward whenever the object is enabled, and in reverse when
 * it is disabled.
 */
using UnityEngine;

namespace Quadevel.Presentation.Views.Tweening {
    public class PlayTweenOnEnable : MonoBehaviour {
        private Tweener tween;	
        
        void Awake () {
            tween = GetComponent<Tweener         >();
        }

        void OnEnable () {
            tween.PlayForward ();
        }

        void OnDisable () {
            tween.PlayReverse ();
        }
    }
}
