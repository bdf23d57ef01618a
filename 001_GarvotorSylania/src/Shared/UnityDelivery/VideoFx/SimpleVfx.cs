using System;
using UniRx;
using UnityEngine;

namespace Garvotor.Sylania.Shared.UnityDelivery.VideoFx
{
    /// <summary>
    /// A one-shot visual effect: Show turns it on, and it turns itself off when it has played.
    /// </summary>
    public class SimpleVfx : MonoBehaviour
    {
        [SerializeField] private float duration = 1f;

        public void Show()
        {
            gameObject.SetActive(true);
            Observable.Timer(TimeSpan.FromSeconds(duration))
                .Subscribe(_ => gameObject.SetActive(false));
        }
    }
}
