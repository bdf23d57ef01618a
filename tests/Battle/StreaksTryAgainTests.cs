/*
 * Drives the try again modal through a TryAgainPresenter built over fakes and checks where each
 * button leads. The constructor wires the presenter to the fake modal, server, repository, out of
 * lives presenter and navigator. It then opens the modal with one challenge, so each test starts
 * with a challenge already known to the presenter. The tests then raise the modal's play or close
 * event and read what the fakes recorded.
 */
using System;
using System.Collections.Generic;
using Garvotor.Sylania.Integration.StreaksMode;
using Garvotor.Sylania.Inventory.Core.Actions;
using Garvotor.Sylania.Inventory.Core.Actions.Messages;
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.Inventory.Presentation;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.Minishop.Presentation;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Sylania.StreaksMode.Core;
using Garvotor.Sylania.StreaksMode.Core.Actions;
using Garvotor.Sylania.StreaksMode.Core.Domain;
using Garvotor.Sylania.StreaksMode.Infrastructure;
using Garvotor.Sylania.StreaksMode.Presentation.Modals;
using Garvotor.Sylania.StreaksMode.Presentation.Navigation;
using UniRx;
using Xunit;
using Question = Garvotor.Sylania.Questions.Core.Domain.Question;

namespace Tests.Battle
{
    /// <summary>
    /// The try again modal of a lost streak, as the streaks module joins it: TryAgainPresenter over
    /// the inventory adapter Context builds and the StartGame action. Playing again needs a life:
    /// with one a new game is started in the game language, kept, the modal closes and the
    /// questions of the same challenge open; without one the out of lives popup opens instead. Closing it goes
    /// back to the streaks screen after losing.
    /// </summary>
    public class StreaksTryAgainTests
    {
        /// <summary>
        /// The inventory is real, not faked, so the lives check runs the actual HasEnoughLives and
        /// HasEnoughCurrency logic against whatever each test stores with Set.
        /// </summary>
        private readonly InventoryService inventory = new InventoryService(new SystemClock());
        private readonly Server server = new Server();
        private readonly StreaksGameRepository games = new StreaksGameRepository();
        private readonly Modal modal = new Modal();
        private readonly OutOfLives outOfLives = new OutOfLives();
        private readonly Screens screens = new Screens();
        /// <summary>
        /// Only this one instance is ever opened, and the assertions use Assert.Same, so the
        /// navigator must get back exactly the object the modal was opened with.
        /// </summary>
        private readonly Challenge challenge = Challenge.InProgressChallenge(1, 600, new List<Stage>());

        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets fresh fakes and a freshly
        /// wired presenter.
        /// </summary>
        public StreaksTryAgainTests()
        {
            // One HasEnoughCurrency instance serves both HasEnoughLives and the adapter, so both
            // read the same inventory.
            var hasEnoughCurrency = new HasEnoughCurrency(inventory);
            var lives = new StreaksInventoryAdapter(new HasEnoughLives(hasEnoughCurrency), hasEnoughCurrency, null,
                null, null);
            // The presenter is not kept in a variable. The tests reach it only by raising events
            // on the modal it is handed.
            new TryAgainPresenter(modal, new Minishops(), lives, outOfLives,
                new StartGame(server, games, new Subject<Exception>(), new GameLanguage("es"), new Started()),
                new Loader(), screens);
            // Opening the modal here hands the challenge to the presenter before any play or close
            // event is raised.
            modal.Open(challenge);
        }

        [Fact]
        public void WithALifeANewGameStartsAndTheSameChallengesQuestionsOpen()
        {
            // Only the first argument differs between the two play tests, 1 here and 0 below, and
            // that alone decides whether a game starts.
            inventory.Set(Currency.Lives, new LivesInventoryCurrency(1, 5, false));

            modal.Play();

            Assert.Equal(new List<string> { "es" }, server.Languages);
            // The fake server returns a game built with 7 as its first argument. Reading 7 back as
            // Goal shows that the started game was kept in the repository.
            Assert.Equal(7, games.Get().Goal);
            Assert.True(modal.Closed);
            Assert.Same(challenge, Assert.Single(screens.Questions));
            Assert.Empty(outOfLives.Referrals);
        }

        [Fact]
        public void WithoutLivesTheOutOfLivesPopupOpensAndNoGameStarts()
        {
            inventory.Set(Currency.Lives, new LivesInventoryCurrency(0, 5, false));

            modal.Play();

            // Without a life the presenter stops at the popup: it sends the StreaksMode referral,
            // makes no server call, leaves the modal open and opens no questions.
            Assert.Equal(new List<OutOfLivesReferral> { OutOfLivesReferral.StreaksMode }, outOfLives.Referrals);
            Assert.Empty(server.Languages);
            Assert.False(modal.Closed);
            Assert.Empty(screens.Questions);
        }

        [Fact]
        public void ClosingGoesBackToTheStreaksScreenAfterLosing()
        {
            // No lives are set for this test, so closing does not depend on the inventory.
            modal.CloseByButton();

            Assert.True(modal.Closed);
            Assert.Same(challenge, Assert.Single(screens.AfterLosing));
            Assert.Empty(screens.Questions);
        }

        /// <summary>
        /// The events start as no-op delegates, so raising one before the presenter subscribes does
        /// not throw. Closed becomes true only through Close, so it shows that the presenter itself
        /// asked the modal to close.
        /// </summary>
        private class Modal : StreaksModeTryAgainModal
        {
            public bool Closed;

            public event Action OnPlay = () => { };
            public event Action OnClose = () => { };
            public event Action OnDispose = () => { };
            public event Action<Challenge> OnOpen = _ => { };

            public void Open(Challenge challenge) => OnOpen(challenge);
            public void Play() => OnPlay();
            public void CloseByButton() => OnClose();
            public MinishopWidget GetMinishopWidget() => null;

            /// <summary>
            /// ReturnUnit emits and completes at once, so whatever the presenter chains after
            /// closing runs synchronously within Play or CloseByButton.
            /// </summary>
            public UniRx.IObservable<Unit> Close()
            {
                Closed = true;
                return Observable.ReturnUnit();
            }
        }

        /// <summary>
        /// Records each language it is asked to start a game in and answers at once. The other two
        /// gateway calls throw, so if the try again flow used them the test would fail.
        /// </summary>
        private class Server : StreaksModeGateway
        {
            public readonly List<string> Languages = new List<string>();

            public UniRx.IObservable<StreaksModeGame> StartGame(string languageCode)
            {
                Languages.Add(languageCode);
                return Observable.Return(new StreaksModeGame(7, 0, new List<Question>()));
            }

            public UniRx.IObservable<Challenge> GetChallenge() => throw new NotSupportedException();

            public UniRx.IObservable<StageState> SendGuesses(string languageCode, IEnumerable<PlayerGuess> guesses,
                List<ConsumableUsed> consumablesUsed) => throw new NotSupportedException();
        }

        private class Minishops : MinishopWidgetPresenterFactory
        {
            /// <summary>
            /// The view argument is ignored. The modal returns null for its minishop widget, and
            /// this factory still returns a working presenter.
            /// </summary>
            public override MinishopWidgetPresenter Create(MinishopWidget view) => new Minishop();
        }

        private class Minishop : MinishopWidgetPresenter
        {
            public override void PresentForStreaksMode() { }
        }

        private class OutOfLives : OutOfLivesPresenter
        {
            public readonly List<OutOfLivesReferral> Referrals = new List<OutOfLivesReferral>();

            public override void Present(OutOfLivesReferral referral) => Referrals.Add(referral);
        }

        private class Screens : StreaksModeMainNavigator
        {
            public readonly List<Challenge> Questions = new List<Challenge>();

            public readonly List<Challenge> AfterLosing = new List<Challenge>();

            public override void GoToQuestionScreen(Challenge challenge) => Questions.Add(challenge);
            public override void GoBackToMainAfterLosing(Challenge challenge) => AfterLosing.Add(challenge);
        }

        private class Started : Metrics
        {
            public override void StartStreaksMode() { }
        }

        private class Loader : LoaderView
        {
            /// <summary>
            /// Returns the source unchanged, so the start game observable is not wrapped or delayed
            /// by any loading display.
            /// </summary>
            public UniRx.IObservable<T> SetupObservable<T>(UniRx.IObservable<T> source) => source;
            public void Begin() { }
            public void End() { }
        }
    }
}
