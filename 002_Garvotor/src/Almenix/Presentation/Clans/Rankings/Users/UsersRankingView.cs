/*
 * Users ranking view: a visibility query and loading of ranking items.
 */
using System.Collections.Generic;

namespace Almenix.Presentation.Clans.Rankings.Users
{
    public interface UsersRankingView
    {
        bool IsVisible();

        void LoadUsersRanking(IList<UserRankingItem> usersRankingItems);
    }
}
