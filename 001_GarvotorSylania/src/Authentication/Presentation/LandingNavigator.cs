/*
 * Maps the three screen changes of the sign-in flow onto the shared Navigator: each method asks it
 * for one presenter type and calls Present on that presenter once it is reached.
 */
using Garvotor.Sylania.Home.Presentation;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using UniRx;

namespace Garvotor.Sylania.Authentication.Presentation
{
    public class LandingNavigator
    {
        private readonly Navigator navigator;
        
        protected LandingNavigator()
        {
        }

        public LandingNavigator(Navigator navigator)
        {
            this.navigator = navigator;
        }
        
        public virtual void GoToHome()
        {
            // The returned observable is subscribed with no handlers, so its values and errors are
            // not handled here.
            navigator.Navigate<HomePresenter>(presenter => presenter.Present()).Subscribe();
        }

        public virtual void GoToAuthentication()
        {
            navigator.Navigate<AuthenticationPresenter>(presenter => presenter.Present()).Subscribe();
        }

        public virtual void GoToLanding()
        {
            navigator.Navigate<LandingPresenter>(presenter => presenter.Present()).Subscribe();
        }
    }
}
