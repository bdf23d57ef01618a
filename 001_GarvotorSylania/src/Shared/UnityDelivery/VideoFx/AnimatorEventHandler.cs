using UniRx;
using UnityEngine;

namespace Garvotor.Sylania.Shared.UnityDelivery.VideoFx
{
    /// <summary>
    /// Sits beside an effect's Animator: the animation clips' events call Emit with their name, and
    /// AnimatorVfx passes each name on to the effect's watchers.
    /// </summary>
    public class AnimatorEventHandler : MonoBehaviour
    {
        private readonly Subject<string> emitted = new Subject<string>();

        public IObservable<string> events
        {
            get { return emitted; }
        }

        public void Emit(string eventName)
        {
            emitted.OnNext(eventName);
        }
    }
}
