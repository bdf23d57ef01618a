/*
 * Holds seven character animations assigned in the Unity inspector and maps a question category,
 * or the streaks mode, to the one that should be visible. The view asks for a character through
 * GetByCategory or GetForStreaksMode. It gets back a Maybe that is empty when nothing maps or the
 * field is unassigned. It passes any character found to ShowCharacter, which hides the whole set
 * before enabling that one.
 */
using System;using System.Collections.Generic;
using Garvotor.Sylania.Questions.Core.Domain;
using Garvotor.Sylania.Shared.Core.Domain;
using Functional.Maybe;
using Spine.Unity;
using UnityEngine;


namespace Garvotor.Sylania.QuestionDisplayOld.UnityDelivery
{
    [Serializable]
    internal class QuestionCharacters
    {
        [SerializeField] private SkeletonGraphic tina;
        [SerializeField] private SkeletonGraphic bonzo;
        [SerializeField] private SkeletonGraphic albert;
        [SerializeField] private SkeletonGraphic hector;
        [SerializeField] private SkeletonGraphic tito;
        [SerializeField] private SkeletonGraphic pop;
        [SerializeField] private SkeletonGraphic andy;

        /// <summary>
        /// Hiding first leaves the given character as the only active one of the set, so switching
        /// categories does not leave an earlier character showing.
        /// </summary>
        public void ShowCharacter(SkeletonGraphic character)
        {
            HideAllCharacters();
            character.gameObject.SetActive(true);
        }

        public void HideAllCharacters()
        {
            GetByCategory(Category.Arts).Do(c => c.gameObject.SetActive(false));
            GetByCategory(Category.Geography).Do(c => c.gameObject.SetActive(false));
            GetByCategory(Category.Science).Do(c => c.gameObject.SetActive(false));
            GetByCategory(Category.Entertainment).Do(c => c.gameObject.SetActive(false));
            GetByCategory(Category.Sports).Do(c => c.gameObject.SetActive(false));
            GetByCategory(Category.History).Do(c => c.gameObject.SetActive(false));
            // The streaks character has no category, so it is hidden through its own lookup.
            GetForStreaksMode().Do(c => c.gameObject.SetActive(false));
        }

        /// <summary>
        /// Each of the six categories selects one field. Any other category, or an unassigned
        /// field, leaves the value null, which becomes Nothing so callers skip showing anything.
        /// </summary>
        public Maybe<SkeletonGraphic> GetByCategory(Category category)
        {
            SkeletonGraphic characterForCategory = null;
            if (category.Equals(Category.Arts))
            {
                characterForCategory = tina;
            }

            if (category.Equals(Category.Geography))
            {
                characterForCategory = bonzo;
            }

            if (category.Equals(Category.Science))
            {
                characterForCategory = albert;
            }

            if (category.Equals(Category.Entertainment))
            {
                characterForCategory = hector;
            }

            if (category.Equals(Category.Sports))
            {
                characterForCategory = tito;
            }

            if (category.Equals(Category.History))
            {
                characterForCategory = pop;
            }

            return characterForCategory != null ? characterForCategory.ToMaybe() : Maybe<SkeletonGraphic>.Nothing;
        }

        /// <summary>
        /// Streaks mode uses a character that no category maps to; Nothing comes back when that
        /// field isn't assigned.
        /// </summary>
        public Maybe<SkeletonGraphic> GetForStreaksMode()
        {
            var character = andy;

            return character != null ? character.ToMaybe() : Maybe<SkeletonGraphic>.Nothing;
        }
    }
}
