/*
 * MonoBehaviour behind each prefab ad. It shows the provider and ad unit ids in serialized Text
 * fields and exposes its close and click buttons.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Ads.UnityEditorAds.Abstractions
{
    public abstract class UnityEditorAdView : MonoBehaviour
    {
        [SerializeField]
        private Text providerId;

        [SerializeField]
        private Text adUnitId;

        [SerializeField]
        private Button close;

        [SerializeField]
        private Button click;

        protected UnityEditorAdView()
        {   
        }

        protected virtual void Awake()
        {
            // These logging listeners are added first, so handlers added later run after them.
            AddCloseButtonHandler(() => Debug.Log($"{name} closed"));
            AddClickButtonHandler(() => Debug.Log($"{name} clicked"));
        }

        public void SetAdUnitId(string id)
        {
            adUnitId.text = $"Ad Unit ID: {id}";
        }

        public void SetProviderId(string id)
        {
            providerId.text = $"Provider ID: {id}";
        }

        public void AddCloseButtonHandler(Action onClose)
        {
            // A button left unassigned in the inspector silently drops the handler. Listeners
            // accumulate and are never removed here.
            if (close != null)
                close.onClick.AddListener(() => onClose());
        }

        public void AddClickButtonHandler(Action onClick)
        {
            if (click != null)
                click.onClick.AddListener(() => onClick());
        }
    }
}
