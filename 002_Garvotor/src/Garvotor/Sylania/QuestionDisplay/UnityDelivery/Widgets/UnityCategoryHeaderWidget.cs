/*
 * Shows a category's localized name on a header and tints its background with a colour set in the
 * inspector for each of the six categories. ClearCategory passes an empty key instead of the
 * category's key and restores the background colour captured in Awake. Enabling and disabling
 * raise OnShow and OnHide.
 */
using Garvotor.Sylania.QuestionDisplay.Infrastructure.Providers;
using Garvotor.Sylania.QuestionDisplay.Presentation.Widgets;
using Garvotor.Sylania.Shared.Core.Domain;
using Garvotor.Sylania.Shared.UnityDelivery.Translation;
using Garvotor.UnityTranslationClient;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.QuestionDisplay.UnityDelivery.Widgets
{
    public class UnityCategoryHeaderWidget : MonoBehaviour, CategoryHeaderWidget
    {
        [SerializeField]
        private ParameterizedLocalizedTextMeshPro categoryName;

        [SerializeField]
        private Image background;

        [SerializeField]
        private Color artsColor;

        [SerializeField]
        private Color sportsColor;

        [SerializeField]
        private Color entertainmentColor;

        [SerializeField]
        private Color scienceColor;

        [SerializeField]
        private Color historyColor;

        [SerializeField]
        private Color geographyColor;

        private Dictionary<Category, Color> colorsByCategory;
        private Color defaultColor;

        public event Action OnShow;
        public event Action OnHide;

        void Awake()
        {
            // Captured before any category is applied, so ClearCategory returns to the colour from
            // the scene or prefab.
            defaultColor = background.color;
            PresenterProvider.For(this);
            colorsByCategory = new Dictionary<Category, Color>()
            {
                { Category.Arts, artsColor},
                { Category.Entertainment, entertainmentColor},
                { Category.Geography, geographyColor},
                { Category.History, historyColor},
                { Category.Science, scienceColor},
                { Category.Sports, sportsColor}
            };
        }

        void OnEnable()
        {
            OnShow();
        }

        public void SetCategory(Category category)
        {
            // The text key comes from CategoryKeys. The colour lookup throws KeyNotFoundException
            // for a category not listed in Awake.
            categoryName.RefreshByPositionWithKey(CategoryKeys.GetKey(category));
            background.color = colorsByCategory[category];
        }

        public void ClearCategory()
        {
            categoryName.RefreshByPositionWithKey(string.Empty);
            background.color = defaultColor;
        }

        void OnDisable()
        {
            OnHide();
        }
    }
}
