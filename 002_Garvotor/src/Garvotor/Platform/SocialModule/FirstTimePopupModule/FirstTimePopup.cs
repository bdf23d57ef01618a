/*
 * Shows a popup at most once per id by keeping a PopupState in the repository. ShowIfMust shows it
 * only when nothing is saved for the id, ForceShow shows it and saves the mark, and Clear deletes
 * the mark so that the next ShowIfMust shows it again. Instances come only from the nested
 * builder, which collects the id, view provider and repository and passes them to the private
 * constructor.
 */
namespace Garvotor.Platform.SocialModule.FirstTimePopupModule
{
    /// <summary>
    /// A popup shown once per id: its shown state is kept in the repository.
    /// </summary>
    public class FirstTimePopup
    {
        private readonly string id;
        private readonly FirstTimePopupViewProvider viewProvider;
        private readonly PopupStateRepository repository;

        private FirstTimePopup(string id, FirstTimePopupViewProvider viewProvider, PopupStateRepository repository)
        {
            this.id = id;
            this.viewProvider = viewProvider;
            this.repository = repository;
        }

        public static PopupBuilder Builder()
        {
            return new PopupBuilder();
        }

        public void ShowIfMust()
        {
            if (!repository.Get(id).HasValue)
            {
                ForceShow();
            }
        }

        public void ForceShow()
        {
            // The view is shown before the state is saved, so if showing it throws, no mark is
            // saved and the next ShowIfMust tries again.
            viewProvider.GetView().Show();
            repository.Save(new PopupState(id));
        }

        public void Clear()
        {
            repository.Delete(id);
        }

        public class PopupBuilder
        {
            private string id;
            private FirstTimePopupViewProvider viewProvider;
            private PopupStateRepository repository;

            public PopupBuilder WithId(string popupId)
            {
                id = popupId;
                return this;
            }

            public PopupBuilder WithViewProvider(FirstTimePopupViewProvider popupViewProvider)
            {
                viewProvider = popupViewProvider;
                return this;
            }

            public PopupBuilder WithRepository(PopupStateRepository popupStateRepository)
            {
                repository = popupStateRepository;
                return this;
            }

            public FirstTimePopup Build()
            {
                return new FirstTimePopup(id, viewProvider, repository);
            }
        }
    }
}
