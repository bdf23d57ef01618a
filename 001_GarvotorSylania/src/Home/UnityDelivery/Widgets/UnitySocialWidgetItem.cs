/*
 * Shows one friend in the friends strip and reports each tap with the profile it last showed. Show
 * stores the profile before it fills the avatar and name, because the click listener added in
 * Awake reads that field. Hide only deactivates the object and keeps the stored profile.
 */
using System;
using Garvotor.Sylania.Home.Presentation;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.UnityDelivery.Widgets;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.Home.UnityDelivery.Widgets
{
    /// <summary>
    /// One friend of the friends strip: avatar and name; a tap tells which friend.
    /// </summary>
    public class UnitySocialWidgetItem : MonoBehaviour, SocialWidgetItem
    {
        [SerializeField] private UserAvatar avatar;
        [SerializeField] private Text userName;
        [SerializeField] private Button button;

        private UserProfile profile;

        public event Action<UserProfile> OnClick = delegate { };

        private void Awake()
        {
            button.onClick.AddListener(() => OnClick(profile));
        }

        public void Show(UserProfile profile)
        {
            this.profile = profile;
            avatar.Show(profile);
            userName.text = profile.DisplayName;
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// transform.position is a Vector3, so returning it as a Vector2 drops the z component.
        /// </summary>
        public Vector2 GetScreenPosition()
        {
            return transform.position;
        }
    }
}
