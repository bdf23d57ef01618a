/*
 * Drives the classic-mode board screen: it turns a game state and the current step into view
 * updates, crown-bar animations, roulette spins and navigation to the category, character-won and
 * character-selection screens. The public Present/Resume methods mostly go through PrepareAndShow,
 * which records gameId and language and draws the board, and PrepareStep, which picks the roulette
 * slot to land on and stores the matching follow-up action in presentNext. A spin gesture from the
 * roulette widget calls SpinRoulette, which animates to that slot and runs presentNext when the
 * spin completes. The roulette widget presenter only arrives through the view's
 * OnRouletteWidgetUpdated event, so it must have fired before any method that touches
 * rouletteWidgetPresenter. Subscriptions added to the shared disposer are cancelled together in
 * Hide.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvotor.Sylania.Ads.Core.Services;
using Garvotor.Sylania.Authentication.Core;
using Garvotor.Sylania.ClassicMode.Core.Actions;
using Garvotor.Sylania.ClassicMode.Core.Actions.Messages;
using Garvotor.Sylania.ClassicMode.Core.Domain;
using Garvotor.Sylania.ClassicMode.Presentation.Navigation;
using Garvotor.Sylania.ClassicMode.Presentation.Widget.CrownsCounter;
using Garvotor.Sylania.ClassicMode.Shared;
using Garvotor.Sylania.ClassicMode.UnityDelivery.Modals;
using Garvotor.Sylania.Friends.Core.Actions;
using Garvotor.Sylania.Loader.Presentation;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.Minishop.Presentation;
using Garvotor.Sylania.PowerUps.Core.Domain.Services;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Domain;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Sylania.Shared.Presentation.Widgets;
using Garvotor.Sylania.Shared.UnityDelivery.Widgets.Roulette.Infrastructure;
using Garvotor.Sylania.Shared.UnityDelivery.Widgets.Roulette.Model;
using roulette.Assets.Package.Scripts.Garvotor.Sylania.Roulettes.Core.Domain.Actions;
using Garvotor.Sylania.Tutorial.Domain;
using Garvotor.Sylania.Tutorial.Presentation.Events;
using Garvotor.Sylania.VideoReward.Core.Presentation;
using Garvotor.Utilities.Rx;
using Functional;
using Functional.Maybe;
using UniRx;
using UnityEngine;
using GetActiveRoulette = roulette.Assets.Package.Scripts.Garvotor.Sylania.Roulettes.Core.Domain.Actions.GetActiveRoulette;
using GetNextRoulette = roulette.Assets.Package.Scripts.Garvotor.Sylania.Roulettes.Core.Domain.Actions.GetNextRoulette;
using MarkActiveRoulette = roulette.Assets.Package.Scripts.Garvotor.Sylania.Roulettes.Core.Domain.Actions.MarkActiveRoulette;
using Roulette = roulette.Assets.Package.Scripts.Garvotor.Sylania.Roulettes.Core.Domain.Roulette;
using RouletteWidgetPresenter = Garvotor.Sylania.Shared.UnityDelivery.Widgets.Roulette.Presentation.RouletteWidgetPresenter;

namespace Garvotor.Sylania.ClassicMode.Presentation
{
    public class BoardPresenter
    {
        /// <summary>
        /// Number of crown charges that fills the bar; compared with GameState.MyCharges to decide
        /// whether the roulette is activated and whether a crown step skips straight to character
        /// selection.
        /// </summary>
        private const int FullBarCharge = 3;

        private readonly BoardView view;
        private readonly CrownLimitPolicy crownLimitPolicy;
        /// <summary>
        /// Subscriptions added here are all disposed at once by Hide.
        /// </summary>
        private readonly Disposer subscriptions = Disposer.Create();
        private readonly LazyInit<CategoryModal> categoryModal;
        private readonly PlayerDetails playerDetails;
        private readonly BoardModal boardModal;
        private readonly ClassicModeNavigator navigator;
        private readonly TutorialEventPublisher tutorialEventPublisher;
        private readonly Metrics metrics;
        private readonly RouletteSlotsConfiguration rouletteSlotsConfiguration;
        private readonly LoadImageService loadImageService;
        private readonly RewardedVideoService rewardedVideoService;
        private readonly ClassicModeFeatureChecker featureChecker;
        private readonly GetActiveRoulette getActiveRoulette;
        private readonly GetNextRoulette getNextRoulette;
        private readonly MarkActiveRoulette markActiveRoulette;
        private readonly GetRoulettes getRoulettes;
        private readonly TutorialService tutorialService;
        private readonly GameCreationWidgetPresenter gameCreationWidgetPresenter;
        private readonly GameSettingsWidgetPresenter gameSettingsWidgetPresenter;
        private readonly CrownsCounterPresenter crownsCounterPresenter;
        private readonly ClassicModeRoulettesCollectionGateway roulettesCollectionGateway;
        private readonly Func<long, IObservable<Unit>> resignGame;
        private readonly Func<long, IObservable<Unit>> resignTurn;
        private readonly Action<long> startStep;
        private readonly Action loadInterstitial;
        private readonly Func<GameState, IObservable<Unit>> autoAddFriendsOnPlay;
        private readonly Func<bool> hasGameInProgress;
        private readonly MinishopWidgetPresenter minishopPresenter;

        /// <summary>
        /// Set by PrepareCrownStep and read when the player picks a character; entries are
        /// overwritten when their images finish loading.
        /// </summary>
        private Dictionary<Category, QuestionGroup> questionsPerRemainingCharacter = new Dictionary<Category, QuestionGroup>();
        /// <summary>
        /// Set by PrepareNormalStep, then replaced by the image-loaded group once
        /// LoadImageIfNecessary emits; PresentCategory reads whichever value is current.
        /// </summary>
        private QuestionGroup questionGroup;
        private long gameId;
        /// <summary>
        /// slotToLandOn and presentNext are written together by PrepareStep and consumed together
        /// by SpinRoulette.
        /// </summary>
        private RouletteSlot slotToLandOn;
        private Action presentNext;
        /// <summary>
        /// Null until the view raises OnRouletteWidgetUpdated.
        /// </summary>
        private RouletteWidgetPresenter rouletteWidgetPresenter;
        private string language;

        /// <summary>
        /// Leaves every dependency unset; being protected, only a subclass can call it.
        /// </summary>
        protected BoardPresenter() { }

        public BoardPresenter(
            StartStep startStepAction,
            ResignGame resignGameAction,
            ResignTurn resignTurnAction,
            AutoAddFriendsOnPlay autoAddFriendsOnPlayAction,
            HasGameInProgress hasGameInProgressAction,
            CrownLimitPolicy crownLimitPolicy,
            BoardView view,
            LoaderView loader,
            PlayerDetails playerDetails,
            BoardModal boardModal,
            LazyInit<CategoryModal> categoryModal,
            MinishopWidgetPresenterFactory minishopPresenterFactory,
            InterstitialService interstitials,
            ClassicModeNavigator navigator,
            TutorialEventPublisher tutorialEventPublisher,
            Metrics metrics,
            RouletteFactory rouletteFactory,
            LoadImageService loadImageService,
            RewardedVideoService rewardedVideoService,
            ClassicModeFeatureChecker featureChecker,
            TutorialService tutorialService,
            GameCreationWidgetPresenter gameCreationWidgetPresenter,
            GameSettingsWidgetPresenter gameSettingsWidgetPresenter,
            CrownsCounterPresenter crownsCounterPresenter,
            ClassicModeRoulettesCollectionGateway roulettesCollectionGateway)
        {
            // Each resign call shows the loader for as long as the action's observable runs.
            resignGame = gameId => Loader.Presentation.Loader.ShowLoading(resignGameAction.Execute(gameId), loader);
            resignTurn = gameId => Loader.Presentation.Loader.ShowLoading(resignTurnAction.Execute(gameId), loader);            
            // The injected action objects are kept only as delegates to their Request or Execute
            // methods.
            loadInterstitial = interstitials.Request;
            startStep = startStepAction.Execute;
            autoAddFriendsOnPlay = autoAddFriendsOnPlayAction.Execute;
            hasGameInProgress = hasGameInProgressAction.Execute;

            // Built once and shared by the roulette configuration and by the slot lookups in
            // PrepareNormalStep and PrepareCrownStep.
            rouletteSlotsConfiguration = rouletteFactory.CreateCategoryCollection();
            this.crownLimitPolicy = crownLimitPolicy;
            this.view = view;
            this.playerDetails = playerDetails;
            this.boardModal = boardModal;
            this.categoryModal = categoryModal;
            this.navigator = navigator;
            this.tutorialEventPublisher = tutorialEventPublisher;
            this.metrics = metrics;
            this.loadImageService = loadImageService;
            this.rewardedVideoService = rewardedVideoService;
            this.featureChecker = featureChecker;
            this.tutorialService = tutorialService;

            this.gameCreationWidgetPresenter = gameCreationWidgetPresenter;
            this.gameSettingsWidgetPresenter = gameSettingsWidgetPresenter;
            this.crownsCounterPresenter = crownsCounterPresenter;
            this.roulettesCollectionGateway = roulettesCollectionGateway;

            view.OnGoBackRequested += GoBack;            
            view.OnResignRequested += ConfirmResign;
            view.OnRouletteWidgetUpdated += OnRouletteWidgetUpdated;

            gameCreationWidgetPresenter.OnNewGameCreated += StartNewGame;
            this.gameSettingsWidgetPresenter.OnRules += ShowRules;

            // The minishop presenter is bound to the minishop widget held by the category modal.
            minishopPresenter = minishopPresenterFactory.Create(categoryModal.Get().GetMinishopWidget());

            view.OnBoardScreenCreated += OnBoardScreenCreated;
            view.OnChangeRouletteClicked += OnChangeRouletteClicked;
        }

        /// <summary>
        /// Configures the newly created roulette widget with the shared slots, rotatable only if
        /// the presenter reports spinning enabled, routes every spin gesture to SpinRoulette with
        /// its direction, and keeps the presenter for later calls.
        /// </summary>
        private void OnRouletteWidgetUpdated(RouletteWidgetPresenter presenter)
        {
            var configuration = new RouletteConfiguration.Builder()
                .Slots(rouletteSlotsConfiguration)
                .Rotable(presenter.IsSpinEnabled)
                .Build();
            presenter.SetupRotation(configuration);
            presenter.OnSpinGesture().Do(SpinRoulette).Subscribe();
            rouletteWidgetPresenter = presenter;
        }

        private void OnBoardScreenCreated()
        {
            // With customization off the default roulette is drawn and no lookup is made.
            if (!featureChecker.IsRouletteCustomizationEnabled())
            {
                view.CreateRoulette(Roulette.CreateDefault());
                return;
            }
            
            // Otherwise the player's stored active roulette is fetched and drawn when it arrives.
            roulettesCollectionGateway
                .GetActiveRouletteFor(playerDetails.GetId().Value)
                .Subscribe(roulette => view.CreateRoulette(roulette))
                .AddTo(subscriptions);
        }

        /// <summary>
        /// Fetches the next roulette for the player, marks it active, and draws the roulette
        /// returned by the mark call, so the view only changes after the change is stored.
        /// </summary>
        private void OnChangeRouletteClicked()
        {
            var userId = playerDetails.GetId().Value;
            roulettesCollectionGateway.GetNextRouletteFor(userId)
                .SelectMany(roulette => roulettesCollectionGateway.MarkActiveRouletteFor(userId, roulette.Id))
                .Subscribe(roulette => { view.CreateRoulette(roulette); })
                .AddTo(subscriptions);
        }

        private void ShowRules()
        {
            view.OpenRulesModal();
        }

        private CategoryModal GetCategoryModal() => categoryModal.Get();

        /// <summary>
        /// Locks back, resign, roulette-change and spin buttons for the duration of the spin, then
        /// spins to slotToLandOn and runs presentNext on completion; PrepareStep must have run
        /// first or both fields are unset. The roulette-change button is re-enabled by the next
        /// PrepareAndShow.
        /// </summary>
        public virtual void SpinRoulette(SpinDirection spinDirection) {
            view.SetBackButtonEnabled(false);
            view.SetResignButtonEnabled(false);
            view.SetCustomizableRouletteButtonInteractable(false);
            rouletteWidgetPresenter.SetSpinButtonEnabled(false);
            var subscription = rouletteWidgetPresenter.SpinTo(slotToLandOn, spinDirection).SubscribeToCompletion(presentNext);
            subscriptions.Add(subscription);
        }

        public virtual void PresentGameCreation() {
            gameCreationWidgetPresenter.Present();
            gameSettingsWidgetPresenter.Present();

            // The roulette is activated and the tutorial event published only after the
            // game-creation screen has been shown.
            view.ShowGameCreation()
                .Do(_ => rouletteWidgetPresenter.SetRouletteActive(true))
                .SelectMany(_ => PublishTutorialEvent(new ClassicGameCreationEvent()))
                .Subscribe()
                .AddTo(subscriptions);
        }

        private IObservable<bool> PublishTutorialEvent(TutorialEvent @event) {
            return tutorialEventPublisher.DoPublish(@event);
        }

        /// <summary>
        /// Raised by the game-creation widget; back and spin stay disabled while the initial
        /// animation plays, then are re-enabled, the creation widget is hidden and the board
        /// tutorial event is published.
        /// </summary>
        private void StartNewGame(GameState gameState, Step step) {
            PresentInMyTurn(gameState, step);
            ForceUpdateCrowns();
            DisableInteraction();
            view.PlayInitialAnimation().DoOnCompleted(EnableInteraction).DoOnCompleted(HideGameCreationWidget).SelectMany(_ => PublishTutorialEvent(new ShowBoardEvent())).Subscribe()
                .AddTo(subscriptions);
        }

        /// <summary>
        /// No PrepareStep here, so slotToLandOn and presentNext keep their previous values and the
        /// roulette is not activated.
        /// </summary>
        public virtual void PresentInOpponentTurn(GameState gameState) {
            PrepareAndShow(gameState);
            SetCrownCharges(gameState);
            ForceUpdateCrowns();
            HideGameCreationWidget();
            HideSettings();

            view.PlayResumeAnimation().Subscribe();
        }

        public virtual void ResumeInMyTurn(GameState gameState, Step step) {
            PresentInMyTurn(gameState, step);
            ForceUpdateCrowns();
            HideGameCreationWidget();
            // Once the resume animation ends, a full bar on a crown step goes straight to
            // character selection.
            view.PlayResumeAnimation().Subscribe(_ => PrepareCrownIfFull(gameState.MyCharges, step)).AddTo(subscriptions);
        }

        private void PresentInMyTurn(GameState gameState, Step step) {
            PrepareAndShow(gameState);
            SetCrownCharges(gameState);
            PrepareStep(step);
            HideSettings();

            // With a full bar (3 charges) the roulette stays inactive because the crown step is
            // reached without spinning.
            if (gameState.MyCharges < FullBarCharge) {
                rouletteWidgetPresenter.SetRouletteActive(true);
            }
        }

        private void ForceUpdateCrowns()
        {
            crownsCounterPresenter.Present(true).Subscribe();
        }

        /// <summary>
        /// Animates the bar from the previous charge to the new one, e.g. MyCharges 2 shows 1 then
        /// 2, publishing a tutorial event for each; interaction is disabled when the sequence is
        /// subscribed if the bar fills or a tutorial step applies, re-enabled on completion, and a
        /// full bar then opens character selection.
        /// </summary>
        public virtual void PresentAfterGuessingRight(GameState gameState, Step step) {
            PresentInMyTurn(gameState, step);            
            crownsCounterPresenter.Present(false).Subscribe();

            var charges = gameState.MyCharges;
            SetCurrentCrownCharge(charges - 1)
                .SelectMany(_ => SetCurrentCrownCharge(charges))
                .DoOnSubscribe(() =>
                {
                    if (ShouldDisableInteraction(charges))
                    {
                        DisableInteraction();
                    }
                })
                .DoOnCompleted(EnableInteraction)
                .SubscribeToCompletion(() => PrepareCrownIfFull(charges, step))
                .AddTo(subscriptions);
        }

        private void SetCrownCharges(GameState gameState)
        {
            view.SetCrownState(gameState.MyCharges.ToCrownState()).Subscribe().AddTo(subscriptions);
        }

        /// <summary>
        /// True for a full bar (charges 3) or when the tutorial for this charge count will be
        /// shown.
        /// </summary>
        private bool ShouldDisableInteraction(int charges)
        {
            return charges == FullBarCharge || ShouldShowTutorial(charges);
        }

        private bool ShouldShowTutorial(int charges)
        {
            var tutorialEvent = new WinCrownChargeEvent(charges);
            // All three must hold: the event wants to run, its step is still available, and the
            // tutorial is enabled.
            return tutorialEvent.ShouldExecute() && tutorialService.StepAvailable(tutorialEvent.Step) && tutorialService.TutorialEnabled();
        }

        private void PrepareCrownIfFull(int charge, Step step) {
            // Only crown steps react; a normal step with 3 charges does nothing here.
            if (charge == FullBarCharge) {
                step.IfCrown(ReadyToPlayForCharacter);
            }
        }

        /// <summary>
        /// gameId and language are set before PrepareStep because startStep reads gameId, and
        /// PrepareAndShow inside PresentCharacterUnlock runs later.
        /// </summary>
        public virtual void PresentAfterWinningACharacter(GameState gameState, Step step, Category category) {
            gameId = gameState.Id;
            language = gameState.Language;
            PrepareStep(step);
            crownsCounterPresenter.Present(false).Subscribe();

            PresentCharacterUnlock(gameState, category)
                .Do(_ => rouletteWidgetPresenter.SetRouletteActive(true))
                .Do(_ => HideSettings())
                .SelectMany(_ => PublishTutorialEvent(new WinCharacterEvent()))
                .Do(_ => crownLimitPolicy.IfLimitHasBeenReached(() => view.ShowLimitReachedPopup(() => { })))
                .Subscribe()
                .AddTo(subscriptions);
        }

        /// <summary>
        /// After the win sequence the third-character alert is shown and its close leads to
        /// CheckCrownLimitAndExit, which always ends in Exit.
        /// </summary>
        public virtual void PresentThirdCharacterAlert(GameState gameState, Category category) {
            PresentCharacterUnlock(gameState, category)
                .Do(_ => boardModal.ShowThirdCharacterAlert(CheckCrownLimitAndExit))
                .Subscribe()
                .AddTo(subscriptions);
        }

        private IObservable<Unit> PresentCharacterUnlock(GameState gameState, Category category) {
            // Removes the won category from the caller's GameState, so the board is drawn without
            // it until the sequence ends with view.UnlockCharacter(category).
            gameState.MyCharacters.Remove(category);
            PrepareAndShow(gameState);
            return ShowCharacterWinSequence(category);
        }

        private void PrepareAndShow(GameState gameState)
        {
            // The roulette-change button visibility is decided asynchronously from the player's
            // roulette list.
            roulettesCollectionGateway.GetRoulettesFor(playerDetails.GetId().Value)
                .Subscribe(EnabledOrDisableCustomizableRouletteButton);
            gameId = gameState.Id;
            language = gameState.Language;
            autoAddFriendsOnPlay(gameState).Subscribe();
            loadInterstitial();
            // Falls back to a default profile when none is present.
            view.Show(playerDetails.GetProfile().OrElseDefault(), gameState, gameState.OpponentDetails.Assigned);
            view.SetCustomizableRouletteButtonInteractable(true);
        }

        private void EnabledOrDisableCustomizableRouletteButton(List<Roulette> roulettes)
        {
            // Shown only with customization enabled and more than one roulette, e.g. a single
            // roulette leaves nothing to switch to and hides the button.
            var showCustomizableRouletteButton =
                featureChecker.IsRouletteCustomizationEnabled() && roulettes.Count > 1;
            view.ToggleCustomizableRouletteButton(showCustomizableRouletteButton);
        }

        /// <summary>
        /// Fills the bar, waits for the character-won modal's video choice, sends metrics, pairs
        /// the choice with the crown counter's Synchronize result to pick the empty-bar state,
        /// applies it, refreshes the counter and finally unlocks the character.
        /// </summary>
        private IObservable<Unit> ShowCharacterWinSequence(Category category) {
            return
                SetCurrentCrownCharge(FullBarCharge)
                .SelectMany(_ => OpenCharacterWonModal(category))
                .Do(choice => SendMetrics(choice, category))
                .SelectMany(_ => crownsCounterPresenter.Synchronize(), DecideCrownRewardState)
                .SelectMany(SetCrownEmpty)
                .SelectMany(_ => crownsCounterPresenter.Update())
                .Do(_ => view.UnlockCharacter(category))
                .AsUnitObservable();
        }

        private IObservable<VideoRewardChoice> OpenCharacterWonModal(Category category) {
            return navigator.NavigateToCharacterWonModal(category);
        }

        /// <summary>
        /// Viewed plus needToUpdate gives EmptyWinningTwoCrown, needToUpdate alone gives
        /// EmptyWinningOneCrown, and no update gives plain Empty.
        /// </summary>
        private static CrownBarState DecideCrownRewardState(VideoRewardChoice duplicate, bool needToUpdate) {
            if (needToUpdate && duplicate == VideoRewardChoice.Viewed)
            {
                return CrownBarState.EmptyWinningTwoCrown;
            }
            if (needToUpdate)
            {
                return CrownBarState.EmptyWinningOneCrown;
            }

            return CrownBarState.Empty;
        }

        private void SendMetrics(VideoRewardChoice state, Category category) {            
            // A blocked crown limit reports 0 rewarded charges, otherwise 1.
            var isLimitReached = crownLimitPolicy.GetStatus() == Status.Blocked;
            var rewardedCrownCharges = isLimitReached ? 0 : 1;
            metrics.WinCharacter(category, rewardedCrownCharges, isLimitReached, state);
        }

        /// <summary>
        /// Starts the step for the current gameId, so callers set gameId first, then prepares the
        /// normal or crown branch as the step dictates.
        /// </summary>
        private void PrepareStep(Step step) {
            startStep(gameId);

            step.IfNormal(PrepareNormalStep)
                .IfCrown(PrepareCrownStep);
        }

        private void PrepareNormalStep(QuestionGroup questions) {
            questionGroup = questions;
            LoadImageIfNecessary(questions);
            // The slot is looked up by the category's ToString text, which must match a slot name
            // in the shared configuration.
            slotToLandOn = rouletteSlotsConfiguration.GetByName(questionGroup.DefaultQuestion.Category.ToString());
            presentNext = PresentCategory;
        }

        private void PrepareCrownStep(Dictionary<Category, QuestionGroup> questionsPerRemainingCharacter) {
            this.questionsPerRemainingCharacter = questionsPerRemainingCharacter;
            LoadImagesIfNecessary(questionsPerRemainingCharacter);
            // Crown steps always land on the slot named "Crown" and lead to character selection.
            slotToLandOn = rouletteSlotsConfiguration.GetByName("Crown");
            PrepareVideoReward();
            presentNext = PresentCharacterSelection;
        }

        private void PrepareVideoReward() {
            if (featureChecker.IsWinCharacterVideoRewardEnabled()) {                
                // The rewarded video is requested under this key only while the win-character
                // video reward feature is enabled.
                rewardedVideoService.Request("classic-duplicate-reward");                
            }
        }

        private void LoadImageIfNecessary(QuestionGroup questions) {
            loadImageService.LoadQuestionGroupImages(questions)
                .Subscribe(group => { questionGroup = group; })
                .AddTo(subscriptions);
        }

        private void LoadImagesIfNecessary(Dictionary<Category, QuestionGroup> questionsPerRemainingCharacter)
        {
            // Only groups whose default question is image-type are reloaded; each loaded group is
            // written back into the dictionary as it arrives.
            questionsPerRemainingCharacter
                .ToObservable()
                .Where(DefaultQuestionIsImageType)
                .SelectMany(pair => CreateQuestionGroupWithImageLoaded(pair))
                .Subscribe(AddNewQuestionGroupForCategoryWithImageLoaded)
                .AddTo(subscriptions);
        }

        /// <summary>
        /// The key comes from the loaded group's default question category; the field refers to the
        /// dictionary passed in by the step, so this write updates that dictionary too.
        /// </summary>
        private void AddNewQuestionGroupForCategoryWithImageLoaded(QuestionGroup questionGroup)
        {
            questionsPerRemainingCharacter[questionGroup.DefaultQuestion.Category] = questionGroup;
        }

        private IObservable<QuestionGroup> CreateQuestionGroupWithImageLoaded(KeyValuePair<Category, QuestionGroup> pair)
        {
            return loadImageService.LoadQuestionGroupImages(pair.Value);
        }

        private static bool DefaultQuestionIsImageType(KeyValuePair<Category, QuestionGroup> questionsByCategory)
        {
            return questionsByCategory.Value.DefaultQuestion.IsImageType();
        }

        /// <summary>
        /// Sets the bar to the given charge count, then publishes the tutorial event for that count
        /// once the animation completes.
        /// </summary>
        private IObservable<Unit> SetCurrentCrownCharge(int charges) {
            return view.SetCrownState(charges.ToCrownState())
                .SelectMany(_ => PublishTutorialEvent(new WinCrownChargeEvent(charges)))
                .AsUnitObservable();
        }

        /// <summary>
        /// Applies whatever bar state it is given, including the winning-crown variants chosen by
        /// DecideCrownRewardState.
        /// </summary>
        private IObservable<Unit> SetCrownEmpty(CrownBarState state)
        {
            return view.SetCrownState(state);
        }

        /// <summary>
        /// The confirmation callback reads gameId when confirmed, resigns that game behind the
        /// loader and exits on success.
        /// </summary>
        public void ConfirmResign() {
            boardModal.ShowResignGameConfirmation(() => resignGame(gameId).Subscribe(_ => Exit()));
        }

        /// <summary>
        /// Shows the category modal for the current group; a click hides it and navigates to the
        /// question in "NORMAL" mode with the stored gameId and language.
        /// </summary>
        private void PresentCategory() {
            CategoryModal theCategoryModal = GetCategoryModal();
            var subscription = theCategoryModal.Show(questionGroup.DefaultQuestion.Category)
                .Subscribe(_ => {
                    theCategoryModal.Hide();
                    navigator.OnCategoryModalClick(questionGroup, gameId, "NORMAL", language);
                });
            ToggleMinishop();
            subscriptions.Add(subscription);
        }

        /// <summary>
        /// Opens the power-ups minishop inside the category modal for the current category.
        /// </summary>
        private void ToggleMinishop() {
            GetCategoryModal().TogglePowerUpsMinishop(true);
            minishopPresenter.PresentForClassicMode(false, questionGroup.DefaultQuestion.Category);
        }

        /// <summary>
        /// With a game in progress the player is asked to resign the turn; otherwise the board is
        /// left straight away.
        /// </summary>
        public void GoBack() {
            if (hasGameInProgress()) {
                view.NavigateToResignTurn(ResignTurn, CancelResignTurn);
            } else {
                Exit();
            }
        }

        private void ResignTurn() {
            // The accepted-popup metric is sent only after the turn resignation succeeds, then the
            // board exits.
            IDisposable subscription = resignTurn(gameId).Do(_ => metrics.TurnResignPopup(true)).Subscribe(_ => Exit());
            subscriptions.Add(subscription);
        }

        private void CancelResignTurn() {
            metrics.TurnResignPopup(false);
        }

        /// <summary>
        /// Each limit outcome exits; a reached limit first shows its popup and exits when it
        /// closes.
        /// </summary>
        private void CheckCrownLimitAndExit() {
            crownLimitPolicy.IfLimitHasBeenReached(() => view.ShowLimitReachedPopup(Exit))
                .IfCanWinCrowns(Exit)
                .IfLimitIsActive(Exit);
        }

        private void Exit() {
            navigator.OnExit();
        }

        /// <summary>
        /// Plays the crown slot animation, fills the bar, publishes the all-charges tutorial event
        /// and then opens character selection with the current dictionary.
        /// </summary>
        private void PresentCharacterSelection() {
            view.PlayCrownSlotAnimation();
            IDisposable subscription = view.SetCrownState(CrownBarState.Full)
                .SelectMany(_ => PublishTutorialEvent(new WinAllCrownChargesEvent()))
                .Do(_ => ReadyToPlayForCharacter(questionsPerRemainingCharacter)).Subscribe();
            subscriptions.Add(subscription);
        }

        /// <summary>
        /// The popup lists the remaining categories; the picked one is looked up in this dictionary
        /// to start the character question with gameId and language.
        /// </summary>
        private void ReadyToPlayForCharacter(Dictionary<Category, QuestionGroup> questionsPerRemainingCharacter) {            
            var bundle = new CharacterSelectionBundle(questionsPerRemainingCharacter.Keys.ToList(),
                pickedCategory => {
                    navigator.OnPlayForCharacter(gameId, questionsPerRemainingCharacter[pickedCategory], language);
                });
            navigator.NavigateToCharacterSelectionPopup(bundle);
        }

        /// <summary>
        /// Hides every widget and modal, touching the category modal only if it has been created,
        /// and cancels all stored subscriptions; rouletteWidgetPresenter must already be set.
        /// </summary>
        public virtual void Hide() {
            HideGameCreationWidget();
            boardModal.Hide();
            rouletteWidgetPresenter.SetRouletteActive(false);
            if (categoryModal.IsInstantiated())
            {
                GetCategoryModal().Hide();
            }
            subscriptions.Dispose();
        }

        private void HideGameCreationWidget()
        {
            gameCreationWidgetPresenter.Hide();
        }

        /// <summary>
        /// Disables only back and spin; EnableInteraction restores exactly these two.
        /// </summary>
        private void DisableInteraction() {
            view.SetBackButtonEnabled(false);
            rouletteWidgetPresenter.SetSpinButtonEnabled(false);
        }

        private void EnableInteraction() {
            view.SetBackButtonEnabled(true);
            rouletteWidgetPresenter.SetSpinButtonEnabled(true);
        }

        private void HideSettings() {
            gameSettingsWidgetPresenter.HideSettings();
        }
    }
}
