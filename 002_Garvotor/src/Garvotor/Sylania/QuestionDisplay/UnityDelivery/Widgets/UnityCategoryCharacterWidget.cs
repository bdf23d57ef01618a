/*
 * Shows one character object per category and tints a background and a stroke with that category's
 * colours, taken from six entries set in the inspector. SetCategory hides every character before
 * showing the selected one, and ClearCategory hides the characters and both images. Awake builds
 * the category map, so both methods need Awake to have run first. Enabling and disabling raise
 * OnShow and OnHide.
 */
using Quadevel.Core.Utils.Extensions;
using Garvotor.Sylania.QuestionDisplay.Infrastructure.Providers;
using Garvotor.Sylania.QuestionDisplay.Presentation.Widgets;
using Garvotor.Sylania.Shared.Core.Domain;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.QuestionDisplay.UnityDelivery.Widgets
{
    public class UnityCategoryCharacterWidget : MonoBehaviour, CategoryWidget
    {
        [SerializeField]
        private Image background;

        [SerializeField]
        private Image stroke;

        [SerializeField]
        private CategoryHeaderItem arts;

        [SerializeField]
        private CategoryHeaderItem sports;

        [SerializeField]
        private CategoryHeaderItem entertainment;

        [SerializeField]
        private CategoryHeaderItem science;

        [SerializeField]
        private CategoryHeaderItem history;

        [SerializeField]
        private CategoryHeaderItem geography;

        /// <summary>
        /// Built in Awake from the six serialized entries. A category without an entry makes
        /// SetCategory throw KeyNotFoundException.
        /// </summary>
        private Dictionary<Category, CategoryHeaderItem> charactersByCategory;

        public event Action OnShow;

        public event Action OnHide;

        void Awake()
        {
            charactersByCategory = new Dictionary<Category, CategoryHeaderItem>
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
            // Hiding every character first means that switching, for example, from Arts to Sports
            // leaves only the Sports character visible.
            DisableAllCharacters();

            // Turns the background and stroke back on, because ClearCategory may have hidden them.
            background.gameObject.SetActive(true);
            stroke.gameObject.SetActive(true);
            CategoryHeaderItem categoryDetails = charactersByCategory[category];
            background.color = categoryDetails.backgroundColor;
            stroke.color = categoryDetails.strokeColor;
            categoryDetails.characterObject.SetActive(true);
        }

        public void ClearCategory()
        {
            DisableAllCharacters();

            background.gameObject.SetActive(false);
            stroke.gameObject.SetActive(false);
        }

        private void DisableAllCharacters()
        {
            // Goes through every map entry rather than the last shown character, so no separate
            // state is needed for the current category.
            charactersByCategory.ForEach(kv => kv.Value.characterObject.SetActive(false));
        }

        void OnEnable()
        {
            OnShow();
        }

        void OnDisable()
        {
            OnHide();
        }

        /// <summary>
        /// Inspector data per category: the two tint colours and the character object to turn on.
        /// </summary>
        [Serializable]
        private class CategoryHeaderItem
        {
            public Color backgroundColor;
            public Color strokeColor;
            public GameObject characterObject;
        }
    }
}
