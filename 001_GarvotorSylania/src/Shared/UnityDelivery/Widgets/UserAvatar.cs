/*
 * Shows a player's picture in a raw image by subscribing to a texture stream from the avatar
 * widget. A profile's avatar may be made clickable; an unassigned seat never is. One loading
 * subscription is kept. Each new request disposes the previous subscription, so an older texture
 * arriving late cannot replace a newer one, and destroying the object ends it.
 */
using System;
using Garvotor.Sylania.Shared.Core;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.Shared.UnityDelivery.Widgets
{
    /// <summary>
    /// A player's picture: the generic or Facebook avatar of a profile, or the empty seat of a game
    /// mode.
    /// </summary>
    public class UserAvatar : MonoBehaviour
    {
        [SerializeField] private RawImage picture;
        [SerializeField] private Button button;
        [SerializeField] private AvatarWidget avatars;

        /// <summary>
        /// Starts as an empty disposable so that the first Load and OnDestroy can dispose it
        /// without a null check.
        /// </summary>
        private IDisposable loading = Disposable.Empty;

        public void Show(UserProfile userProfile, bool allowsNavigation = false)
        {
            button.interactable = allowsNavigation;
            Load(avatars.GetAvatar(userProfile));
        }

        public void ShowUnassigned(GameMode gameMode = GameMode.CLASSIC)
        {
            button.interactable = false;
            Load(avatars.GetUnassignedAvatar(gameMode));
        }

        /// <summary>
        /// Every texture the stream emits is applied, so a stream that emits twice, for example a
        /// placeholder and then the real picture, updates the image twice.
        /// </summary>
        private void Load(UniRx.IObservable<Texture> texture)
        {
            loading.Dispose();
            loading = texture.Subscribe(loaded => picture.texture = loaded);
        }

        private void OnDestroy()
        {
            loading.Dispose();
        }
    }
}
