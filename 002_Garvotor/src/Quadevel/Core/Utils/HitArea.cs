using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Quadevel.Core.Utils
{
    /// <summary>
    /// The touchable area of a view: tells when a finger goes down on it.
    /// </summary>
    public class HitArea : MonoBehaviour, IPointerDownHandler
    {
        public event Action OnTapDown;

        public void OnPointerDown(PointerEventData eventData)
        {
            if (OnTapDown != null)
            {
                OnTapDown();
            }
        }
    }
}
