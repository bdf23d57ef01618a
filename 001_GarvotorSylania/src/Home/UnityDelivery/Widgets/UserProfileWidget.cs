/*
 * Fills the header's avatar and name from the given profile on each Show call. Nothing is stored,
 * so each call replaces what the previous one showed.
 */
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.UnityDelivery.Widgets;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.Home.UnityDelivery.Widgets
{
    /// <summary>
    /// The player's avatar and name in the header.
    /// </summary>
    public class UserProfileWidget : MonoBehaviour
    {
        [SerializeField] private UserAvatar avatar;
        [SerializeField] private Text userName;

        public void Show(UserProfile profile)
        {
            avatar.Show(profile);
            userName.text = profile.DisplayName;
        }
    }
}
