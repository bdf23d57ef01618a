/*
 * Drives the battle category modal. When a category is chosen it hides every category character,
 * then fills the title, character name, background colour and character animation from that
 * category's serialized entry, and returns the proceed button's click stream. Show stores the view
 * bundle and activates the object, and OnEnable applies that bundle to this view, so Show must run
 * before the object becomes active. Any deactivation, whether from Hide or Close, raises
 * ViewClosed through OnDisable, while Prepare raises ViewOpened. Navigation to the question screen
 * goes through the battle navigator fetched in Awake.
 */
using System;
using Garvotor.Sylania.BattleMode.Core.Domain;
using Garvotor.Sylania.BattleMode.Infraestructure.Provider;
using Garvotor.Sylania.BattleMode.Presentation;
using Garvotor.Sylania.BattleMode.Presentation.BattleCategory;
using Garvotor.Sylania.BattleMode.Presentation.Navigators;
using Garvotor.Sylania.BattleMode.UnityDelivery.BattleContent;
using Garvotor.Sylania.Minishop.Presentation;
using Garvotor.Sylania.Minishop.UnityDelivery;
using Garvotor.Sylania.Shared.Core.Domain;
using Garvotor.Sylania.Shared.Presentation;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using Garvotor.Sylania.Shared.UnityDelivery.Translation;
using Garvotor.Translation;
using Garvotor.UnityTranslationClient;
using Functional;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.BattleMode.UnityDelivery.BattleCategory
{
    public class UnityBattleCategoryModal : MonoBehaviour, BattleCategoryModal, Hideable, Showable<UnityBattleCategoryModal>
    {
        private Translator translator;
        [SerializeField] private Button proceedButton;
        [SerializeField] private Button backButton;
        [SerializeField] private ParameterizedLocalizedTextMeshPro screenTitle;
        [SerializeField] private TextMeshProUGUI characterName;
        [SerializeField] private CategoryProperty history;
        [SerializeField] private CategoryProperty geography;
        [SerializeField] private CategoryProperty arts;
        [SerializeField] private CategoryProperty sports;
        [SerializeField] private CategoryProperty entertainment;
        [SerializeField] private CategoryProperty science;
        [SerializeField] private Image background;
        [SerializeField] private Animator attackAnimator;
        [SerializeField] private UnityMinishopWidget powerUpsMiniShop;
        /// <summary>
        /// Both events start with empty handlers, so they can be raised without a null check even
        /// when nobody has subscribed.
        /// </summary>
        public event Action<BattleGame, Category> ViewOpened= (a, b) => {};
        public event Action ViewClosed= () => {};
        private ViewBundle<UnityBattleCategoryModal> viewBundle;
        private BattleNavigator navigator;

        public UnityBattleCategoryModal()
        {
        }

        /// <summary>
        /// Completes at once with a single Unit. The bundle kept here is what OnEnable applies once
        /// SetActive(true) enables the object.
        /// </summary>
        public IObservable<Unit> Show(ViewBundle<UnityBattleCategoryModal> viewBundle)
        {
            this.viewBundle = viewBundle;
            gameObject.SetActive(true);
            return Observable.ReturnUnit();
        }

        void Awake()
        {
            // The translator and navigator are resolved before the object is hidden, so they are
            // already set when a later Show enables it again.
            BattleModePresenterProvider.For(this);
            translator = BattleModeConfigurationProvider.ProvideTranslator();
            navigator = BattleModeServiceProvider.ProvideBattleNavigator();
            Hide();
        }

        void OnEnable()
        {
            viewBundle.Apply(this);
        }

        void OnDisable()
        {
            // Runs whenever this object is deactivated, so both Hide and Close end up raising
            // ViewClosed.
            ViewClosed();
        }

        /// <summary>
        /// All visual updates happen right away, when this method is called. Only the returned
        /// proceed stream is deferred, and it emits once per click for as long as the caller stays
        /// subscribed.
        /// </summary>
        public virtual IObservable<Unit> OnPlayButtonClicked(Category category)
        {
            // Clearing all six containers first leaves only the chosen category's character
            // visible, even when a different category was shown before.
            HidelAllCategories();
            screenTitle.RefreshByPositionWithKey(CategoryKeys.GetKey(category));
            var property = GetByCategory(category);
            characterName.text = translator.Translate(property.characterTid);
            background.color = property.backgroundColor;
            UpdateCharacter(property);
            
            return proceedButton.OnClickAsObservable();
        }

        public virtual IObservable<Unit> OnBackButtonClicked()
        {
            return backButton.OnClickAsObservable();
        }

        public void Close()
        {
            Hide();
        }

        public void NavigateToQuestion(BattleGame battleGame, BattleProgress battleProgress, Category category)
        {
            navigator.NavigateToQuestion(battleGame, battleProgress, category);
        }

        public virtual void Hide()
        {
            gameObject.SetActive(false);
        }

        public Type GetViewType()
        {
            return typeof(UnityBattleCategoryModal);
        }

        /// <summary>
        /// Activates the container before firing the category's own trigger name on the single
        /// attack animator that all categories share.
        /// </summary>
        private void UpdateCharacter(CategoryProperty property)
        {
            property.characterContainer.SetActive(true);
            attackAnimator.SetTrigger(property.animTrigger);
        }
        
        private void HidelAllCategories()
        {
            Hide(Category.Arts);
            Hide(Category.Entertainment);
            Hide(Category.Geography);
            Hide(Category.History);
            Hide(Category.Science);
            Hide(Category.Sports);
        }

        /// <summary>
        /// Maps each of the six categories to its serialized entry. The result stays null when the
        /// category equals none of them.
        /// </summary>
        private CategoryProperty GetByCategory(Category category)
        {
            CategoryProperty property = null;
            if (category.Equals(Category.Arts)) property = arts;   
            if (category.Equals(Category.Sports)) property = sports;   
            if (category.Equals(Category.Science)) property = science;   
            if (category.Equals(Category.History)) property = history;   
            if (category.Equals(Category.Geography)) property = geography;   
            if (category.Equals(Category.Entertainment)) property = entertainment;   
            return property;
        }

        /// <summary>
        /// Toggles only the minishop object and leaves the modal's own active state untouched.
        /// </summary>
        public virtual void TogglePowerUpsMinishop(bool isActive)
        {
            powerUpsMiniShop.gameObject.SetActive(isActive);
        }

        public MinishopWidget GetMinishopWidget()
        {
            return powerUpsMiniShop;
        }

        /// <summary>
        /// Only HidelAllCategories calls this, and it passes each of the six categories, so
        /// GetByCategory finds an entry every time.
        /// </summary>
        private void Hide(Category category)
        {
            GetByCategory(category).characterContainer.SetActive(false);
        }

        /// <summary>
        /// Per-category look set in the inspector: the trigger name for the attack animator, the
        /// background tint, the translation key for the character name, and the object that holds
        /// the character.
        /// </summary>
        [Serializable]
        private class CategoryProperty
        {
            [SerializeField] public string animTrigger;
            [SerializeField] public Color backgroundColor;
            [SerializeField] public string characterTid;
            [SerializeField] public GameObject characterContainer;
        }

        /// <summary>
        /// Only raises ViewOpened with the game and category. It does not show the modal itself.
        /// </summary>
        public void Prepare(BattleGame battleGame, Category category)
        {
            ViewOpened(battleGame, category);
        }

        /// <summary>
        /// Builds the bundle that carries the game and category for this modal.
        /// </summary>
        public static BattleCategoryModalBundle GetBundle(BattleGame battleGame, Category category)
        {
            return new BattleCategoryModalBundle(battleGame, category);
        }
    }
}
