/*
 * Unity view for the progress widget. On Awake it registers itself with the presenter provider,
 * fetches small and large image providers, and wires the character buttons and the main character
 * button to its events. An update is a round trip: PerformUpdate raises OnUpdateRequested and
 * returns a subject that FinishUpdate fills and completes. Other methods set the stage's button
 * textures, the main character, the titles and the bar, which forwards to ProgressBar. The display
 * switches between a loader and an animated panel, and the panel's animator is switched off when
 * its state machine exits.
 */
using System;
using Garvotor.Sylania.Progress.Infrastructure;
using Garvotor.Sylania.Progress.Infrastructure.Provider;
using Garvotor.Sylania.Progress.Presentation.Widget;
using Garvotor.Sylania.Utils;
using Garvotor.UnityTranslationClient;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.Progress.UnityDelivery.Widget
{
    public class UnityProgressWidget : MonoBehaviour, ProgressWidgetView, ProgressWidget
    {
        private const int CharactersPerStage = 6;

        /// <summary>
        /// Events start with empty handlers, so they can be raised with no subscribers and need no
        /// null check.
        /// </summary>
        public event Action<Subscription<Unit>> OnUpdateRequested = _ => { };
        public event Action<int, bool, bool> OnButtonSelected = (_, __, ___) => { };
        public event Action OnMainCharacterClick = () => { };
        public event Action OnHide = () => { };
        public event Action<int> OnLevelUpdate = _ => { };
        
        [SerializeField] private Button mainCharacterButton;
        [SerializeField] private RawImage mainCharacterImage;
        [SerializeField] private Animator mainCharacterAnimator;
        [SerializeField] private Material mainCharacterDisabledMaterial;
        [SerializeField] private ParameterizedLocalizedTextMeshPro collectionName;
        [SerializeField] private ParameterizedLocalizedTextMeshPro characterName;
        [SerializeField] private CharacterButtonGroup buttons;
        [SerializeField] private ProgressBar progressBar;
        [SerializeField] private ParameterizedLocalizedTextMeshPro progressBarTitle;
        [SerializeField] private GameObject tutorialSpotlight;
        [SerializeField] private GameObject loader;
        [SerializeField] private Animator displayAnimator;

        private IProgressTexture imageProgressTexture;
        private ImageProvider  smallImagesProvider;
        private ImageProvider largeImagesProvider;
        private ISubject<Result>  updateResult;
        private bool isFinished;

        private void Awake()
        {
            ProgressPresenterProvider.ProvideProgressWidgetPresenter(this);
            // Small textures feed the stage buttons; large textures feed the main character image.
            smallImagesProvider = ProgressConfigurationProvider.ProvideImageProviderForWidget();
            largeImagesProvider = ProgressConfigurationProvider.ProvideImageProviderForScreen();

            buttons.Init();
            // Forwards the index together with whether that button is enabled, read at the moment
            // of selection.
            buttons.OnSelected += (index, skipAnim) => OnButtonSelected(index, buttons.GetItem(index).IsEnabled(), skipAnim);
            mainCharacterButton.onClick.AddListener(() => OnMainCharacterClick());
        }

        public IObservable<Result> PerformUpdate(Subscription<Unit> inventorySubscription)
        {
            // The event is raised before the new subject exists. FinishUpdate must therefore be
            // called only after this returns, or it acts on the previous subject, or on null
            // before the first update.
            OnUpdateRequested.Invoke(inventorySubscription);
            updateResult = new Subject<Result>();
            return updateResult;
        }

        public void FinishUpdate(Result result)
        {
            // Emits one result and completes. Each PerformUpdate creates a fresh subject, so each
            // needs its own FinishUpdate.
            updateResult.OnNext(result);
            updateResult.OnCompleted();
        }

        public void ShowInProgress()
        {
            isFinished = false;
            UpdateProgressBarTitle();
            progressBar.Show();
        }

        public void ShowFinished()
        {
            isFinished = true;
            UpdateProgressBarTitle();
            progressBar.Hide();
        }

        private void UpdateProgressBarTitle()
        {
            // The finished state takes priority. Otherwise the key depends on whether every
            // character button is enabled.
            if (isFinished)
            {
                progressBarTitle.RefreshByPositionWithKey("TID_coming_soon_title");
            }
            else if (buttons.AreAllButtonsEnabled())
            {
                progressBarTitle.RefreshByPositionWithKey("TID_dashboard_collection");
            }
            else
            {
                progressBarTitle.RefreshByPositionWithKey("TID_dashboard_trivi");
            }
        }

        public void SetStage(int stageNumber, int firstLevel)
        {
            SetCharactersForStage(firstLevel);
            SetCollectionTitle(stageNumber);
        }

        public void SelectButton(int buttonIndex, bool skipCharacterAnimation = false)
        {
            buttons.SelectButton(buttonIndex, skipCharacterAnimation);
        }

        public void SetMainCharacter(int stageNumber, int level, int levelIndex, bool enable, bool skipAnimation)
        {
            // Drops the previous texture's view reference before replacing it.
            if (imageProgressTexture != null) imageProgressTexture.FreeImage();
            imageProgressTexture = largeImagesProvider.GetBigTexture(level);
            imageProgressTexture.SetImage(new VoidProgressImageView(mainCharacterImage));

            // A null material makes the image use the default UI material. A disabled character
            // gets the dedicated material instead.
            mainCharacterImage.material = enable ? null : mainCharacterDisabledMaterial;
            // Both numbers are zero-padded to two digits, e.g. stage 3 and index 7 give
            // TID_collection_03_character_07_name.
            characterName.RefreshByPositionWithKey(
                string.Format("TID_collection_{0:D2}_character_{1:D2}_name",stageNumber,levelIndex));

            if (!skipAnimation)
            {
                // Rebind resets the animator so the trigger plays the animation from its start.
                mainCharacterAnimator.Rebind();
                mainCharacterAnimator.SetTrigger("trigger");
            }
        }

        public void EnableCharacters(int charactersEnabled)
        {
            buttons.SetNumberOfEnabledButtons(charactersEnabled);
            // The title depends on whether all buttons are enabled, so it is refreshed after the
            // count changes.
            UpdateProgressBarTitle();
        }

        private void SetCharactersForStage(int firstLevel)
        {
            // The button group must hold at least CharactersPerStage items. E.g. firstLevel 13
            // gives buttons 0–5 the levels 13 to 18.
            for (var buttonIndex = 0; buttonIndex < CharactersPerStage; buttonIndex++)
            {
                var characterButton = buttons.GetItem(buttonIndex);
                var characterLevel = firstLevel + buttonIndex;
                characterButton.SetTexture(smallImagesProvider.GetSmallTexture(characterLevel));
            }
        }

        private void SetCollectionTitle(int stageNumber)
        {
            collectionName.RefreshByPositionWithKey(
                string.Format("TID_collection_{0:D2}_name", stageNumber));
        }

        public IObservable<Unit> SetBarProgress(int actual, int max, bool animated)
        {
            return progressBar.SetBarProgress(actual, max, animated);
        }

        public IObservable<Unit> AnimateCrown()
        {
            return progressBar.AnimateCrown();
        }

        public GameObject GetTutorialSpotlight()
        {
            return tutorialSpotlight;
        }

        public void UpdatePlayerLevel(int currentLevel)
        {
            OnLevelUpdate(currentLevel);
        }

        public void ShowLoading()
        {
            // The loader and the animated panel are shown one at a time; TriggerAnimation switches
            // back to the panel.
            displayAnimator.gameObject.SetActive(false);
            loader.SetActive(true);
        }
        
        public void Open()
        {
            
            TriggerAnimation("open");
            
        }

        public void ShowIdle()
        {
            TriggerAnimation("idle");
        }

        private void TriggerAnimation(string trigger)
        {
            loader.SetActive(false);
            displayAnimator.gameObject.SetActive(true);
            // Re-enabled on every call because an earlier state machine exit may have disabled it.
            displayAnimator.enabled = true; 
            // Each call adds a subscription that disables the animator once its state machine
            // exits.
            displayAnimator.GetBehaviour<ObservableStateMachineTrigger>()
                .OnStateMachineExitAsObservable()
                .Do(_ => DisableAnimator())
                .Subscribe();
            displayAnimator.SetTrigger(trigger);
        }

        private void DisableAnimator()
        {
            displayAnimator.enabled = false;
        }

        private void OnDisable()
        {
            // Releases the image view reference and tells listeners the widget was hidden.
            if (imageProgressTexture != null) imageProgressTexture.FreeImage();
            OnHide();
        }
    }
}
