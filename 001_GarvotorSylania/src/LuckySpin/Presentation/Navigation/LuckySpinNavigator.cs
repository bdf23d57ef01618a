/*
 * Wraps the shared navigator for the lucky-spin flow. Entering navigates to LuckySpinPresenter,
 * presents it and starts the lucky-spin music. Going back navigates to HomePresenter and presents
 * it.
 */
using Garvotor.Sylania.Home.Presentation;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using Garvotor.Sylania.Shared.UnityDelivery;
using UniRx;

namespace Garvotor.Sylania.LuckySpin.Presentation.Navigation {
    public class LuckySpinNavigator {
        private readonly Navigator navigator;
        private readonly MusicPlayer musicPlayer;

        protected LuckySpinNavigator() { }

        public LuckySpinNavigator(Navigator navigator, MusicPlayer musicPlayer) {
            this.navigator = navigator;
            this.musicPlayer = musicPlayer;
        }

        /// <summary>
        /// The navigation observable is returned to the caller, who must subscribe; music plays on
        /// each value it emits.
        /// </summary>
        public virtual IObservable<Unit> OnEnterRoulette() {
            return navigator.Navigate<LuckySpinPresenter>(presenter => presenter.Present())
                .Do(_ => PlayMusic());
        }

        public virtual void OnGoBack() {
            GoToHome();
        }
        
        private void GoToHome() {
            // Subscribes here, so OnGoBack starts the navigation without the caller subscribing.
            navigator.Navigate<HomePresenter>(presenter => presenter.Present()).Subscribe();
        }

        private void PlayMusic() {
            musicPlayer.PlayLuckySpinMusic();
        }
    }
}
