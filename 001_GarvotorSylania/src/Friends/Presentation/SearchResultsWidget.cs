/*
 * List of user search results. ShowUsersWithHeader takes the profiles and a Header value, and
 * OnPlay carries the chosen profile.
 */
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Friends.UnityDelivery;
using System;
using System.Collections.Generic;

namespace Garvotor.Sylania.Friends.Presentation
{
    public interface SearchResultsWidget
    {
        event Action<UserProfile> OnPlay;
        void ShowUsersWithHeader(List<UserProfile> profiles, Header header);
        void Show();

        void Hide();
    }
}
