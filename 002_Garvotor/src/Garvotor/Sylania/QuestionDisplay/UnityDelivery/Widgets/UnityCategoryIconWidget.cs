/*
 * Turns on a frame and an icon, tints both with the category's colour and swaps in its sprite.
 * ClearCategory hides them instead of recolouring them. The lookup map is built in Awake, and
 * enabling and disabling raise OnShow and OnHide.
 */
using Garvotor.Sylania.QuestionDisplay.Infrastructure.Providers;
using Garvotor.Sylania.QuestionDisplay.Presentation.Widgets;
using Garvotor.Sylania.Shared.Core.Domain;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.QuestionDisplay.UnityDelivery.Widgets
{
    public class UnityCategoryIconWidget : MonoBehaviour, CategoryWidget
    {
        [SerializeField]
        private Image frame;

        [SerializeField]
        private Image icon;

        [SerializeField]
        private IconDetails arts;

        [SerializeField]
        private IconDetails sports;

        [SerializeField]
        private IconDetails entertainment;

        [SerializeField]
        private IconDetails science;

        [SerializeField]
        private IconDetails history;

        [SerializeField]
        private IconDetails geography;

        private Dictionary<Category, IconDetails> iconsByCategory;

        public event Action OnShow;
        public event Action OnHide;

        void Awake()
        {
            iconsByCategory = new Dictionary<Category, IconDetails>
            {
                {Category.Arts, arts},
                {Category.Entertainment, entertainment},
                {Category.Geography, geography},
                {Category.History, history},
                {Category.Science, science},
                {Category.Sports, sports}
            };
            PresenterProvider.For(this);
        }

        public void SetCategory(Category category)
        {
            // Reactivation is needed because ClearCategory deactivates both objects.
            frame.gameObject.SetActive(true);
            icon.gameObject.SetActive(true);

            // Frame and icon share one colour per category. The same map entry is read three
            // times, and a missing category throws KeyNotFoundException on the first read.
            frame.color = iconsByCategory[category].color;
            icon.color = iconsByCategory[category].color;
            icon.sprite = iconsByCategory[category].image;
            // Resizes the icon to the new sprite's own pixel size, so sprites of different
            // dimensions are not stretched to the previous icon's size.
            icon.SetNativeSize();
        }

        public void ClearCategory()
        {
            frame.gameObject.SetActive(false);
            icon.gameObject.SetActive(false);
        }

        void OnEnable()
        {
            OnShow();
        }

        void OnDisable()
        {
            OnHide();
        }

        [Serializable]
        private class IconDetails
        {
            public Color color;
            public Sprite image;
        }
    }
}
