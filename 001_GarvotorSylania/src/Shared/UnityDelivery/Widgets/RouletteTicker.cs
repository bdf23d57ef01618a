using UnityEngine;

namespace Garvotor.Sylania.Shared.UnityDelivery.Widgets
{
    /// <summary>
    /// The pointer over a roulette: it flicks once each time a slot passes under it.
    /// </summary>
    public class RouletteTicker : MonoBehaviour
    {
        private const string TickTrigger = "tick";

        [SerializeField] private Animator animator;

        public void Tick()
        {
            animator.SetTrigger(TickTrigger);
        }
    }
}
