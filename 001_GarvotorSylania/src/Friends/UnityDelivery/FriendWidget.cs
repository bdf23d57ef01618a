/*
 * Shows one user row with avatar, display name, username and play button, used both as a recycled
 * scroll item and as a search result. Each Bind removes the play button's listeners, so handlers
 * added through OnPlay last only until the next Bind.
 */
using System;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.UnityDelivery.Widgets;
using Garvotor.Sylania.Shared.UnityDelivery.Widgets.Scroll;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.Friends.UnityDelivery
{
    public class FriendWidget : MonoBehaviour, RecyclerViewItemSylania
    {
        [SerializeField] private UserAvatar friendAvatar;
        [SerializeField] private TextMeshProUGUI displayName;
        [SerializeField] private TextMeshProUGUI username;
        [SerializeField] private Button playButton;

        public int Index { get; private set; }
        public RectTransform RectTransform { get; private set; }

        public event Action OnPlay
        {
            add => playButton.onClick.AddListener(() => { value(); });
            remove => playButton.onClick.RemoveListener(() => { value(); });
        }

        /// <summary>
        /// RectTransform stays null until this has been called.
        /// </summary>
        public void Initialize()
        {
            RectTransform = GetComponent<RectTransform>();
        }
        public virtual void Bind(UserProfile profile)
        {
            Bind(profile, 0);
        }

        public virtual void Bind(UserProfile profile, int index)
        {
            // Drops every click handler from earlier binds, including those added through OnPlay,
            // whose remove wraps the handler in a new lambda.
            playButton.onClick.RemoveAllListeners();
            Index = index;
            friendAvatar.Show(profile, true);
            displayName.text = profile.DisplayName;
            username.text = profile.Username;
            // The username line is hidden when it matches the display name, for example when both
            // are "ana".
            username.gameObject.SetActive(profile.DisplayName != profile.Username);
        }
    }
}
