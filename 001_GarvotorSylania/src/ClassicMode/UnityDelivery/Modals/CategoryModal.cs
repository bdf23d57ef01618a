/*
 * Shows a full-screen card for a chosen question category: the category title, a translated
 * character name, a background color and one of six character animations. Show returns an
 * observable of proceed-button clicks. Each of the six serialized CategoryProperty slots bundles
 * an animation, a color and a translation id, and GetAll and GetByCategory are how the rest of the
 * code reaches them. Awake hides and reparents every animation and hides the modal, and Setup has
 * to supply the translator before the first Show. A power-ups minishop widget is also exposed for
 * toggling and for outside access.
 */
using System.Collections.Generic;
using System.Linq;
using Garvotor.Sylania.ClassicMode.UnityDelivery.Widgets;
using Garvotor.Sylania.Minishop.Presentation;
using Garvotor.Sylania.Minishop.UnityDelivery;
using Garvotor.Sylania.Shared.Core.Domain;
using UniRx;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Garvotor.Sylania.ClassicMode.UnityDelivery.Modals
{
    using CategoryKeys = Garvotor.Sylania.Shared.UnityDelivery.Translation.CategoryKeys;
    
    public class CategoryModal : MonoBehaviour
    {
        [SerializeField]
        private Button proceedButton;

        [SerializeField]
        private GameObject characterHolder;

        [SerializeField]
        private Garvotor.UnityTranslationClient.ParameterizedLocalizedTextMeshPro screenTitle;

        [SerializeField]
        private TMPro.TextMeshProUGUI characterName;

        [SerializeField]
        private CategoryProperty history;

        [SerializeField]
        private CategoryProperty geography;

        [SerializeField]
        private CategoryProperty arts;

        [SerializeField]
        private CategoryProperty sports;

        [SerializeField]
        private CategoryProperty entertainment;

        [SerializeField]
        private CategoryProperty science;

        [SerializeField]
        private Image background;

        [SerializeField]
        private UnityMinishopWidget powerUpsMiniShop;
        
        private Garvotor.Translation.Translator translator;

        /// <summary>
        /// Inspector-filled record for one category; its fields are public so the modal can read
        /// them directly without accessors.
        /// </summary>
        [System.Serializable]
        private class CategoryProperty
        {
            [SerializeField]
            public SkeletonGroup animation;

            [SerializeField]
            public Color backgroundColor;

            [SerializeField]
            public string characterTid;
        }

        /// <summary>
        /// Must run before Show, which translates the character name through this translator.
        /// </summary>
        public void Setup(Garvotor.Translation.Translator translator)
        {
            this.translator = translator;
        }

        private void Awake()
        {
            InitializeAnimations();
            Hide();
            // Registered once here, so every proceed click hides the modal as well as emitting on
            // the observable returned by Show.
            proceedButton.onClick.AddListener(Hide);
        }

        private void Update()
        {
            // Update only runs while the object is active, so the Return key acts as a proceed
            // click only while the modal is shown.
            if(!Input.GetKeyDown(KeyCode.Return))
                return;
            
            proceedButton.onClick.Invoke();
        }
        
        private void InitializeAnimations()
        {
            GetAnimations().ForEach(characterAnimation =>
            {
                HideAnimation(characterAnimation.gameObject);
                SetAnimationParent(characterAnimation.gameObject);
            });
        }

        private List<SkeletonGroup> GetAnimations()
        {
            return GetAll()
                .Select(character => character.animation)
                .ToList();
        }

        /// <summary>
        /// Order matters: title, name and color are set, every animation is hidden and then only
        /// the matching one enabled, and only then is the modal activated. The returned observable
        /// emits on every later proceed click, not just the next one, so callers decide when to
        /// stop listening.
        /// </summary>
        public virtual IObservable<Unit> Show(Category category)
        {
            screenTitle.RefreshByPositionWithKey(CategoryKeys.GetKey(category));
            
            var characterInfo = GetByCategory(category);
            
            characterName.text = translator.Translate(characterInfo.characterTid);
            background.color = characterInfo.backgroundColor;
            
            HideAllCharacters();
            ShowCharacter(category);
            
            gameObject.SetActive(true);
            return proceedButton.OnClickAsObservable();
        }
        
        private void ShowCharacter(Category category)
        {
            GetByCategory(category).animation.gameObject.SetActive(true);
        }
        
        private void HideAllCharacters()
        {
            GetAnimations().ForEach(characterAnimation =>
            {
                HideAnimation(characterAnimation.gameObject); 
            });
        }

        public virtual void Hide()
        {
            gameObject.SetActive(false);
        }

        private void SetAnimationParent(GameObject characterAnimation)
        {
            // Passing false for worldPositionStays keeps each animation's local position, rotation
            // and scale, now relative to characterHolder.
            characterAnimation.transform.SetParent(characterHolder.transform, false);
        }

        private static void HideAnimation(GameObject animation)
        {
            animation.SetActive(false);
        }
        
        /// <summary>
        /// The order only affects iteration in the animation loops; each call builds a fresh list
        /// of the six slots.
        /// </summary>
        private List<CategoryProperty> GetAll()
        {
            var categoryProperties = new List<CategoryProperty>();
            categoryProperties.Add(arts);
            categoryProperties.Add(sports);            
            categoryProperties.Add(science);
            categoryProperties.Add(history);
            categoryProperties.Add(geography);
            categoryProperties.Add(entertainment);

            return categoryProperties;
        }

        /// <summary>
        /// Each check runs independently, so a matching category triggers exactly one assignment;
        /// for a value outside these six the result stays null.
        /// </summary>
        private CategoryProperty GetByCategory(Category category)
        {
            CategoryProperty result = null;

            if (category.Equals(Category.Arts)) result = arts;
            if (category.Equals(Category.Sports)) result = sports;
            if (category.Equals(Category.Science)) result = science;
            if (category.Equals(Category.History)) result = history;
            if (category.Equals(Category.Geography)) result = geography;
            if (category.Equals(Category.Entertainment)) result = entertainment;

            return result;
        }
        
        /// <summary>
        /// Only switches the minishop object on or off; the modal's own visibility is left as it
        /// is.
        /// </summary>
        public virtual void TogglePowerUpsMinishop(bool isActive)
        {
            powerUpsMiniShop.gameObject.SetActive(isActive);
        }

        public MinishopWidget GetMinishopWidget()
        {
            return powerUpsMiniShop;
        }
    }
}
