/*
 * Search results view: show a list, show an empty state, or ask whether results exist.
 */
using System.Collections.Generic;
using Clans.Items;

namespace Almenix.Presentation.Clans.SearchClans
{
    public interface SearchClanView
    {
        void ShowSearchResult(IList<IClanViewModel> searchClanModelList);

        void ShowEmptySearchResult();

        bool HasSearchResults();
    }
}
