/*
 * Unity side of the async-match widget. A static factory builds the presenter from the feature
 * toggle and the core CreateAsyncMatch action, and the MonoBehaviour serves as the presenter's
 * view. The presenter is created lazily on first access, and that is also when the button click
 * gets wired to OnButtonPress. Bind is normally that first access. OnDestroy clears the click
 * subscription and then lets the presenter release its own subscriptions.
 */
using AsyncMatchs.Core.Domain.Infrastructure;
using Almenix.Core;
using Almenix.Core.Configurations;
using Almenix.Infrastructure.Factories;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace AyncMatchs.Presentation {
    
    /// <summary>
    /// This class has the same name as the core AsyncMatchProvider, so the core one is reached
    /// through its global:: qualified name.
    /// </summary>
    public static class AsyncMatchProvider
    {
        public static AsyncMatchWidgetPresenter ProvidePresenter(AsyncMatchWidgetView widgetView)
        {
            return new AsyncMatchWidgetPresenter(
                widgetView, 
                ClanProvider.ProvideFeatureToggle(),
                global::AsyncMatchs.Core.Domain.Infrastructure.AsyncMatchProvider.ProvideCreateAsyncMatch());
        }
    }

    public class AsyncMatchWidgetController : MonoBehaviour, AsyncMatchWidgetView
    {
        public Button Button;

        private AsyncMatchWidgetPresenter presenter;
        private CompositeDisposable disposables = new CompositeDisposable();

        private AsyncMatchWidgetPresenter Presenter
        {
            // Lazy creation ensures that ConfigurePresenter, and with it the click wiring, runs at
            // most once per instance.
            get { return presenter ?? (presenter = ConfigurePresenter()); }
        }

        private AsyncMatchWidgetPresenter ConfigurePresenter()
        {
            // The field is assigned before the click handler is wired, because the handler reads
            // it.
            presenter = AsyncMatchProvider.ProvidePresenter(this);
            
            disposables.Add(Button.OnClickAsObservable().Subscribe(unit => { presenter.OnButtonPress(); }));
            return presenter;
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void Bind(string userId)
        {
            Presenter.OnBindInvolvedUsers(userId);
        }

        private void OnDestroy()
        {
            disposables.Clear();
            // If Bind was never called, this access builds the presenter at this point.
            Presenter.OnDestroy();
        }
    }
}
