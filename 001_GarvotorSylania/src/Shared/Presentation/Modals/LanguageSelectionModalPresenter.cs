/*
 * Drives the language modal. Present fills the view with the service's supported languages, marks
 * the current game language and opens it. Select only records the picked code and moves the
 * highlight. Accept writes that code through GameLanguageService, hides the modal and raises
 * OnClose. The close path does the same without writing anything. View events are wired in the
 * callback given to LazyInit.Get.
 */
using System;
using Garvotor.Sylania.Shared.UnityDelivery.Modals;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.Shared.Core.Service;
using Garvotor.Sylania.Shared.Presentation;

namespace Garvotor.Sylania.Shared.Presentation.Modals
{
    /// <summary>
    /// Lets the player choose the game language; the choice is saved only on
    /// Accept.
    /// </summary>
    public class LanguageSelectionModalPresenter : Hideable
    {
        private readonly LazyInit<UnityLanguageSelectionModal> lazyView;
        private readonly GameLanguageService gameLanguageService;
        private string selectedCode;
        /// <summary>
        /// An empty default handler lets Accept and Close raise OnClose when nothing else is
        /// subscribed.
        /// </summary>
        public event Action OnClose = () => { };

        protected LanguageSelectionModalPresenter() { }

        public LanguageSelectionModalPresenter(LazyInit<UnityLanguageSelectionModal> lazyView,
            GameLanguageService gameLanguageService)
        {
            this.lazyView = lazyView;
            this.gameLanguageService = gameLanguageService;
        }

        public virtual void Present()
        {
            GetView().SetSupportedLanguages(gameLanguageService.SupportedLanguagesByCode());
            // Reseeding here drops any pick left from an earlier opening that was closed without
            // accepting.
            selectedCode = gameLanguageService.GetGameLanguage();
            GetView().SetSelectedLanguage(selectedCode);
            GetView().Open();
        }

        public virtual LanguageSelectionModal GetView()
        {
            return lazyView.Get(unityView => {
                // UnityLanguageSelectionModal implements LanguageSelectionModal, so this cast
                // cannot fail.
                var view = (LanguageSelectionModal) unityView;
                view.OnSelect += Select;
                view.OnClose += Close;
                view.OnAccept += Accept;
            });
        }

        public virtual void Accept()
        {
            // If nothing was picked since Present, the shown language is saved again.
            gameLanguageService.SetGameLanguage(selectedCode);
            Hide();
            OnClose();
        }

        private void Close()
        {
            Hide();
            OnClose();
        }

        public virtual void Select(string languageCode)
        {
            selectedCode = languageCode;
            GetView().SetSelectedLanguage(languageCode);
        }

        public virtual void Hide()
        {
            // The check keeps Hide from creating the view only to close it.
            if (lazyView.IsInstantiated())
                GetView().Close();
        }

        public virtual Type GetViewType()
        {
            return typeof(LanguageSelectionModal);
        }
    }
}
