/*
 * Shows, force-shows or resets the first-time popup. Every call builds a new FirstTimePopup with
 * the same id, a view provider from the injected provider and the repository. Because the popup
 * object is rebuilt each time, anything that must last between calls, such as whether it was
 * already shown, can only live in the repository. Show leaves it to the popup's ShowIfMust whether
 * to display anything, while ForceShow skips that check.
 */
using Garvotor.Platform.SocialModule.FirstTimePopupModule;

namespace SocialModule.Core.Domain.FTPopup
{
    public class FirstTimePopupService
    {
        /// <summary>
        /// One fixed id for all three operations, so Show, ForceShow and Reset all act on the same
        /// popup entry.
        /// </summary>
        private const string firstTimePopupId = "firstTimePopupId";
        private readonly FirstTimePopupProvider firstTimePopupProvider;
        private readonly PopupStateRepository popupStateRepository;

        public FirstTimePopupService(FirstTimePopupProvider firstTimePopupProvider, PopupStateRepository popupStateRepository)
        {
            this.firstTimePopupProvider = firstTimePopupProvider;
            this.popupStateRepository = popupStateRepository;
        }

        public FirstTimePopupService(FirstTimePopupProvider firstTimePopupProvider)
            : this(firstTimePopupProvider, null)
        {
        }

        public void Show()
        {
            var popup = BuildFirstTimePopup();
            popup.ShowIfMust();
        }

        public void ForceShow()
        {
            var popup = BuildFirstTimePopup();
            popup.ForceShow();
        }

        public void Reset()
        {
            var popup = BuildFirstTimePopup();
            popup.Clear();
        }

        private FirstTimePopup BuildFirstTimePopup()
        {
            return FirstTimePopup.Builder()
                .WithId(firstTimePopupId)
                .WithViewProvider(firstTimePopupProvider.Provide())
                .WithRepository(popupStateRepository)
                .Build();
        }
    }
}
