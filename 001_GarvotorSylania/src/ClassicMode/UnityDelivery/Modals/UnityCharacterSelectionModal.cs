/*
 * A Unity modal for choosing a category character. Awake indexes the serialized CategoryData
 * entries by Category and wires the category, play and back buttons to the OnSelect, OnPlayAction
 * and OnBackAction events. It then deactivates the object and passes itself to
 * ClassicModePresenterProvider.For. Show(bundle) applies the bundle, which raises ViewOpened
 * through NotifyPresenter. Setup must supply a Translator before labels or SetCategoryData are
 * used. The remaining methods are display commands: enabling buttons, focusing one character
 * through animator triggers, and switching popup animator states.
 */
using Garvotor.Sylania.ClassicMode.Infrastructure.Provider;
using Garvotor.Sylania.ClassicMode.Presentation;
using Garvotor.Sylania.ClassicMode.UnityDelivery.Widgets;
using Garvotor.Sylania.Minishop.Presentation;
using Garvotor.Sylania.Minishop.UnityDelivery;
using Garvotor.Sylania.Shared.Core.Domain;
using Garvotor.Sylania.Shared.Presentation;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using Garvotor.Sylania.Shared.UnityDelivery.Modals;
using Garvotor.Sylania.Utils;
using Garvotor.Translation;
using System;
using System.Collections.Generic;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Garvotor.Sylania.ClassicMode.UnityDelivery.Modals
{
    public class UnityCharacterSelectionModal : MonoBehaviour, CharacterSelectionModal, BackAble, Hideable,
        Showable<UnityCharacterSelectionModal>
    {
        [SerializeField] private PopupDisplayHandler popup;

        [SerializeField] private Animator popupAnimator;
        [SerializeField] private TextMeshProUGUI categoryLabel;
        [SerializeField] private TextMeshProUGUI characterLabel;

        [SerializeField] private Button playButton;
        [SerializeField] private Button backButton;

        [SerializeField] private Material greyedOutMaterial;
        [SerializeField] private Material activeMaterial;
        
        [SerializeField] private UnityMinishopWidget powerUpsMiniShop;

        /// <summary>
        /// Each entry's category becomes a dictionary key in Awake, so two entries with the same
        /// category make Dictionary.Add throw.
        /// </summary>
        [SerializeField] private CategoryData[] categories;

        private Translator translator;
        /// <summary>
        /// Filled once in Awake; every later method indexes or iterates it, so a category missing
        /// from the inspector list throws KeyNotFoundException when indexed.
        /// </summary>
        private Dictionary<Category, CategoryData> categoryDict;
        /// <summary>
        /// Only stored by Show; nothing else in the class reads it.
        /// </summary>
        private ViewBundle<UnityCharacterSelectionModal> viewBundle;

        public event Action<Category> OnSelect;
        public event Action OnPlayAction;
        public event Action OnBackAction;

        public event Action<List<Category>, Action<Category>> ViewOpened;

        private void Awake()
        {
            InitializeCategories();
                        
            popup.Setup(gameObject);

            // The lambdas read the event when the click happens, so handlers subscribed after
            // Awake are still reached.
            playButton.onClick.AddListener(() => OnPlayAction());
            backButton.onClick.AddListener(() => OnBackAction());

            gameObject.SetActive(false);

            ClassicModePresenterProvider.For(this);
        }

        /// <summary>
        /// Unlike the parameterless Show, this does not open the popup; it applies the bundle
        /// synchronously and returns an observable that emits one Unit immediately.
        /// </summary>
        public UniRx.IObservable<Unit> Show(ViewBundle<UnityCharacterSelectionModal> viewBundle)
        {
            this.viewBundle = viewBundle;
            viewBundle.Apply(this);
            return Observable.ReturnUnit();
        }

        /// <summary>
        /// Labels are filled immediately, so Awake must already have built categoryDict.
        /// </summary>
        public virtual void Setup(Translator translator)
        {
            this.translator = translator;
            InitializeLabels();
        }

        private void InitializeCategories()
        {
            categoryDict = new Dictionary<Category, CategoryData>();
            foreach (var categoryData in categories)
            {
                var category = categoryData.category;
                categoryDict.Add(category, categoryData);
                // The loop-local category is captured, so each button reports its own category.
                categoryData.button.onClick.AddListener(() => OnSelect(category));
            }
        }

        private void InitializeLabels()
        {
            foreach (Category category in categoryDict.Keys)
            {
                categoryDict[category].label.text = translator.Translate(categoryDict[category].categoryTid);
            }
        }

        public virtual void TogglePlayButton(bool active)
        {
            playButton.interactable = active;
        }

        public virtual void ToggleBackButton(bool active)
        {
            backButton.interactable = active;
        }

        /// <summary>
        /// Example: with categories A and B configured and a list containing only A, A stays
        /// clickable, animated at timescale 1 with the active material; B is frozen, greyed and
        /// shows its check icon. An empty list disables every category, and categories not
        /// configured are ignored.
        /// </summary>
        public virtual void ToggleCategoryButtons(List<Category> activeCategories)
        {
            foreach (Category category in categoryDict.Keys)
            {
                var active = activeCategories.Contains(category);
                // Remembered so UnfocusCategoryCharacters can restore the same interactable state.
                categoryDict[category].active = active;
                categoryDict[category].button.interactable = active;
                categoryDict[category].checkIcon.SetActive(!active);
                categoryDict[category].character.SetTimescale(active ? 1.0f : 0.0f);
                categoryDict[category].character.SetMaterial(active ? activeMaterial : greyedOutMaterial);
            }
        }

        public virtual void Show()
        {
            // The returned observable is subscribed without a handler, so the open is not awaited.
            popup.Open(string.Empty).Subscribe();
        }

        public virtual void Hide()
        {
            popup.Close("close").Subscribe();
        }

        public Type GetViewType()
        {
            return typeof(UnityCharacterSelectionModal);
        }

        /// <summary>
        /// Locks every category button while one character plays "show" and the rest play "close";
        /// UnfocusCategoryCharacters undoes this.
        /// </summary>
        public virtual void FocusCategoryCharacter(Category categoryToFocus)
        {
            foreach (var category in categoryDict.Keys)
            {
                categoryDict[category].button.interactable = false;
                categoryDict[category].animator.SetTrigger(category == categoryToFocus ? "show" : "close");
            }
        }

        public virtual void UnfocusCategoryCharacters()
        {
            foreach (var category in categoryDict.Keys)
            {
                // Restores the state from the last ToggleCategoryButtons call; before any call the
                // flag is false, so buttons stay locked.
                categoryDict[category].button.interactable = categoryDict[category].active;
                categoryDict[category].animator.SetTrigger("revert");
            }
        }

        /// <summary>
        /// Needs Setup to have supplied the translator and the category to be configured.
        /// </summary>
        public virtual void SetCategoryData(Category category)
        {
            categoryLabel.text = translator.Translate(categoryDict[category].categoryTid);
            characterLabel.text = translator.Translate(categoryDict[category].characterTid);
        }

        public virtual void TransitionToCategory()
        {
            popupAnimator.SetTrigger("characterSelected");
        }

        public virtual void TransitionToSelection()
        {
            popupAnimator.SetTrigger("characterUnselected");
        }

        public MinishopWidget GetMinishopWidget()
        {
	        return powerUpsMiniShop;
        }

        public virtual void TogglePowerUpsMinishop(bool isActive)
        {
            powerUpsMiniShop.gameObject.SetActive(isActive);
        }

        /// <summary>
        /// Routes a back request through the back button via SimulateClick.
        /// </summary>
        public void OnBack()
        {
            backButton.SimulateClick();
        }

        public void NotifyPresenter(List<Category> categoriesToShow, Action<Category> onPick)
        {
            ViewOpened(categoriesToShow, onPick);
        }
    }

    /// <summary>
    /// Inspector entry tying one category to its translation ids, button, animator, label,
    /// character skeleton and check icon.
    /// </summary>
    [Serializable]
    public class CategoryData
    {
        public Category category;
        public string categoryTid;
        public string characterTid;
        public Button button;
        public Animator animator;
        public TextMeshProUGUI label;
        public SkeletonGroup character;
        public GameObject checkIcon;

        /// <summary>
        /// Runtime-only flag, written by ToggleCategoryButtons and read by
        /// UnfocusCategoryCharacters.
        /// </summary>
        [HideInInspector] public bool active;
    }
}
