/*
 * Tints two flag images with the colour set in the inspector for the current category, and
 * restores both to their starting colour when the category is cleared. The starting colour comes
 * from flag1 in Awake, so flag2 is also reset to flag1's original colour. Enabling and disabling
 * raise OnShow and OnHide.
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
    public class UnityCategoryFlagsWidget : MonoBehaviour, CategoryWidget
    {
        [SerializeField]
        private Image flag1;

        [SerializeField]
        private Image flag2;

        [SerializeField]
        private CategoryDetails arts;

        [SerializeField]
        private CategoryDetails sports;

        [SerializeField]
        private CategoryDetails entertainment;

        [SerializeField]
        private CategoryDetails science;

        [SerializeField]
        private CategoryDetails history;

        [SerializeField]
        private CategoryDetails geography;

        private Dictionary<Category, CategoryDetails> iconsByCategory;
        /// <summary>
        /// Read from flag1 before any category is set, so it holds the colour from the scene or
        /// prefab.
        /// </summary>
        private Color defaultColor;

        public event Action OnShow;
        public event Action OnHide;

        void Awake()
        {
            defaultColor = flag1.color;
            iconsByCategory = new Dictionary<Category, CategoryDetails>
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
            // Both flags always take the same colour. A category missing from the map throws
            // KeyNotFoundException.
            flag1.color = iconsByCategory[category].color;
            flag2.color = iconsByCategory[category].color;
        }

        public void ClearCategory()
        {
            // Recolours instead of hiding, so the flags stay visible when no category is set.
            flag1.color = defaultColor;
            flag2.color = defaultColor;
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
        private class CategoryDetails
        {
            public Color color;
        }
    }
}
