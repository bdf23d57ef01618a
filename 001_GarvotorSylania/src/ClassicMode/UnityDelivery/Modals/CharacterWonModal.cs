/*
 * Displays the character won for a category, with its name, border color, animation and one of
 * three reward boxes, and reports how it was closed as a VideoRewardChoice. Awake builds a
 * category-keyed table of cloned animations, wires the proceed and watch-video buttons, hides the
 * modal and hands itself to a presenter provider. Show stores a view bundle that OnEnable applies
 * once the modal becomes active. Prepare supplies the subject that receives the final choice and
 * raises OnViewOpened with the category. Every close path goes through the popup display handler's
 * close observable and then pushes the current choice into that subject.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvotor.Sylania.ClassicMode.Infrastructure.Provider;
using Garvotor.Sylania.ClassicMode.UnityDelivery.Widgets;
using Garvotor.Sylania.Shared.Core.Domain;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using Garvotor.Sylania.Shared.UnityDelivery;
using Garvotor.Sylania.Shared.UnityDelivery.Modals;
using Garvotor.Sylania.Shared.UnityDelivery.Translation;
using Garvotor.Sylania.Utils;
using Garvotor.Sylania.VideoReward.Core.Presentation;
using Garvotor.UnityTranslationClient;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.ClassicMode.UnityDelivery.Modals
{
    public class CharacterWonModal
        : MonoBehaviour, 
            BackAble,
            ICharacterWonModal, Showable<CharacterWonModal>
    {
        [SerializeField] private PopupDisplayHandler popupDisplayHandler;
        
        [SerializeField]
        private ParameterizedLocalizedTextMeshPro screenTitle;

        [SerializeField]
        private TMPro.TextMeshProUGUI characterName;

        [SerializeField]
        private List<Button> proceedButtons;

        [SerializeField]
        private Button watchVideoButton;

        [SerializeField]
        private GameObject continueBox;
        
        [SerializeField]
        private GameObject crownsBox;
        
        [SerializeField]
        private GameObject duplicateCrownsBox;

        [SerializeField]
        private AudioClip showSound;

        [SerializeField]
        private SkeletonGroup history;

        [SerializeField]
        private SkeletonGroup geography;

        [SerializeField]
        private SkeletonGroup arts;

        [SerializeField]
        private SkeletonGroup sports;

        [SerializeField]
        private SkeletonGroup entertainment;

        [SerializeField]
        private SkeletonGroup science;

        [SerializeField]
        private Color historyColor;

        [SerializeField]
        private Color geographyColor;

        [SerializeField]
        private Color artsColor;

        [SerializeField]
        private Color sportsColor;

        [SerializeField]
        private Color entertainmentColor;

        [SerializeField]
        private Color scienceColor;

        [SerializeField]
        private Image borderImage;

        [SerializeField]
        private GameObject characterHolder;

        /// <summary>
        /// Starts with an empty handler, so raising it never needs a null check.
        /// </summary>
        public event Action<Category> OnViewOpened = category => { };

        /// <summary>
        /// Unlike OnViewOpened, this event has no empty default, so a handler must be attached
        /// before the watch-video button is clicked. The handler receives a success callback and a
        /// cancel callback.
        /// </summary>
        public event Action<Action,Action> OnWatchVideo; 

        /// <summary>
        /// Filled once in Awake with one entry per category; indexing it with a category not among
        /// the six throws KeyNotFoundException.
        /// </summary>
        private Dictionary<Category, CharacterWonData> characters;

        private SoundPlayer soundPlayer;
        /// <summary>
        /// Assigned by Prepare; Close reports to it, so Prepare has to run before any close path
        /// completes.
        /// </summary>
        private IObserver<VideoRewardChoice> onClose;

        /// <summary>
        /// Value reported on close; the box methods preset it and the video callbacks overwrite it.
        /// </summary>
        private VideoRewardChoice selectedChoice;
        private ViewBundle<CharacterWonModal> viewBundle;

        private void Awake()
        {
            popupDisplayHandler.Setup(gameObject);
            InitializeCharacters();
            InitializeAnimations();
            ListenOnProceed();
            SetActive(false);
            
            // Runs after all wiring and hiding, so the presenter receives a fully initialized,
            // hidden view.
            ClassicModePresenterProvider.ProvideCharacterWonPresenter(this);
        }

        private void OnEnable()
        {
            // Uses the bundle stored by Show, which assigns it before activating the object, the
            // step that triggers this call.
            viewBundle.Apply(this);
        }

        public void Setup(SoundPlayer soundPlayer)
        {
            this.soundPlayer = soundPlayer;
        }
        
        private void InitializeCharacters()
        {
            // Each animation is cloned with Instantiate, so the serialized SkeletonGroup fields
            // stay untouched and only the clones are hidden, reparented and shown. The names are
            // stored as plain text and written straight to the label by SetCharacterName.
            characters = new Dictionary<Category, CharacterWonData>
            {
                {Category.History,
                    new CharacterWonData("HECTOR",
                        historyColor,
                        Instantiate(history))
                },
                {
                    Category.Geography,
                    new CharacterWonData("TITO",
                        geographyColor,
                        Instantiate(geography))
                },
                {
                    Category.Arts,
                    new CharacterWonData("TINA",
                        artsColor,
                        Instantiate(arts))
                },
                {
                    Category.Sports,
                    new CharacterWonData("BONZO",
                        sportsColor,
                        Instantiate(sports))
                },
                {
                    Category.Entertainment,
                    new CharacterWonData("POP",
                        entertainmentColor,
                        Instantiate(entertainment))
                },
                {
                    Category.Science,
                    new CharacterWonData("AL",
                        scienceColor,
                        Instantiate(science))
                }
            };
        }

        private void InitializeAnimations()
        {
            GetAnimations().ForEach(characterAnimation =>
            {
                HideAnimation(characterAnimation.gameObject);
                SetAnimationParent(characterAnimation.gameObject);
            });
        }
        
        public void Hide()
        {
            SetActive(false);
        }
        
        public Type GetViewType()
        {
            return typeof(CharacterWonModal);
        }

        public void SetScreenTitle(Category category)
        {
            // The category key is wrapped in {# and } before being passed to RefreshByPosition,
            // whereas CategoryModal passes the bare key to RefreshByPositionWithKey.
            var translationCategoryKey = "{#" + CategoryKeys.GetKey(category) + "}";
            screenTitle.RefreshByPosition(translationCategoryKey);
        }

        public void SetCharacterName(Category category)
        {
            characterName.text = characters[category].characterName;
        }

        public void SetBorderColor(Category category)
        {
            borderImage.color = characters[category].color;
        }

        public void ShowCharacter(Category character)
        {
            // Every animation is hidden first so only one is visible; Reset is called on the
            // chosen one before it is enabled.
            HideAllCharacters();
            characters[character].animation.Reset();
            characters[character].animation.gameObject.SetActive(true);
        }

        public void PlaySound()
        {
            // Requires Setup to have supplied the sound player beforehand.
            soundPlayer.Play(showSound);
        }

        /// <summary>
        /// The three box methods each leave exactly one box active and preset selectedChoice:
        /// NotOffered for the continue and won-crowns boxes, Skipped for the duplicate-crowns box.
        /// That preset is what a plain proceed click reports.
        /// </summary>
        public void ShowContinueBox()
        {
            selectedChoice = VideoRewardChoice.NotOffered;
            continueBox.SetActive(true);
            crownsBox.SetActive(false);
            duplicateCrownsBox.SetActive(false);
        }
        
        public void ShowWonCrownsBox()
        {
            selectedChoice = VideoRewardChoice.NotOffered;
            continueBox.SetActive(false);
            crownsBox.SetActive(true);
            duplicateCrownsBox.SetActive(false);
        }

        public void ShowDuplicateCrownsBox()
        {
            selectedChoice = VideoRewardChoice.Skipped;
            continueBox.SetActive(false);
            crownsBox.SetActive(false);
            duplicateCrownsBox.SetActive(true);
        }
        
        private void SetActive(bool active)
        {
            gameObject.SetActive(active);
        }
        
        private void SetAnimationParent(GameObject characterAnimation)
        {
            characterAnimation.transform.SetParent(characterHolder.transform, false);
        }
        
        private void ListenOnProceed()
        {
            proceedButtons.ForEach(button =>
            {
                button.onClick.AddListener(Close);
            });
            
            // The callbacks handed to OnWatchVideo record Viewed on success or Canceled otherwise
            // before closing, so the reported choice reflects the video result instead of the box
            // preset.
            watchVideoButton.onClick.AddListener(() =>
            {
                OnWatchVideo(() =>
                    {
                        CloseWith(VideoRewardChoice.Viewed);
                    }, 
                    () =>
                    {
                        CloseWith(VideoRewardChoice.Canceled);
                    });
            });
        }

        private void CloseWith(VideoRewardChoice choice)
        {
            selectedChoice = choice;
            Close();
        }
        
        /// <summary>
        /// The choice is read when the handler's close observable emits, not when Close is called,
        /// so whatever selectedChoice holds at that moment is sent. Each emission sends one value
        /// to onClose; the subject is never completed here.
        /// </summary>
        private void Close()
        {
            popupDisplayHandler.Close("close")
                .Subscribe(_ =>
                {
                    onClose.OnNext(selectedChoice);
                });
        }
        
        private void HideAllCharacters()
        {
            GetAnimations().ForEach(animation =>
            {
                HideAnimation(animation.gameObject);
            });
        }
        
        private List<SkeletonGroup> GetAnimations()
        {
            // Reads from the dictionary, so it returns the clones made in InitializeCharacters and
            // can only be used after that has run.
            return characters.Values
                .Select(characterWonData => characterWonData.animation)
                .ToList();
        }
        
        private static void HideAnimation(GameObject animation)
        {
            animation.SetActive(false);
        }
        
        public void OnBack()
        {
            // First throws if proceedButtons is empty; back navigation reuses the first proceed
            // button and so ends in the same Close path.
            proceedButtons.First().SimulateClick();
        }

        /// <summary>
        /// Observable.ReturnUnit emits one Unit and completes right away, so callers continue
        /// without waiting for the modal to close; the close result arrives through the subject
        /// given to Prepare.
        /// </summary>
        public IObservable<Unit> Show(ViewBundle<CharacterWonModal> viewBundle)
        {
            this.viewBundle = viewBundle;
            SetActive(true);
            return Observable.ReturnUnit();
        }

        public void Prepare(Category category, Subject<VideoRewardChoice> onCloseSubject)
        {
            onClose = onCloseSubject;
            // Raised after the subject is stored, so a handler that reacts synchronously already
            // has onClose in place.
            OnViewOpened(category);
        }
    }
}
